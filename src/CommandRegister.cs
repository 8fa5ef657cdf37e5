/// <summary>
/// Holds an empty registration hook and a SERVER destination constant of 2.
/// </summary>
public class CommandRegister
{
	public static void Register()
	{
	}
}
public class Destination
{
	public const short SERVER = 2;
}
