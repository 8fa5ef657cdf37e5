using System.Collections;
using LuaInterface;

/// <summary>
/// 底层.原生交互
/// </summary>
public partial class PlatformManager
{
    public delegate void GetPkgSizeDelegate(string totalSize, string fileCnt, string resultStr, string token);


    private static PlatformManager _ins;
    public static PlatformManager instance
    {
        get
        {
            return _ins;
        }
    }

    /// <summary>
    /// 平台ID
    /// </summary>
    public string loginType = "";

    public string loginTypeName = "";

    public string getHardWareUniqueCode
    {
        get
        {
            if (m_platform == Platform.ios)
            {
                return iosGetAdvertisingIdentifier();
            }
            else if (m_platform == Platform.win32)
            {
                return null;
            }
            else if (m_platform == Platform.android)
            {
#if UNITY_ANDROID
                UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass(AndroidClassName);
                return jc.CallStatic<string>("GetIMEI");
#endif
            }

            return null;
        }
    }

    public int _curMaxScreenSize = 0;
    public int curMaxScreenSize { get { return _curMaxScreenSize; } set { _curMaxScreenSize = value; } }

    /// <summary>屏幕宽</summary>
    public int screenWidth { get { return UnityEngine.Screen.width; } }
    /// <summary>屏幕高</summary>
    public int screenHeight { get { return UnityEngine.Screen.height; } }

    /// <summary>是否是iphoneX</summary>
    bool _IsIphoneX = false;
    public bool GetIsIphoneX()
    {
        return _IsIphoneX;
    }

    bool _IsLowIphone = false;
    public bool IsLowIphone()
    {
        return _IsLowIphone;
    }

    public void InitPlatformInfo()
    {
        if (m_platform != Platform.android)
            return;

        UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("com.domino.cynelia.BsAuto");
        string typeInXml = jc.CallStatic<string>("InitPlatformInfo");
        if(typeInXml != "2911")
        {
            PredefineUtil.RELEASE_ID = typeInXml;
        }      
    }

    public Hashtable GetVersionCode()
    {
        Hashtable resTable;
        if(AppInfoHelper.GetAppPlatform == NOAppInfoHelper.Platform.Android)
        {
            resTable = GetAndroidVersionCode();
        }
        else if(AppInfoHelper.GetAppPlatform == NOAppInfoHelper.Platform.Iphone)
        {
            resTable = GetIosVersionCode();
        }
        else
        {
            resTable = new Hashtable();
            resTable.Add("Code", 0);
            resTable.Add("Msg", "无版本号，非android、非ios。如果是win请忽略。");
        }

        return resTable;
    }

    public Hashtable GetAndroidVersionCode()
    {
#if UNITY_ANDROID
        UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass(AndroidClassName);
        string s = jc.CallStatic<string>("GetAppVersionCode");
        return (Hashtable)MiniJSON.jsonDecode(s);
#else
        return new Hashtable();
#endif
    }

    public Hashtable GetIosVersionCode()
    {
        string jsonInfo = iosGetAppStoreVersion();
        return (Hashtable)MiniJSON.jsonDecode(jsonInfo);
    }

    public string GetAppPackageVersion()
    {
        return AppInfoHelper.GetVersionStr();
    }
    public string GetAppPackageName()
    {
        return AppInfoHelper.GetPackageName;
    }

    public bool GetIsAB()
    {
        return PredefineUtil.IS_RELEASE;
    }

    public string GetPlatformId()
    {
        return "-1";
    }
    public string GetPlatformIdForDll()
    {
        return PredefineUtil.RELEASE_ID;
    }

    public void Init()
    {
    }

    /// <param name="wId">URl的最后那个代码</param>
    /// <param name="appUrl">完整URL（无id的那整个URL）</param>
    /// <param name="max">人数上限</param>
    /// <param name="activityPrefix">活动类型</param>
    /// <param name="configType">0=isAB的config，1=isDemo的</param>
    public void GotoCustom(string wId, string appUrl, string Iosid, string packageName, int max, int activityPrefix, int configType, string roomCode)
    {
        if (m_platform == Platform.android)
        {
            UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass(AndroidClassName);
            jc.CallStatic("gotoCustom", wId, appUrl, Iosid, packageName, max, activityPrefix, configType, roomCode);
        }
        else if (m_platform == Platform.ios)
        {
            iosGotoCustom(wId, appUrl, Iosid, packageName, max, activityPrefix, configType, roomCode);
        }
    }

    public void Vibrate()
    {
        if (m_platform == Platform.android)
        {
            UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass(AndroidClassName);
            jc.CallStatic("Vibrate");
        }
#if UNITY_IPHONE
        else if (m_platform == Platform.ios)
        {
            iosVibrate();
        }
#endif
    }

    /// <summary>剩余磁盘空间</summary>
    public long getSDAvailableSize()
    {
        return FileTool.GetSDAvailableSize();
    }

    /// <summary>2位语言标记</summary>
    public string getLanguage()
    {
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Chinese
            || UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.ChineseSimplified
            || UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.ChineseTraditional)
            return "cn";
        else
            return "en";
    }

    //解决Android 4.3机型捕获不到FileNotFoundException的问题
    public void GetPkgSize(GetPkgSizeDelegate cb_func, string md5)
    {
        if (cb_func != null)
        {
            cb_func(0.ToString(), 0.ToString(), "", "");
        }
    }

    //设置屏幕分辨率（宽，高）
    public void SetScreenResolution(int width, int height)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
#else
        return;
#endif
        UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass(AndroidClassName);
        jc.CallStatic("SetScreenResolution", width, height);
    }

    public void RotateScreen(bool isClockwise)
    {
        if (m_platform != Platform.android)
            return;

#if UNITY_ANDROID && !UNITY_EDITOR
        UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass(AndroidClassName);
        jc.CallStatic("RotateScreen", isClockwise);
#endif
    }

    private static string _androidClassName = "com.domino.cynelia.BsAuto";
    private static string AndroidClassName
    {
        get
        {
            return _androidClassName;
        }
    }
}
