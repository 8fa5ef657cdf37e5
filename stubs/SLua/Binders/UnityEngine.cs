// Stand-in for SLua's generated binders of the UnityEngine types that BindUnity lists (src/SLua/BindUnity.cs): each registers its type by reflection.
using System;
using SLua;

public class Lua_UnityEngine_Application : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Application), "UnityEngine.Application");
	}
}

public class Lua_UnityEngine_AssetBundleCreateRequest : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AssetBundleCreateRequest), "UnityEngine.AssetBundleCreateRequest");
	}
}

public class Lua_UnityEngine_AssetBundleRequest : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AssetBundleRequest), "UnityEngine.AssetBundleRequest");
	}
}

public class Lua_UnityEngine_Object : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Object), "UnityEngine.Object");
	}
}

public class Lua_UnityEngine_AssetBundle : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AssetBundle), "UnityEngine.AssetBundle");
	}
}

public class Lua_UnityEngine_AssetBundleManifest : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AssetBundleManifest), "UnityEngine.AssetBundleManifest");
	}
}

public class Lua_UnityEngine_SystemInfo : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.SystemInfo), "UnityEngine.SystemInfo");
	}
}

public class Lua_UnityEngine_WaitForSeconds : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.WaitForSeconds), "UnityEngine.WaitForSeconds");
	}
}

public class Lua_UnityEngine_WaitForFixedUpdate : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.WaitForFixedUpdate), "UnityEngine.WaitForFixedUpdate");
	}
}

public class Lua_UnityEngine_WaitForEndOfFrame : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.WaitForEndOfFrame), "UnityEngine.WaitForEndOfFrame");
	}
}

public class Lua_UnityEngine_CustomYieldInstruction : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.CustomYieldInstruction), "UnityEngine.CustomYieldInstruction");
	}
}

public class Lua_UnityEngine_Component : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Component), "UnityEngine.Component");
	}
}

public class Lua_UnityEngine_Behaviour : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Behaviour), "UnityEngine.Behaviour");
	}
}

public class Lua_UnityEngine_Camera : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Camera), "UnityEngine.Camera");
	}
}

public class Lua_UnityEngine_ComputeShader : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.ComputeShader), "UnityEngine.ComputeShader");
	}
}

public class Lua_UnityEngine_ComputeBuffer : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.ComputeBuffer), "UnityEngine.ComputeBuffer");
	}
}

public class Lua_UnityEngine_Debug : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Debug), "UnityEngine.Debug");
	}
}

public class Lua_UnityEngine_GameObject : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.GameObject), "UnityEngine.GameObject");
	}
}

public class Lua_UnityEngine_RenderSettings : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.RenderSettings), "UnityEngine.RenderSettings");
	}
}

public class Lua_UnityEngine_MeshFilter : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.MeshFilter), "UnityEngine.MeshFilter");
	}
}

public class Lua_UnityEngine_Renderer : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Renderer), "UnityEngine.Renderer");
	}
}

public class Lua_UnityEngine_SkinnedMeshRenderer : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.SkinnedMeshRenderer), "UnityEngine.SkinnedMeshRenderer");
	}
}

public class Lua_UnityEngine_RendererExtensions : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.RendererExtensions), "UnityEngine.RendererExtensions");
	}
}

public class Lua_UnityEngine_Screen : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Screen), "UnityEngine.Screen");
	}
}

public class Lua_UnityEngine_MeshRenderer : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.MeshRenderer), "UnityEngine.MeshRenderer");
	}
}

public class Lua_UnityEngine_RectOffset : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.RectOffset), "UnityEngine.RectOffset");
	}
}

/// <summary>
/// Enums such as this one go through the same reflect call as classes here. SLua's generated binder
/// for an enum fills an enum table with one entry per named value instead of building a class
/// metatable.
/// </summary>
public class Lua_UnityEngine_TouchPhase : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.TouchPhase), "UnityEngine.TouchPhase");
	}
}

public class Lua_UnityEngine_TouchType : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.TouchType), "UnityEngine.TouchType");
	}
}

public class Lua_UnityEngine_Touch : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Touch), "UnityEngine.Touch");
	}
}

public class Lua_UnityEngine_Compass : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Compass), "UnityEngine.Compass");
	}
}

public class Lua_UnityEngine_Input : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Input), "UnityEngine.Input");
	}
}

public class Lua_UnityEngine_LayerMask : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.LayerMask), "UnityEngine.LayerMask");
	}
}

public class Lua_UnityEngine_Vector3 : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Vector3), "UnityEngine.Vector3");
	}
}

public class Lua_UnityEngine_Quaternion : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Quaternion), "UnityEngine.Quaternion");
	}
}

public class Lua_UnityEngine_Matrix4x4 : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Matrix4x4), "UnityEngine.Matrix4x4");
	}
}

public class Lua_UnityEngine_Bounds : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Bounds), "UnityEngine.Bounds");
	}
}

public class Lua_UnityEngine_Mathf : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Mathf), "UnityEngine.Mathf");
	}
}

public class Lua_UnityEngine_AnimationCurve : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AnimationCurve), "UnityEngine.AnimationCurve");
	}
}

public class Lua_UnityEngine_Mesh : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Mesh), "UnityEngine.Mesh");
	}
}

public class Lua_UnityEngine_MonoBehaviour : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.MonoBehaviour), "UnityEngine.MonoBehaviour");
	}
}

public class Lua_UnityEngine_PlayerPrefs : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.PlayerPrefs), "UnityEngine.PlayerPrefs");
	}
}

public class Lua_UnityEngine_ResourceRequest : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.ResourceRequest), "UnityEngine.ResourceRequest");
	}
}

public class Lua_UnityEngine_Resources : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Resources), "UnityEngine.Resources");
	}
}

public class Lua_UnityEngine_Shader : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Shader), "UnityEngine.Shader");
	}
}

public class Lua_UnityEngine_Material : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Material), "UnityEngine.Material");
	}
}

public class Lua_UnityEngine_SortingLayer : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.SortingLayer), "UnityEngine.SortingLayer");
	}
}

public class Lua_UnityEngine_TextAsset : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.TextAsset), "UnityEngine.TextAsset");
	}
}

public class Lua_UnityEngine_Texture : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Texture), "UnityEngine.Texture");
	}
}

public class Lua_UnityEngine_Texture2D : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Texture2D), "UnityEngine.Texture2D");
	}
}

public class Lua_UnityEngine_Texture3D : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Texture3D), "UnityEngine.Texture3D");
	}
}

public class Lua_UnityEngine_Texture2DArray : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Texture2DArray), "UnityEngine.Texture2DArray");
	}
}

public class Lua_UnityEngine_RenderTexture : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.RenderTexture), "UnityEngine.RenderTexture");
	}
}

public class Lua_UnityEngine_Time : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Time), "UnityEngine.Time");
	}
}

public class Lua_UnityEngine_Hash128 : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Hash128), "UnityEngine.Hash128");
	}
}

public class Lua_UnityEngine_AudioType : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AudioType), "UnityEngine.AudioType");
	}
}

public class Lua_UnityEngine_WWW : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.WWW), "UnityEngine.WWW");
	}
}

public class Lua_UnityEngine_WWWForm : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.WWWForm), "UnityEngine.WWWForm");
	}
}

public class Lua_UnityEngine_SceneManagement_Scene : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.SceneManagement.Scene), "UnityEngine.SceneManagement.Scene");
	}
}

public class Lua_UnityEngine_SceneManagement_LoadSceneMode : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.SceneManagement.LoadSceneMode), "UnityEngine.SceneManagement.LoadSceneMode");
	}
}

public class Lua_UnityEngine_SceneManagement_SceneManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.SceneManagement.SceneManager), "UnityEngine.SceneManagement.SceneManager");
	}
}

public class Lua_UnityEngine_SceneManagement_SceneUtility : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.SceneManagement.SceneUtility), "UnityEngine.SceneManagement.SceneUtility");
	}
}

public class Lua_UnityEngine_Profiling_Profiler : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Profiling.Profiler), "UnityEngine.Profiling.Profiler");
	}
}

public class Lua_UnityEngine_Profiling_Recorder : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Profiling.Recorder), "UnityEngine.Profiling.Recorder");
	}
}

public class Lua_UnityEngine_Profiling_Sampler : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Profiling.Sampler), "UnityEngine.Profiling.Sampler");
	}
}

public class Lua_UnityEngine_Profiling_CustomSampler : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Profiling.CustomSampler), "UnityEngine.Profiling.CustomSampler");
	}
}

public class Lua_UnityEngine_Transform : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Transform), "UnityEngine.Transform");
	}
}

public class Lua_UnityEngine_ParticleSystem : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.ParticleSystem), "UnityEngine.ParticleSystem");
	}
}

public class Lua_UnityEngine_Collider : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Collider), "UnityEngine.Collider");
	}
}

public class Lua_UnityEngine_BoxCollider : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.BoxCollider), "UnityEngine.BoxCollider");
	}
}

public class Lua_UnityEngine_MeshCollider : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.MeshCollider), "UnityEngine.MeshCollider");
	}
}

public class Lua_UnityEngine_CapsuleCollider : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.CapsuleCollider), "UnityEngine.CapsuleCollider");
	}
}

public class Lua_UnityEngine_RaycastHit : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.RaycastHit), "UnityEngine.RaycastHit");
	}
}

public class Lua_UnityEngine_BoxCollider2D : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.BoxCollider2D), "UnityEngine.BoxCollider2D");
	}
}

public class Lua_UnityEngine_Animator : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Animator), "UnityEngine.Animator");
	}
}

public class Lua_UnityEngine_AnimationEvent : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AnimationEvent), "UnityEngine.AnimationEvent");
	}
}

public class Lua_UnityEngine_Motion : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Motion), "UnityEngine.Motion");
	}
}

public class Lua_UnityEngine_AnimationClip : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AnimationClip), "UnityEngine.AnimationClip");
	}
}

public class Lua_UnityEngine_PlayMode : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.PlayMode), "UnityEngine.PlayMode");
	}
}

public class Lua_UnityEngine_Animation : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Animation), "UnityEngine.Animation");
	}
}

public class Lua_UnityEngine_AnimationState : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.AnimationState), "UnityEngine.AnimationState");
	}
}

public class Lua_UnityEngine_TextMesh : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.TextMesh), "UnityEngine.TextMesh");
	}
}

public class Lua_UnityEngine_Font : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Font), "UnityEngine.Font");
	}
}

public class Lua_UnityEngine_Event : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Event), "UnityEngine.Event");
	}
}

public class Lua_UnityEngine_JsonUtility : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.JsonUtility), "UnityEngine.JsonUtility");
	}
}

public class Lua_UnityEngine_Analytics_Gender : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Analytics.Gender), "UnityEngine.Analytics.Gender");
	}
}

public class Lua_UnityEngine_Analytics_AnalyticsResult : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Analytics.AnalyticsResult), "UnityEngine.Analytics.AnalyticsResult");
	}
}

public class Lua_UnityEngine_Analytics_Analytics : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Analytics.Analytics), "UnityEngine.Analytics.Analytics");
	}
}

public class Lua_UnityEngine_Analytics_PerformanceReporting : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Analytics.PerformanceReporting), "UnityEngine.Analytics.PerformanceReporting");
	}
}

public class Lua_UnityEngine_ThreadPriority : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.ThreadPriority), "UnityEngine.ThreadPriority");
	}
}

public class Lua_UnityEngine_Color : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Color), "UnityEngine.Color");
	}
}

public class Lua_UnityEngine_Color32 : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Color32), "UnityEngine.Color32");
	}
}

public class Lua_UnityEngine_KeyCode : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.KeyCode), "UnityEngine.KeyCode");
	}
}

public class Lua_UnityEngine_Ray : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Ray), "UnityEngine.Ray");
	}
}

public class Lua_UnityEngine_Rect : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Rect), "UnityEngine.Rect");
	}
}

public class Lua_UnityEngine_Vector2 : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Vector2), "UnityEngine.Vector2");
	}
}

public class Lua_UnityEngine_Vector4 : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.Vector4), "UnityEngine.Vector4");
	}
}

public class Lua_UnityEngine_WaitForSecondsRealtime : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UnityEngine.WaitForSecondsRealtime), "UnityEngine.WaitForSecondsRealtime");
	}
}
