/*
 * Boots the game from a MonoBehaviour that is kept across scene loads. Awake sets up managers,
 * flags and crash reporting, but when an OBB download is needed both Awake and Start stop early.
 * Startup then runs as a chain of callbacks: the INIT_GAME_START_PROGRESS event, manifest loading,
 * package decompression, Lua initialization, the Lua START_GAME_LUA_MAIN signal, language
 * selection, a second decompression, and finally the Lua Start function. Each stage reports
 * weighted progress through UPDATE_GAME_START_PROGRESS events. Once running, Update drives the
 * per-frame systems and Lua, and after a return from background it decides what to broadcast about
 * the socket.
 */
using UnityEngine;
using System.Collections;
using GameFrameWork;
using DG.Tweening;
using GameFrameWork.MelneVel;
using SLua;

public class GameStart : MonoBehaviour {

	[HideInInspector]
	public bool isDebugDevelop = true;

	[HideInInspector]
	[SerializeField]
	public bool isWorldNetwork = false;

	[HideInInspector]
	public bool isShowLog = true;

	[HideInInspector]
	public bool isGuid = true;

	[HideInInspector]
	public bool isGmDevelop = false;

	public GameObject fpsCounter;

	/// <summary>
	/// Cached shader property ID for _RealTime; it is static and filled only while null, so later
	/// Awake calls reuse it.
	/// </summary>
	private static int[] _shaderPropertyId = null;
	private EventData _initGameStartProgressData;
	private EventData _startGameLuaMainData;
	/// <summary>
	/// Realtime when the app last went to background; zero or less means no pause has been
	/// recorded, so the next resume only records the time.
	/// </summary>
	private float _stopTime;
	private bool _isLoadObb = false;
	/// <summary>
	/// Resume check set by OnApplicationPause and consumed by the next Update: 0 none, 1 compare
	/// the received response count, 2 away at least maxBgTimeout, 3 away less than bgTimeout.
	/// </summary>
	private int _checkSocketState = 0;

	void Awake() {
		// These assignments replace the inspector values, and the results are copied into
		// LuaManager below.
		isShowLog = false;
		isGuid = true;
		isWorldNetwork = true;
		isDebugDevelop = false;
		PlatformManager.instance.InitPlatformInfo();
		StreamingFileUtil.InitStreamPath();
		PersistentFileUtil.InitPersistentPath();
		LocalData.instance().InitData();
		LuaManager.DestoryLua();
		ResManager.instance.Init();
		PathData.Init();
		AssetManager.gameStartMono = this;
		if(_shaderPropertyId == null) {
			_shaderPropertyId = new int[] { Shader.PropertyToID("_RealTime") };
		}
		PoolManager.instance.ClearPool();
		GameManager.instance.InitRestartObject();
		LuaManager.isDebugDevelop = this.isDebugDevelop;
		LuaManager.isShowLog = this.isShowLog;
		LuaManager.isGuid = this.isGuid;
		LuaManager.isWorldNetwork = isWorldNetwork;
		//30 fps
		Application.targetFrameRate = 30;
		CameraManager.instance.init();
		ServerTimeManager.instance.InitTime();
		LevelManager.instance.Init();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The FPS counter is kept across scenes only when logging is shown; otherwise it is
		// destroyed at once.
		if(!isShowLog) {
			Destroy(fpsCounter);
		} else {
			DontDestroyOnLoad(fpsCounter);
		}
		// When an OBB download is needed, the rest of setup is skipped, including the progress
		// handler registration, and Start also returns early.
		_isLoadObb = ObbHttpManager.instance.NeedLoadObb(this);
		if(_isLoadObb) {
			return;
		}
		ObbHttpManager.instance.CloseObbDown();
		GameVersion.instance.InitGameVersionConfig(false);
		GameVersion.instance.InitCSVersion();
		// Crash reporting is configured with the version time and the hardware unique code as user
		// ID, and it auto-reports logs at error level.
		BuglyAgent.ConfigDebugMode(false);
		BuglyAgent.ConfigAutoQuitApplication(false);
			string userId = PlatformManager.instance.getHardWareUniqueCode; 
		BuglyAgent.ConfigDefault(string.Empty, GameVersion.instance.curVersionTime, userId, 0);
		BuglyAgent.SetAppVersion(GameVersion.instance.curVersionTime);
		BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogError);
		BuglyAgent.InitWithAppId("BUGLY_APP_ID");
		BuglyAgent.EnableExceptionHandler();
		// Both this object and the UI Root are kept across scene loads and handed to GameManager.
		DontDestroyOnLoad(gameObject);
		GameObject uiRoot = GameObject.Find ("UI Root");
		DontDestroyOnLoad(uiRoot);
		GameManager.instance.gameStart = gameObject;
		GameManager.instance.uiRoot = uiRoot;
		TimeUtil.unscaledTime = Time.unscaledTime;
		TimeUtil.timeScale = Time.timeScale;
		LayerManager.instance.init();

		PlatformManager.instance.Init();
		
		if(!GameGlobalData.instance.isInitGame) {
			GameGlobalData.instance.isInitGame = true;
		}
		LuaManager.startupTime = Time.realtimeSinceStartup;
		// Startup continues only when INIT_GAME_START_PROGRESS arrives. The returned handle is
		// kept so the handler can remove itself.
		this._initGameStartProgressData = EventManager.instance.AddHandler("INIT_GAME_START_PROGRESS", OnInitStartGameProgress);
	}

	void Start() {
		if (_isLoadObb) {
			return;
		}
		// Loads the start-screen prefab from Resources and opens it on the menu layer under its
		// prefab path.
		GameObject imageObj = Resources.Load<GameObject>("UI/GameStart/GameStartContent");
		GameObject instance = Instantiate(imageObj) as GameObject;
		WinsManager.instance.RealyOpenWin(instance, "UI/GameStart/GameStartContent.prefab", LayerManager.instance.MENU, null);
	}

	/// <summary>
	/// Runs once because the handler removes itself first. It sends a pre-ready type 1 report (0.1
	/// of a 0.1 share, so the bar creeps toward 1%). It then shows a restart alert if GameVersion
	/// requests a restart, and otherwise starts loading the asset bundle manifests.
	/// </summary>
	private void OnInitStartGameProgress(object pSelf, string type, params object[] parms) {
		EventManager.instance.DelHandler("INIT_GAME_START_PROGRESS", this._initGameStartProgressData);
		EventManager.instance.SendEvent("UPDATE_GAME_START_PROGRESS", null, 1, 0.1f, 0.1f, true);
		if(GameVersion.instance.restart) {
			string title = XLocalizationManager.instance.GetResourcesLanguage("restart");
			string msg = XLocalizationManager.instance.GetResourcesLanguage("loading5");			
			GameAlert.CallAlertWindow(title, msg, GameVersion.instance.GameStartAlertShow, "checkDll");
		} else {
			AssetManager.LoadAllManifest(OnLoadManifest);
		}
	}

	/// <summary>
	/// After the manifests load, a new GameObject with a DecompressPackage component runs the
	/// package decompression, and DecompressPackageCall continues the chain.
	/// </summary>
	void OnLoadManifest(AssetBundleManifest am) {
		GameObject go = new GameObject();
		DecompressPackage dp = go.AddComponent<DecompressPackage>();
		dp.name = "DecompressPackage";
		dp.DoDecompress(DecompressPackageCall);
	}

	void DecompressPackageCall() {
		// On success this stage leads to Lua initialization; on failure it calls
		// GameManager.FixGame(true).
		GameStartDecompression.instance.GameStartDecompress(StartDecompressEnd, StartDecompressProgress, StartDecompressError);
	}

	void StartDecompressProgress(AsynProgressVO progress) {
		// Null or empty progress is skipped, so the division below never divides by zero.
		if(progress == null || progress.allAsynNum <= 0) {
			return;
		}
		// Fills only the first half of stage 1. For example, 3 of 6 done gives 0.25, or 0.025 of
		// the bar; GameStartProgress.Update fills the second half from Lua init progress.
		float num = (float)progress.curCompleteAsynNum / (float)progress.allAsynNum * 0.5f;
		EventManager.instance.SendEvent("UPDATE_GAME_START_PROGRESS", null, 1, num, 0.1f, false);
	}

	void StartDecompressError(AsynErrorVO error) {
		GameManager.instance.FixGame(true);
	}

	void StartDecompressEnd() {
		LuaManager.InitLua(OnInitLua);
	}

	void OnInitLua() {
		// The handler is registered before the main script starts, so it is already in place if
		// the script sends START_GAME_LUA_MAIN.
		_startGameLuaMainData = EventManager.instance.AddHandler("START_GAME_LUA_MAIN", OnStartGameLuaMain);
		LuaManager.mainTable = (LuaTable)LuaManager.luaSvr.start ("LuaScript/GameLuaMain.lua");
	}

	private void InitLanguage() {
		// Uses the saved language key if present, otherwise the system language with generic
		// Chinese mapped to simplified Chinese; Unknown is replaced by the platform language.
		string systemLanguage = (string)LocalData.data["LocalLanguageKey"];
		if(string.IsNullOrEmpty(systemLanguage)) {
			systemLanguage = Application.systemLanguage.ToString();
			if (systemLanguage == SystemLanguage.Chinese.ToString ()) {
				systemLanguage = SystemLanguage.ChineseSimplified.ToString ();
			}	
		}
		
		LuaTable luaTable = null;

		Hashtable ht = new Hashtable();

		if(systemLanguage == "Unknown") {
			systemLanguage = PlatformManager.instance.getLanguage();
		}

		ht.Add("language", systemLanguage);
		// Looks up the LanguageChange row for the language through Lua. If there is none, English
		// is tried; if that also fails, localization falls back to en and a warning is logged and
		// written.
		luaTable = GameGlobalData.instance.callLuaFun("BaseDataManager", "getSingleBaseDataByAttr", "LanguageChange", ht, false) as LuaTable;
		if(luaTable == null) {
			systemLanguage = SystemLanguage.English.ToString ();
			ht.Clear();
			ht.Add("language", systemLanguage);
			luaTable = GameGlobalData.instance.callLuaFun("BaseDataManager", "getSingleBaseDataByAttr", "LanguageChange", ht, false) as LuaTable;
		}

		if(luaTable != null) {
			XLocalizationManager.instance.ChangeLg(luaTable["dataName"].ToString());
		} else {	
			LogManager.instance.LogWarning("languagetable is null == " + systemLanguage);
			LogManager.instance.WriteLog(true);
			XLocalizationManager.instance.ChangeLg("en");
		}


		// Tells the progress window to show its initial loading tip.
		EventManager.instance.SendEvent("START_GAME_START_PROGRESS_TIPS");
	}

	void OnStartGameLuaMain(object pSelf, string type, params object[] parms) {
		// Removes itself so this setup runs only once. The steps that follow query Lua data
		// (InitLanguage calls BaseDataManager), so they depend on the main script having started.
		EventManager.instance.DelHandler("START_GAME_LUA_MAIN",_startGameLuaMainData);
		GameGlobalData.instance.initLuaData ();

		InitLanguage();
		_startGameLuaMainData = null;
		// Caches the main table's update hooks; Update and FixedUpdate call them only when they
		// are non-null.
		LuaManager.mainUpdate = (LuaFunction)LuaManager.mainTable["Update"];
		LuaManager.mainFixUpdate = (LuaFunction)LuaManager.mainTable["FixedUpdate"];
		LuaManager.addLuaUpdate = (LuaFunction)LuaManager.mainTable["AddUpdateFun"];
		LuaManager.removeLuaUpdate = (LuaFunction)LuaManager.mainTable["RemoveUpdateFun"];
		LuaManager.addLuaFixedUpdate = (LuaFunction)LuaManager.mainTable["AddFixedUpdateFun"];
		LuaManager.removeLuaFixedUpdate = (LuaFunction)LuaManager.mainTable["RemoveFixedUpdateFun"];
		CommandRegister.Register ();
		LuaFunction luaFormulaByString = (LuaFunction)LuaManager.mainTable["FormulaByString"];
		FormulaRule.instance.init(luaFormulaByString);
		// Marks stage 1 complete (its full 0.1 share) before the second decompression, which
		// reports as stage 2 with a 0.4 share.
		EventManager.instance.SendEvent("UPDATE_GAME_START_PROGRESS", null, 1, 1f, 0.1f, false);
		DecompressionAll.instance.Decompress(DecompressEnd, DecompressProgress,DecompressError);
	}

	void DecompressProgress(AsynProgressVO progress) {
		if(progress == null || progress.allAsynNum <= 0) {
			return;
		}
		// Stage 2 progress: for example, 5 of 10 gives 0.5, which the window turns into 0.1 + 0.5
		// × 0.4 = 0.3 overall, and the tip shows 5/10.
		float num = (float)progress.curCompleteAsynNum / (float)progress.allAsynNum;
		EventManager.instance.SendEvent("UPDATE_GAME_START_PROGRESS", null, 2, num, 0.4f, false);
		string tip = XLocalizationManager.instance.GetValue("Login.txt","LoadingTip5") + "  " + progress.curCompleteAsynNum + "/" + progress.allAsynNum;
		EventManager.instance.SendEvent("UPDATE_GAME_START_PROGRESS_TIPS", null, tip);
	}

	void DecompressError(AsynErrorVO error) {
		GameManager.instance.FixGame(true);
	}

	void DecompressEnd()	{
		// Stage 2 is set to full, putting the bar at 0.5, before the Lua Start function is called.
		EventManager.instance.SendEvent("UPDATE_GAME_START_PROGRESS", null, 2, 1f, 0.4f, false);
		LuaFunction luaStart = (LuaFunction)LuaManager.mainTable["Start"];
		luaStart.call();
	}
	
	void Update () {
		// While the app is in background (flag set by OnApplicationPause), the whole frame update
		// is skipped.
		if(SocketConnection.instance.backType)	{
			return;
		}
		float time = Time.unscaledTime;
		// Global shader time vector: at 10 s it is (0.5, 10, 20, 30).
		var val = new Vector4(time / 20.0f, time, time * 2, time * 3);
		Shader.SetGlobalVector(_shaderPropertyId[0], val);
		TimeUtil.unscaledTime = Time.unscaledTime;
		TimeUtil.timeScale = Time.timeScale;
		WinsManager.instance.Update();

		AssetManager.Update();
		if(LuaManager.mainUpdate != null) {
			LuaManager.mainUpdate.call();
		}
		ThreadMonoBehavior.StaticUpdate();
		GPUSkinningPlayerMono.StaticUpdate();
		WorldMapUpdateManager.Update();
		// On the first frame after a resume, ON_APPLICATION_PAUSE is sent with false and the
		// computed flag instead of dispatching responses. State 1 counts as effective only if at
		// least LuaManager.socketResponseCount responses were received. The state then resets to
		// 0, so normal dispatch resumes on the next frame.
		if(_checkSocketState > 0) {
			bool isEffective = false;
			if(_checkSocketState == 2) {
				isEffective = true;
			} else if(_checkSocketState == 3) {
				isEffective = false;
			} else {
				int num = SocketConnection.instance.GetResponsesCount;
				if(num >= LuaManager.socketResponseCount) {
					isEffective = true;
				}
			}
			EventManager.instance.SendEvent("ON_APPLICATION_PAUSE", null, false, isEffective);
			_checkSocketState = 0;
		} else {
			SocketConnection.instance.DispatchResponse();
		}
	}

	void LateUpdate() {
		UIRect.StaticUpdate();
	}
	
	void OnApplicationPause(bool pauseStatus) {
		SocketConnection.instance.backType = pauseStatus;
		//pauseStatus = true 进入后台
		if(pauseStatus) {
			EventManager.instance.SendEvent("ON_APPLICATION_PAUSE", null, true);
			this._stopTime = Time.realtimeSinceStartup;
		} else {//从后台撤回
			float t = Time.realtimeSinceStartup;
			// The first resume with no recorded pause only records the time.
			if(this._stopTime <= 0) {
				this._stopTime = t;
			} else {
				// Classifies the time away. With bgTimeout 10 and maxBgTimeout 60, 5 s gives state
				// 3, 30 s gives 1 and 90 s gives 2.
				float time = t - this._stopTime;
				float maxBattleTimeout = LuaManager.maxBgTimeout;
				float battleTimeout = LuaManager.bgTimeout;
				//断线判定
				if(time >= maxBattleTimeout) {
					this._checkSocketState = 2;
				} else if(time >= battleTimeout) {
					//检查期间接受的packet个数
					this._checkSocketState = 1;
				} else {
					this._checkSocketState = 3;
				}
				this._stopTime = t;
			}
		}
	}

	void OnApplicationFocus(bool focusStatus) {
	}

	void FixedUpdate() {
		if(LuaManager.mainFixUpdate != null) {
			LuaManager.mainFixUpdate.call();
		}
	}

	void OnDestroy() {
		// Tears down the FPS counter, worker threads, camera, commands and the socket connection
		// when this object is destroyed.
		if(fpsCounter != null) {
			Destroy(fpsCounter);
		}
		ThreadMonoBehavior.DestroyThread();
		CameraManager.instance.Destroy();
		GameCommandBase.Destroy();
		AppFrame.instance.InitGame();
		SocketConnection.instance.ClearEvent ();
		SocketConnection.instance.Disconnect(false,true);
	}

	void OnApplicationQuit() {
		// On quit, stops the big-data thread, resets the game, disconnects the socket, broadcasts
		// APPLICATION_QUIT and stops the OBB transfer.
		BigDataManager.instance.StopThread();
		GameManager.instance.RestartGame();
		SocketConnection.instance.ClearEvent ();
		SocketConnection.instance.Disconnect(false,true);
		EventManager.instance.SendEvent("APPLICATION_QUIT");
		ObbHttpManager.instance.StopObb();
	}
}
