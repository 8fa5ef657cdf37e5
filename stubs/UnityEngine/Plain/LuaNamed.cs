// Stand-in types of Unity's engine that only the Lua binding list names (src/SLua/BindUnity.cs); nothing in src uses them, so they have no members.
namespace UnityEngine
{
	public class Texture3D : Texture
	{
	}

	public class Texture2DArray : Texture
	{
	}

	public class ComputeShader : Object
	{
	}

	public class ComputeBuffer
	{
	}

	public class RenderSettings : Object
	{
	}

	public static class RendererExtensions
	{
	}

	public class RectOffset
	{
	}

	public class Compass
	{
	}

	public class Event
	{
	}

	public struct SortingLayer
	{
	}

	public class CapsuleCollider : Collider
	{
	}

	public class BoxCollider2D : Behaviour
	{
	}

	public class Motion : Object
	{
	}

	public class TextMesh : Component
	{
	}

	public class Font : Object
	{
	}

	public enum TouchType
	{
	}

	public enum KeyCode
	{
	}

	public enum AudioType
	{
	}

	public enum ThreadPriority
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneUtility
	{
	}
}

namespace UnityEngine.Profiling
{
	public class Recorder
	{
	}

	public class Sampler
	{
	}

	public class CustomSampler : Sampler
	{
	}
}

namespace UnityEngine.Analytics
{
	public enum Gender
	{
	}

	public static class PerformanceReporting
	{
	}
}
