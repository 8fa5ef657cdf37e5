// Stand-in for Unity's UnityEngine.AudioClip (engine not rebuilt): a named clip of a length; nothing is played.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}
}
