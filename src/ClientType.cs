/// <summary>
/// String constants naming client platforms; each value equals its own name.
/// </summary>
public class ClientType
{
	public const string IOS = "IOS";
	public const string ANDROID = "ANDROID";
	public const string WEB = "WEB";
	public const string H5 = "H5";
}
