// Stand-in for the Unity engine (UnityEngine.Object): not the engine, a small model of it that lets the project's scripts run.
namespace UnityEngine
{
	public class Object
	{
	}
}
