// The start (plays the Unity player's part, shared/DESIGN.md): sets the engine stand-in's folders, builds the start scene's objects, runs the frame loop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GameFrameWork;
using UnityEngine;

public static class Player
{
	public const string START_SCENE = "GameStart";

	static readonly string[] LAYERS = { "Layer_Pool", "Layer_HUD", "Layer_SCENE", "Layer_MENU", "Layer_UI", "Layer_TOP_UI", "Layer_EFFECT", "Layer_GUIDE", "Layer_LOADING", "Layer_TIPS" };

	// Events of the boot chain that the player prints
	static readonly string[] EVENTS = { "INIT_GAME_START_PROGRESS", "UPDATE_GAME_START_PROGRESS", "UPDATE_GAME_START_PROGRESS_TIPS", "START_GAME_START_PROGRESS_TIPS",
		"START_GAME_LUA_MAIN", "CHANGE_LANGUAGE", "DISABLE_GAME_START_PROGRESS", "WINDOW_OPEN", "APPLICATION_RESTART", "APPLICATION_QUIT" };

	static readonly Dictionary<string, string> _lastPrinted = new Dictionary<string, string>();

	public static int Main(string[] args)
	{
		string data = Path.Combine(AppContext.BaseDirectory, "Data");
		string persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-client", "persistent");
		int frames = -1;
		for (int i = 0; i < args.Length; i += 2)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			if (value != null && args[i] == "--persistent")
			{
				persistent = value;
			}
			else if (value != null && args[i] == "--data")
			{
				data = value;
			}
			else if (args[i] != "--frames" || !int.TryParse(value, out frames) || frames < 0)
			{
				Console.Error.WriteLine("usage: player [--frames N] [--persistent DIR] [--data DIR]");
				return 2;
			}
		}
		Console.WriteLine("[player] " + Application.platform + ", data " + Path.GetFullPath(data) + ", persistent " + Path.GetFullPath(persistent));
		Start(Path.GetFullPath(data), Path.GetFullPath(persistent));
		int run = Run(frames);
		Console.WriteLine("[player] " + run + " frames" + (EngineLoop.quitRequested ? ", Application.Quit" : string.Empty));
		if (!EngineLoop.quitRequested)
		{
			// The player stops as the engine's does: OnApplicationQuit, so the game ends its threads
			Application.Quit();
			EngineLoop.Frame();
		}
		return 0;
	}

	// The folders and the start scene; a reload of the start scene (GameManager.RestartGame) builds it again.
	// On this platform (Linux) StreamingFileUtil reads the shipped files from <data>/config.
	public static void Start(string dataPath, string persistentPath)
	{
		EngineLoop.SetFolders(dataPath, Path.Combine(dataPath, "config"), persistentPath);
		EngineLoop.Reset(START_SCENE);
		EngineLoop.sceneBuilder = name =>
		{
			if (name == START_SCENE)
			{
				BuildStartScene();
			}
		};
		BuildStartScene();
	}

	// The start scene's objects that the boot looks up; GameStart comes last, as its Awake finds the others
	public static GameStart BuildStartScene()
	{
		GameObject uiRoot = new GameObject("UI Root");
		UIRoot root = uiRoot.AddComponent<UIRoot>();
		root.manualWidth = 720;
		root.manualHeight = 1280;
		root.fitWidth = true;
		root.fitHeight = false;
		GameObject cameraObject = AddChild(uiRoot, "Camera");
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1;
		cameraObject.AddComponent<UICamera>();
		foreach (string layer in LAYERS)
		{
			AddChild(uiRoot, layer);
		}
		GameObject screenShot = AddChild(uiRoot, "ScreenShotBG");
		screenShot.AddComponent<UIPanel>();
		// The blurred backdrop: the camera's capture goes to OutputRT, which ScreenShotBG/Texture shows
		ScreenshotsToRT shots = cameraObject.AddComponent<ScreenshotsToRT>();
		shots.BlurMaterial = new Material(Shader.Find("Custom/RapidBlurEffect"));
		shots.OutputRT = new RenderTexture(shots.TextureWidth, shots.TextureHeight, 0);
		AddChild(screenShot, "Texture").AddComponent<UITexture>().mainTexture = shots.OutputRT;
		// The OBB download window, inactive until ObbHttpManager.NeedLoadObb shows it
		GameObject obb = AddChild(uiRoot, "ObbContent");
		obb.SetActive(false);
		ObbDownWin win = obb.AddComponent<ObbDownWin>();
		win.LogoSprite = AddChild(obb, "LogoSprite").AddComponent<UISprite>();
		win.ProgressBar = AddChild(obb, "ProgressBar").AddComponent<UIProgressBar>();
		win.DescLabel1 = AddChild(obb, "DescLabel1").AddComponent<UILabel>();
		win.DescLabel2 = AddChild(obb, "DescLabel2").AddComponent<UILabel>();
		win.DescLabel3 = AddChild(obb, "DescLabel3").AddComponent<UILabel>();
		win.DescLabel4 = AddChild(obb, "DescLabel4").AddComponent<UILabel>();
		// The restart overlay and its camera, shown only during a restart (GameManager.ShowRestartObject)
		GameObject reset = new GameObject("ResetGameObject_System");
		AddChild(reset, "ChildGameObject").SetActive(false);
		AddChild(reset, "ResetGameObject_System_Camera").AddComponent<Camera>().gameObject.SetActive(false);
		_lastPrinted.Clear();
		foreach (string type in EVENTS)
		{
			EventManager.instance.AddHandler(type, PrintEvent);
		}
		return new GameObject("GameStart").AddComponent<GameStart>();
	}

	static GameObject AddChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// One line an event, unless it repeats the last line of its type
	static void PrintEvent(object self, string type, params object[] args)
	{
		string line = "[Event] " + type + " " + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)));
		if (type == "CHANGE_LANGUAGE")
		{
			line += XLocalizationManager.instance.GetCurrentLg();
		}
		string last;
		if (!_lastPrinted.TryGetValue(type, out last) || last != line)
		{
			_lastPrinted[type] = line;
			Console.WriteLine(line);
		}
	}

	// Frames at Application.targetFrameRate of real time, until Application.Quit or the given number (-1: no limit)
	static int Run(int frames)
	{
		Stopwatch clock = Stopwatch.StartNew();
		double due = 0;
		int n = 0;
		while ((frames < 0 || n < frames) && !EngineLoop.quitRequested)
		{
			EngineLoop.Frame();
			n++;
			due += 1000.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			int wait = (int)(due - clock.Elapsed.TotalMilliseconds);
			if (wait > 0)
			{
				Thread.Sleep(wait);
			}
		}
		return n;
	}
}
