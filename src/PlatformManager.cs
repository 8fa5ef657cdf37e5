/*
 * A singleton that holds platform and screen settings for Android, web and other builds.
 * InitPlatformInfo creates the persistent PingManager and AndroidBright objects, and Init saves
 * the scene's UIRoot fit settings and screen size. RotateScreen relies on those saved values to
 * swap between portrait and landscape layouts. Version, package, device id and language queries go
 * to Application, AndroidBright or AndroidFrameWorkManager; the version string and device id are
 * cached after the first non-empty result. loginType and loginTypeName map the build's release
 * type to a numeric and a text platform code.
 */
using UnityEngine;
using System.Collections;
using System;
using GameFrameWork;


/// <summary>
/// IOS和界面的交互
/// </summary>
public class PlatformManager
{
	#region 自动更新 


	public static readonly PlatformManager instance = new PlatformManager ();
	private bool _isReversalScreen = false;//横竖屏切换
	private int _screenWidth;
	public int screenWidth {
		get{ return _screenWidth;}
	}
	private int _screenHeight;
	public int screenHeight {
		get{ return _screenHeight;}
	}

	private bool _defalutUIFitWidth = false;
	private int _defalutUIWidth = 0;
	private bool _defalutUIFitHeight = false;
	private int _defalutUIHeight = 0;


	private string _appPackageVersion = string.Empty;
	private string _appPackageName = string.Empty;
	private string _openudid = string.Empty;
	/// <summary>
	/// 分辨率最大值
	/// </summary>
	public int _curMaxScreenSize = 1400;//分辨率最大值
	/// <summary>
	/// The initial value is not applied through the setter, so the resolution does not change until
	/// a different value is assigned; assigning the current value does nothing.
	/// </summary>
	public int curMaxScreenSize
	{
		set{
			if(value != _curMaxScreenSize) {
				_curMaxScreenSize = value;
				if(PredefineUtil.IS_RELEASE && !PredefineUtil.IS_RESOURCES){
					int width = Screen.width;
					int height = Screen.height;
					// This applies only to release builds that are not resources builds. The
					// longer screen side is capped and the other side scaled by the same ratio:
					// portrait 1080x2340 with a cap of 1400 gives a ratio of 0.598 and
					// SetResolution(646, 1400, false), and landscape 2340x1080 gives (1400, 646).
					// A screen already within the cap is left alone.
					bool isPortrait = height > width;
					float temp = -1;
					if(isPortrait){
						if(_curMaxScreenSize<height){
							// 分辨率调节
							temp = (float)_curMaxScreenSize/(float)height;
							Screen.SetResolution((int)(width*temp),_curMaxScreenSize,false);
						}
					}else{
						if(_curMaxScreenSize<width){
							// 分辨率调节
							temp = (float)_curMaxScreenSize/(float)width;
							Screen.SetResolution(_curMaxScreenSize, (int)(height*temp), false);
						}
					}
				}
			}
		}
		get{
			return _curMaxScreenSize;
		}
	}

	
	#region 初始化相关
	
	/// <summary>
	/// 初始化Ios  Android  PC等平台
	/// </summary>
	public void InitPlatformInfo ()
	{
		// Each object is looked up by name first, so repeated calls create no second copy;
		// DontDestroyOnLoad keeps both across scene loads.
		if (GameObject.Find ("PingManager") == null) {
			GameObject goPing = new GameObject ("PingManager");
			goPing.AddComponent<PingManager> ();
			UnityEngine.Object.DontDestroyOnLoad (goPing);		
		}

		if (GameObject.Find ("AndroidBright") == null) {
			GameObject go = new GameObject ("AndroidBright");
			go.AddComponent<AndroidBright> ();
			UnityEngine.Object.DontDestroyOnLoad (go);		
		}
	}
	private bool _isDefaultVertical = true;
	public bool GetIsIphoneX(){
		return false;
	}
	public bool IsLowIphone(){
		return false;
	}
	public bool IsSupportIphone(){
		return true;
	}
	
	#endregion
	
	#region 获取IOS  Android  的版本信息
	/// <summary>
	/// 获取IOS  Android的版本信息
	/// </summary>
	/// <returns>The version code.</returns>
	public Hashtable GetVersionCode ()
	{
		// Takes the Android path on every platform.
		return GetAndroidVersionCode ();
	}
	
	/// <summary>
	/// android和Win  调用android  平台一致
	/// </summary>
	/// <returns>The version code.</returns>
	public Hashtable GetAndroidVersionCode ()
	{
		string versionstr = Application.version;
		int versionCode = -1;
		// Requires AndroidBright.instance to be non-null; there is no fallback here, unlike in
		// ObbHttpManager.DoObb.
		versionCode = AndroidBright.instance.getVersionCode();
		
		Hashtable data = new Hashtable ();
		data.Add ("version", versionstr);
		data.Add ("versionCode", versionCode);
		return data;
	}
	public Hashtable GetIosVersionCode ()
	{
		string versionstr = Application.version;
		int versionCode = 1;
		Hashtable versionInfo = new Hashtable ();
		versionInfo.Add ("version", versionstr);
		versionInfo.Add ("versionCode", versionCode);
		
		return versionInfo;
	}

    /// <summary>
    /// 返回 versin.versioncode
    /// </summary>
    /// <returns></returns>
    public string GetAppPackageVersion ()
    {
        if (string.IsNullOrEmpty(_appPackageVersion))
        {
            Hashtable ht = GetVersionCode();
            _appPackageVersion = (ht["version"] as string) + "." + ht["versionCode"];
        }
        return _appPackageVersion;
    }

    /// <summary>
    /// 包名
    /// </summary>
    /// <returns></returns>
    public string GetAppPackageName()
    {
        if (!string.IsNullOrEmpty(_appPackageName))
        {
            return _appPackageName;
        }
            _appPackageName = Application.identifier;
        return _appPackageName;
    }

	public bool GetIsAB(){
		return true;
	}

	public string GetPlatformId(){
		string platformId = "primalwar";
		return platformId;
	}

	public string GetPlatformIdForDll(){
		string platformId = "primalwar";
		return platformId;
	}

    public int loginType
    {
        get
        {
          // Numeric platform code sent with uploaded logs: WEB gives 2, ANDROID gives 0, and
          // anything else gives 1. loginTypeName returns the matching text.
          if(PredefineUtil.RELEASE_TYPE == PredefineUtil.ReleaseType.WEB)
            {
                return 2;
            }
            if (PredefineUtil.RELEASE_TYPE == PredefineUtil.ReleaseType.ANDROID)
            {
                return 0;
            }
            return 1;
        }

    }
    public string loginTypeName
    {
        get
        {
            if (PredefineUtil.RELEASE_TYPE == PredefineUtil.ReleaseType.WEB)
            {
                return "WEB";
            }
            if (PredefineUtil.RELEASE_TYPE == PredefineUtil.ReleaseType.ANDROID)
            {
                return "ANDROID";
            }
            return "IOS";
        }

    }
	public string getHardWareUniqueCode {
		get{
			// The id is cached only once it is non-empty, so an empty id from AndroidBright is
			// requested again on the next read.
			if(string.IsNullOrEmpty(_openudid)){
				_openudid = AndroidBright.instance.GetOpenUDID ();	
			}
			return _openudid;
		}
	}

	
	public void Init ()
	{
        // Requires a UIRoot in the scene. Its default fit flags and manual sizes are saved for
        // RotateScreen.
        UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
		_defalutUIFitWidth = root.fitWidth;
		_defalutUIWidth = root.manualWidth;
		_defalutUIFitHeight = root.fitHeight;
		_defalutUIHeight = root.manualHeight;

		// The screen size is captured only on the first call, so later calls keep the original
		// dimensions.
		if (_screenWidth == 0) {
			_screenWidth = Screen.width;
			_screenHeight = Screen.height;
		}
		AndroidFrameWorkManager.Init();
	}
	//自定义客服
	public void GotoCustom(string uid,string accout,string role,string game,int sid,int vip_level,int level ,string extra)
	{
    }
	//震动
	public void Vibrate(){
		AndroidFrameWorkManager.instance.Vibrate(600);
	}
	public long getSDAvailableSize(){
		return AndroidFrameWorkManager.instance.getSDAvailableSize ();
	}
	public string getLanguage(){
		return AndroidFrameWorkManager.instance.getLanguage ();
	}
	#endregion
	/// <summary>
	/// 获取应用包的大小
	/// </summary>
	/// <param name="pkgDelegate">短点</param>
	public delegate void GetPkgSizeDelegate (long value);

	public void GetPkgSize (GetPkgSizeDelegate pkgDelegate,string pack = "com.valremex.FairyTreasure")
	{
		if(pkgDelegate != null) {
				// The caller's delegate is wrapped through Invoke because the two delegate types
				// are distinct even though their signatures match.
				AndroidFrameWorkManager.instance.getPkgSize(new AndroidFrameWorkManager.GetPkgSizeDelegate(pkgDelegate.Invoke),pack);
		}
		else {
				AndroidFrameWorkManager.instance.getPkgSize(null,pack);
		}
	}
	#region 界面分辨率和横竖屏切换
	
	public void SetScreenResolution (int width, int height)
	{
	}
	
	//如果是web 或者是win 就是需要强制进行横竖屏旋转
	public void RotateScreen (bool isReversal)
	{
		//横竖屏切换
		_isReversalScreen = isReversal;
		// The layout is swapped only when exactly one axis is fitted. For example, a default of
		// fitWidth true, fitHeight false and 720x1280 becomes fitWidth false, fitHeight true and
		// 1280x720 when reversed. Before Init all the saved values are false or 0, so UIRoot is
		// left untouched.
		if (_defalutUIFitWidth != _defalutUIFitHeight) {
			UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
			root.fitWidth = _isReversalScreen?!_defalutUIFitWidth:_defalutUIFitWidth;
			root.fitHeight = _isReversalScreen?!_defalutUIFitHeight:_defalutUIFitHeight;
			root.manualWidth = _isReversalScreen?_defalutUIHeight:_defalutUIWidth;
			root.manualHeight = _isReversalScreen?_defalutUIWidth:_defalutUIHeight;
		}
	
		// Locks the orientation. Auto-rotation is then allowed only between the two landscape
		// sides, or otherwise only to upright portrait.
		if (_isReversalScreen) {
			UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;

			UnityEngine.Screen.autorotateToLandscapeLeft = true;
			UnityEngine.Screen.autorotateToLandscapeRight = true;
			UnityEngine.Screen.autorotateToPortrait = false;
			UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
		} else {
			UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
			UnityEngine.Screen.autorotateToLandscapeLeft = false;
			UnityEngine.Screen.autorotateToLandscapeRight = false;
			UnityEngine.Screen.autorotateToPortrait = true;
			UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
		}
	}
	#endregion 
	#endregion
}
