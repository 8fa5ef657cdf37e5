// Stand-in for Unity's UnityEngine.SceneManagement (engine not rebuilt): scenes are lists of root objects; loading one destroys what is not DontDestroyOnLoad.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>
	/// Scenes are lists of root objects. A load requested during a frame runs at the start of the
	/// next one and calls the scene builder to fill the new scene.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	internal sealed class SceneData
	{
		static int lastHandle;
		internal readonly int handle = ++lastHandle;
		internal string name;
		internal int buildIndex = -1;
		internal bool loaded = true;
		internal readonly List<GameObject> roots = new List<GameObject>();
	}

	public struct Scene
	{
		readonly SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public int handle { get { return data?.handle ?? 0; } }
		public string name { get { return data?.name; } }
		public int buildIndex { get { return data?.buildIndex ?? -1; } }
		public bool isLoaded { get { return data != null && data.loaded; } }

		public bool IsValid()
		{
			return data != null;
		}

		public GameObject[] GetRootGameObjects()
		{
			return data == null ? new GameObject[0] : data.roots.FindAll(g => !g.m_destroyed).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object o) { return o is Scene s && s.data == data; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;

		internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

		public static Scene GetActiveScene()
		{
			return new Scene(Engine.activeScene);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			pending.Add((sceneName, mode, null));
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			pending.Add((sceneName, mode, op));
			return op;
		}

		// Runs at the start of a frame: the loads asked for during the previous one.
		internal static void ProcessPending()
		{
			for (int i = 0; i < pending.Count; i++)
			{
				var (name, mode, op) = pending[i];
				if (op != null && !op.allowSceneActivation)
				{
					op.m_progress = 0.9f;
					continue;
				}
				pending.RemoveAt(i--);
				Load(name, mode);
				if (op != null)
				{
					op.m_progress = 1f;
					op.m_done = true;
				}
			}
		}

		internal static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData s in Engine.scenes.ToArray())
				{
					Engine.UnloadScene(s);
					sceneUnloaded?.Invoke(new Scene(s));
				}
			}
			// buildIndex stays -1 for every loaded scene, and any name loads, whereas Unity needs
			// the scene in the build settings and gives it that index.
			var d = new SceneData { name = name };
			Engine.scenes.Add(d);
			Time.s_levelLoad = Time.s_time;
			SceneData keep = mode == LoadSceneMode.Single ? d : Engine.activeScene;
			Engine.activeScene = d;
			EngineLoop.sceneBuilder?.Invoke(name);
			Engine.activeScene = keep;
			sceneLoaded?.Invoke(new Scene(d), mode);
		}
	}
}
