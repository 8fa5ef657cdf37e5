/*
 * Runs the start-screen window. For the first instance in the process, it plays an intro video
 * into a render texture and then signals INIT_GAME_START_PROGRESS so GameStart can begin loading;
 * later instances send the signal at once. It listens for progress, tip, tip-start and disable
 * events and turns weighted stage progress into a smoothed bar. SetProgress records target values
 * and Update eases the shown value toward them each frame. A repair button runs the game fix and
 * then restarts.
 */
using UnityEngine;
using System.Collections;
using GameFrameWork;
using SLua;
using System.Collections.Generic;
using System;

public class GameStartProgress : Windows {

	public UILabel versionTxt;
	public UILabel loaingMoveTip;
	public XUILocalize loaingTip;
	public UIProgressBar progress;
	public UISprite fixBtn;
	public UISprite logoSprite;
	public int maxScreenSize = 1400;
	public bool isResizeFullScreen = true;
	public string initTips = "LoadingTip1";
	/// <summary>
	/// Static, so the video setup in Awake happens only for the first instance in the process.
	/// </summary>
	private static bool _isInitShow = false;

	private UILabel _loaingTipTxt;
	/// <summary>
	/// Value the bar moves toward in 0.03 steps per frame.
	/// </summary>
	private float _targetProgress = 0;
	/// <summary>
	/// Pre-ready value the bar creeps toward in 0.0003 steps while it is above the target.
	/// </summary>
	private float _preReadyProgress = 0;
	private float _curProgress = 0;
	private EventData _dataHandler;
	private EventData _progressHandler;
	private EventData _disableHandler;
	private EventData _showTipsHandler;

	/// <summary>
	/// Share of the whole bar for stage types 1 to 3, fixed by the first report of each type.
	/// </summary>
	private Dictionary<int, float> _typeProgressPercent = new Dictionary<int, float> ();

	private MediaPlayerCtrl _mpc = null;
	private UITexture _videoImage = null;
	private RenderTexture _myTexture = null;
	private UIPlayTween _playTween = null;

	protected override void Awake() {
		base.Awake();
		if(!_isInitShow) {
			_mpc = getChild("VideoManager").GetComponent<MediaPlayerCtrl>();
			// The video renders into this texture, which VideoImage displays until RemoveVideo
			// releases it.
			_myTexture = new RenderTexture(640, 1316, 24);
			_myTexture.Create();

			Hashtable data = LocalData.data.GetData("GameSettingKey") as Hashtable;
			bool isOpenSoundEffect = false;
			if(data != null && data.ContainsKey("soundEffect_")) {
				// The sound setting is stored as a double where 1 means on; a missing setting
				// counts as on.
				isOpenSoundEffect = (double)data["soundEffect_"] == 1;
			} else {
				isOpenSoundEffect = true;
			}
			if(isOpenSoundEffect) {
				_mpc.SetVolume(1);
			} else {
				_mpc.SetVolume(0);
			}

			_playTween = _mpc.GetComponent<UIPlayTween>();
			_videoImage = getChild("VideoImage").GetComponent<UITexture>();
			_videoImage.mainTexture = _myTexture; 
			// Video end and video error both lead to the same cleanup path.
			_mpc.OnEnd = OnVideoEnd;
			_mpc.OnVideoError = OnVideoError;
			_mpc.gameObject.SetActive(true);
		}
		_isInitShow = true;
	}

	void OnVideoError( MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra ) {
		OnVideoEnd();
	}

	void OnVideoEnd() {
		// Plays the fade tween, then removes the video after 0.5 s, which starts loading.
		_playTween.Play(true);
		vp_Timer.In(0.5f, RemoveVideo, null, false);
	}

	void RemoveVideo() {
		if(_videoImage != null) {
			_videoImage.mainTexture = null;
			_videoImage = null;
		}
		if(_myTexture != null) {
			_myTexture.Release();
			GameObject.Destroy(_myTexture);
			_myTexture = null;
		}
		if(_mpc != null) {
			_mpc.OnEnd = null;
			GameObject.Destroy(_mpc.gameObject);
			_mpc = null;
		}
		// Sent only after the video is gone, so loading begins once the intro has finished or
		// failed.
		InitProgressEnd();
	}
	
	protected override void Start() {
		base.Start();
		GameManager.instance.HideRestartObject();
		PlatformManager.instance.curMaxScreenSize = maxScreenSize;
		//宽屏幕显示不全
		if(isResizeFullScreen) {
			UIRoot root = CameraManager.instance.ui_root;
			//宽高比例
			float ratio = (float)Screen.height / (float)Screen.width;
			float root_ratio = (float)root.manualHeight / (float)root.manualWidth;
			//如果竖屏幕
			if(ratio > root_ratio) {
				Transform bgTransform = transform.Find("Bg");
				float ratio_diff = ratio / root_ratio;
				bgTransform.localScale = new Vector3(ratio_diff, ratio_diff, ratio_diff);
			}
		}

		string versionString = "Version " + GameVersion.instance.curVersionTime;
		versionString += "\nCSVersion " + GameVersion.instance.curCsVersion;
		// The version text combines the version time, the CS version, and the Android version name
		// and code.
		System.Collections.Hashtable googleinfo = PlatformManager.instance.GetAndroidVersionCode();
		string googleString = "GoogleVersion:" + googleinfo["version"] + "." + googleinfo["versionCode"];
		versionString += "\n" + googleString;
		logoSprite.spriteName = "primalwars";
		versionTxt.text = versionString;

		_loaingTipTxt = loaingTip.GetComponent<UILabel>();
		EventManager.EventHandler dataHandler = new EventManager.EventHandler(OnUpdateTips);
		_dataHandler = EventManager.instance.AddHandler("UPDATE_GAME_START_PROGRESS_TIPS",dataHandler);

		EventManager.EventHandler progressHandler = new EventManager.EventHandler(OnUpdateProgress);
		_progressHandler = EventManager.instance.AddHandler("UPDATE_GAME_START_PROGRESS",progressHandler);

		EventManager.EventHandler disableHandler = new EventManager.EventHandler(OnDiableProgress);
		_disableHandler = EventManager.instance.AddHandler("DISABLE_GAME_START_PROGRESS",disableHandler);

		EventManager.EventHandler showHandler = new EventManager.EventHandler(OnStartShowTips);
		_showTipsHandler = EventManager.instance.AddHandler("START_GAME_START_PROGRESS_TIPS",showHandler);
		
		UIEventListener.Get(fixBtn.gameObject).onClick = FixGameClick;
		// With no video (any instance after the first), loading starts immediately.
		if(_mpc == null) {
			InitProgressEnd();
		}
	}

	void InitProgressEnd() {
		EventManager.instance.SendEvent("INIT_GAME_START_PROGRESS");
	}

	void FixGameClick(GameObject obj) {
		string title = XLocalizationManager.instance.GetResourcesLanguage("loading9");
		string msg = XLocalizationManager.instance.GetResourcesLanguage("loading5");
		GameAlert.CallAlertWindowTwo(title, msg, DoFix, null);
	}

	/// <summary>
	/// Runs the game fix and then the restart as soon as the player confirms the alert.
	/// </summary>
	private void DoFix(object param) {
		string title = XLocalizationManager.instance.GetResourcesLanguage("loading11");
		string msg = XLocalizationManager.instance.GetResourcesLanguage("loading5");
		FixGame();
		FixComplete(null);
	}

	private void FixComplete (object param) {
		GameManager.instance.DllUpdateRestartGame();
	}

	public void FixGame() {
		GameManager.instance.BtnFixGame();
	}

	public override void Dispose() {
		base.Dispose();
		// Removes the four handlers registered in Start, using the handles kept there.
		EventManager.instance.DelHandler("UPDATE_GAME_START_PROGRESS_TIPS",_dataHandler);
		EventManager.instance.DelHandler("UPDATE_GAME_START_PROGRESS",_progressHandler);
		EventManager.instance.DelHandler("DISABLE_GAME_START_PROGRESS",_disableHandler);
		EventManager.instance.DelHandler("START_GAME_START_PROGRESS_TIPS",_showTipsHandler);
	}

	void OnStartShowTips(object pSelf, string type, params System.Object[] parms) {
		loaingTip.gameObject.SetActive(true);
		if(!string.IsNullOrEmpty(this.initTips)) {
			loaingTip.Text("Login.txt", this.initTips);
		}
	}

	void OnDiableProgress(object pSelf, string type, params System.Object[] parms) {
		// Disabling the component stops Update, which ends the bar animation and the repeated
		// login-state call.
		this.enabled = false;
	}

	void OnUpdateProgress(object pSelf, string type, params System.Object[] parms) {
		// Payload order is type, progress within the stage, stage share and pre-ready flag,
		// matching what GameStart sends.
		int progressType = Convert.ToInt32(parms[0]);
		float progressNum = Convert.ToSingle(parms[1]);
		float maxProgressPercent = Convert.ToSingle(parms[2]);
		bool isPreReady = (bool)parms[3];
		SetProgress(progressType, progressNum, maxProgressPercent, isPreReady);
	}

	void OnUpdateTips(object pSelf, string type, params System.Object[] parms) {
		string tipsString = (string)parms[0];
		// The localize component is disabled before the label receives the literal tip text.
		loaingTip.enabled = false;
		_loaingTipTxt.text = tipsString;
	}

	void Update() {
		if(LuaManager.isInitLua) {
			// During Lua init this drives the second half of stage 1: progress 40 gives 0.7, so
			// stage 1 contributes 0.07.
			float num = (float)LuaManager.initLuaProgress / (float)(100) * 0.5f + 0.5f;
			SetProgress(1, num, 0.1f, false);
		}
		// Moves toward the target in 0.03 steps; otherwise creeps toward a higher pre-ready value
		// in 0.0003 steps; otherwise snaps to the target.
		if(_curProgress + 0.03f < _targetProgress) {
			_curProgress += 0.03f;
		} else if(_preReadyProgress > _targetProgress) {
			if(_curProgress + 0.0003f < _preReadyProgress) {
				_curProgress += 0.0003f;
			} else {
				_curProgress = _preReadyProgress;
			}
		} else {
			_curProgress = _targetProgress;
		}
		progress.value = _curProgress;
		loaingMoveTip.text = ((int)(_curProgress * 100)) + "%";
		// The thumb is shown only between 2% and 98%.
		bool isShow = progress.value >= 0.02 && progress.value <= 0.98;
		progress.thumb.gameObject.SetActive(isShow);
		// Once the bar reaches a full target, Lua's LoginData.SetLoginState(1) is called every
		// frame until the component is disabled.
		if(_curProgress == _targetProgress && _targetProgress >= 1) {
			GameGlobalData.instance.callLuaFun("LoginData","SetLoginState", 1);
		}
	}

	void SetProgress(int progressType, float progressNum, float maxProgressPercent, bool isPreReady) {
		float progress = 0;
		//进度整数总个数
		if(progressType < 4) {
			if(!_typeProgressPercent.ContainsKey(progressType)) {
				_typeProgressPercent.Add(progressType, maxProgressPercent);
			}
			for(int i = 1; i <= progressType; i++) {
				if(i < progressType) {
					progress += _typeProgressPercent[i];
				} else {
					progress += progressNum * maxProgressPercent;
				}
			}
		} else {
			// Type 4 and above is taken as an absolute value.
			progress = progressNum;
		}
		if(progress > 1) {
			progress = 1;
		}
		// Pre-ready reports only raise _preReadyProgress, and one of type 4 or higher first resets
		// the bar to zero. Other reports only raise the target, so lower values are ignored.
		if(isPreReady) {
			if(progressType >= 4) {
				_curProgress = 0;
				_targetProgress = 0;
				_preReadyProgress = 0;
			}
			if(progress > _preReadyProgress) {
				_preReadyProgress = progress;
			}
		} else {
			if(progress > _targetProgress) {
				_targetProgress = progress;
			}
		}
	}
}
