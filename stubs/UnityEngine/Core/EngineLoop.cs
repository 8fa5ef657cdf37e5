// Stand-in for the Unity player's frame loop (engine not rebuilt; not a Unity API): EngineLoop drives frames, Engine keeps the scene objects and runs their messages.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static Thread loopThread;
		static bool quitHandled;

		public static volatile bool quitRequested;

		// Called with the scene name when SceneManager.LoadScene runs (the scene files are not rebuilt); objects it makes go in that scene.
		public static Action<string> sceneBuilder;

		public static RuntimePlatform platform { get { return Application.s_platform; } set { Application.s_platform = value; } }
		public static SystemLanguage systemLanguage { get { return Application.s_language; } set { Application.s_language = value; } }
		public static string identifier { get { return Application.s_identifier; } set { Application.s_identifier = value; } }
		public static string version { get { return Application.s_version; } set { Application.s_version = value; } }
		public static NetworkReachability internetReachability { get { return Application.s_reachability; } set { Application.s_reachability = value; } }

		internal static bool OnLoopThread
		{
			get { return loopThread == null || loopThread == Thread.CurrentThread; }
		}

		public static void SetFolders(string dataPath, string streamingAssetsPath, string persistentDataPath, string temporaryCachePath = null)
		{
			Application.s_dataPath = dataPath;
			Application.s_streamingAssetsPath = streamingAssetsPath;
			Application.s_persistentDataPath = persistentDataPath;
			Application.s_temporaryCachePath = temporaryCachePath ?? persistentDataPath.TrimEnd('/', '\\') + "_cache";
			Directory.CreateDirectory(Application.s_persistentDataPath);
			Directory.CreateDirectory(Application.s_temporaryCachePath);
		}

		public static void Post(Action a)
		{
			posted.Enqueue(a);
		}

		public static void Frame()
		{
			loopThread = Thread.CurrentThread;
			Time.Advance();
			SceneManager.ProcessPending();
			Engine.Each(mb => !mb.m_started, mb =>
			{
				mb.m_started = true;
				Messages.Call(mb, "Start");
			});
			Engine.Each(mb => mb.m_started, mb => Messages.Call(mb, "FixedUpdate"));
			Coroutines.Resume(2);
			Engine.Each(mb => mb.m_started, mb => Messages.Call(mb, "Update"));
			Coroutines.Resume(0);
			Engine.Each(mb => mb.m_started, mb => Messages.Call(mb, "LateUpdate"));
			Render();
			Coroutines.Resume(1);
			Engine.RunDestroys();
			while (posted.TryDequeue(out Action a))
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (quitRequested && !quitHandled)
			{
				quitHandled = true;
				Engine.Each(mb => true, mb => Messages.Call(mb, "OnApplicationQuit"));
				Engine.DestroyAll();
			}
			Input.ClearFrameState();
		}

		// Each enabled camera in depth order draws nothing, but its image effects run: OnRenderImage(a screen-size temporary texture, null for the screen).
		static void Render()
		{
			foreach (Camera cam in Camera.allCameras.OrderBy(c => c.depth))
			{
				RenderTexture src = RenderTexture.GetTemporary(Screen.width, Screen.height);
				foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>())
				{
					if (mb.m_enabled && !mb.m_destroyed)
					{
						Messages.Call(mb, "OnRenderImage", new object[] { src, null }, 2);
					}
				}
				RenderTexture.ReleaseTemporary(src);
			}
		}

		public static int Run(int frames)
		{
			int n = 0;
			while (n < frames && !quitRequested)
			{
				Frame();
				n++;
			}
			return n;
		}

		public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10)
		{
			var watch = System.Diagnostics.Stopwatch.StartNew();
			while (!done())
			{
				if (watch.Elapsed.TotalSeconds >= timeoutSeconds || quitRequested)
				{
					return done();
				}
				Frame();
				Thread.Sleep(1);
			}
			return true;
		}

		// Sends OnApplicationFocus/OnApplicationPause as a mobile app going to the background (true) or coming back (false).
		public static void SetPause(bool paused)
		{
			Application.isFocused = !paused;
			if (paused)
			{
				Engine.Each(mb => true, mb => Messages.Call(mb, "OnApplicationFocus", false, 1));
				Engine.Each(mb => true, mb => Messages.Call(mb, "OnApplicationPause", true, 1));
			}
			else
			{
				Engine.Each(mb => true, mb => Messages.Call(mb, "OnApplicationPause", false, 1));
				Engine.Each(mb => true, mb => Messages.Call(mb, "OnApplicationFocus", true, 1));
			}
		}

		public static void Reset(string sceneName = "Scene")
		{
			Engine.DestroyAll();
			Coroutines.all.Clear();
			lock (Coroutines.watched)
			{
				Coroutines.watched.Clear();
			}
			SceneManager.pending.Clear();
			while (posted.TryDequeue(out _))
			{
			}
			quitRequested = false;
			quitHandled = false;
			Time.Reset();
			Engine.scenes.Clear();
			Engine.activeScene = new SceneData { name = sceneName };
			Engine.scenes.Add(Engine.activeScene);
			Engine.ddolScene = new SceneData { name = "DontDestroyOnLoad" };
		}
	}

	internal static class Engine
	{
		internal static readonly List<SceneData> scenes = new List<SceneData>();
		internal static SceneData activeScene;
		internal static SceneData ddolScene = new SceneData { name = "DontDestroyOnLoad" };
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();

		static Engine()
		{
			activeScene = new SceneData { name = "Scene" };
			scenes.Add(activeScene);
		}

		// Runs act on every awake, live, enabled behaviour that passes the filter (a snapshot, rechecked before each call).
		internal static void Each(Func<MonoBehaviour, bool> filter, Action<MonoBehaviour> act)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.m_destroyed && mb.m_enabled && filter(mb) && mb.m_go.live)
				{
					act(mb);
				}
			}
		}

		internal static IEnumerable<SceneData> AllScenes()
		{
			foreach (SceneData s in scenes.ToArray())
			{
				yield return s;
			}
			yield return ddolScene;
		}

		internal static IEnumerable<GameObject> AllLive()
		{
			var list = new List<GameObject>();
			foreach (SceneData s in AllScenes())
			{
				foreach (GameObject root in s.roots.ToArray())
				{
					if (root.m_active && !root.m_destroyed)
					{
						root.Gather(list, true);
					}
				}
			}
			return list;
		}

		internal static IEnumerable<Object> FindAll(Type type, bool activeOnly)
		{
			foreach (GameObject go in AllLive())
			{
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.m_components.ToArray())
				{
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
					{
						yield return c;
					}
				}
			}
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				behaviours.Add(mb);
				Messages.Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.m_go.live)
			{
				mb.m_onEnabled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			if (mb.m_onEnabled)
			{
				mb.m_onEnabled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.m_destroyed || !mb.m_go.live)
			{
				return;
			}
			if (mb.m_enabled)
			{
				Activate(mb);
			}
			else if (mb.m_onEnabled)
			{
				mb.m_onEnabled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void LiveChanged(GameObject go, bool nowLive)
		{
			var gos = new List<GameObject>();
			go.Gather(gos, true);
			foreach (GameObject g in gos)
			{
				foreach (Component c in g.m_components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.m_destroyed && g.live == nowLive)
					{
						if (nowLive)
						{
							Activate(mb);
						}
						else
						{
							Deactivate(mb);
						}
					}
				}
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			destroys.Add((obj, Time.s_time + t));
		}

		internal static void RunDestroys()
		{
			for (int i = 0; i < destroys.Count; i++)
			{
				if (destroys[i].time <= Time.s_time)
				{
					Object o = destroys[i].obj;
					destroys.RemoveAt(i--);
					DestroyNow(o);
				}
			}
			behaviours.RemoveAll(mb => mb.m_destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_destroyed)
			{
				return;
			}
			if (obj is Transform t)
			{
				Debug.LogError("Destroying the transform component of " + t.name + " is not permitted; destroy the GameObject instead.");
			}
			else if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				go.Gather(all, false);
				foreach (string msg in new[] { "OnDisable", "OnDestroy" })
				{
					foreach (GameObject g in all)
					{
						foreach (Component c in g.m_components.ToArray())
						{
							if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
							{
								if (msg == "OnDestroy")
								{
									Messages.Call(mb, msg);
								}
								else
								{
									Deactivate(mb);
								}
							}
						}
					}
				}
				if (go.m_transform.m_parent != null)
				{
					go.m_transform.m_parent.m_children.Remove(go.m_transform);
					go.m_transform.m_parent = null;
				}
				else
				{
					go.MoveToScene(null);
				}
				foreach (GameObject g in all)
				{
					g.m_destroyed = true;
					foreach (Component c in g.m_components)
					{
						c.m_destroyed = true;
						(c as MonoBehaviour)?.StopAllCoroutines();
					}
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.m_go.live)
					{
						Deactivate(mb);
					}
					mb.StopAllCoroutines();
					if (mb.m_awoken)
					{
						Messages.Call(mb, "OnDestroy");
					}
				}
				c.m_go?.m_components.Remove(c);
				c.m_destroyed = true;
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		internal static void UnloadScene(SceneData s)
		{
			foreach (GameObject root in s.roots.ToArray())
			{
				DestroyNow(root);
			}
			s.loaded = false;
			scenes.Remove(s);
		}

		internal static void DestroyAll()
		{
			foreach (SceneData s in AllScenes())
			{
				foreach (GameObject root in s.roots.ToArray())
				{
					DestroyNow(root);
				}
			}
			destroys.Clear();
			behaviours.RemoveAll(mb => mb.m_destroyed);
		}
	}
}
