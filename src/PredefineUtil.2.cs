using System.Runtime.InteropServices;

/// <summary>
/// AB包.原生,预处理
/// </summary>
public class PredefineUtil
{
    /// <summary>AB包.原生,的标识</summary>
    public static bool IS_RESOURCES = true;

    /// <summary>商店上线</summary>
    public static bool IS_RELEASE = true;

    public static string RELEASE_ID = "1311";
    public static RELEASE_TYPE_ENUM RELEASE_TYPE = RELEASE_TYPE_ENUM.TEST_RELEASE;

    /// <summary>【true】.斗地主AB包（登录场景是在GameLobbys里创建的）.脚本基于AB包|【false】.GameLobbys.原程序里带出来的|【NULL】.原程序src目录下的ClientScript</summary>
    public static bool IS_SCRIPT_RESOURCE = true;

    //安卓
    private const string _androiClassName = "com.domino.cynelia.BsAuto";
    [DllImport("__Internal")]
    private static extern bool IsAB();

    public static void SetLoadAB()
    {
        switch (AppInfoHelper.GetAppPlatform)
        {
            case NOAppInfoHelper.Platform.Web:
                IS_RESOURCES = true;
                IS_SCRIPT_RESOURCE = false;

                IS_RELEASE = false;
                RELEASE_ID = "9001";
                CommonConst.ScriptPath = @"com/lobby/";
                return;
            case NOAppInfoHelper.Platform.Android:
                IS_SCRIPT_RESOURCE = true;
                RELEASE_ID = GetPkgID();
                if(RELEASE_ID == "2901")
                {
                    //强制走AB测试环境（原生重新打包的环境）
                    IS_RELEASE = true;
                    RELEASE_TYPE = RELEASE_TYPE_ENUM.AB_TEST;
                    CommonConst.ScriptPath = CommonFilePath.HotUpdateRoot + CommonFilePath.ScriptDir + "AQB_";
                    CommonConst.ScriptPath += RELEASE_ID + "/";
                }
                else
                {
                    IS_RELEASE = GetAbFlag();
                    if(IS_RELEASE)
                    {
                        //如果仅仅是test_release，则这个路径固定
                        RELEASE_TYPE = RELEASE_TYPE_ENUM.TEST_RELEASE;
                        CommonConst.ScriptPath = @"com/lobby/";
                    }
                    else
                    {
                        RELEASE_TYPE = RELEASE_TYPE_ENUM.TEST;
                        CommonConst.ScriptPath = @"com/lobby_test/";
                    }
                }
                break;
            
            case NOAppInfoHelper.Platform.Iphone:
                if (IsAB())
                {
                    //自动换成ios的
                    IS_SCRIPT_RESOURCE = true;
                    CommonConst.ScriptPath = CommonFilePath.HotUpdateRoot + CommonFilePath.ScriptDir + "AQB_";
                    CommonConst.ScriptPath += CommonConst.CoopAppId + "/";
                }
                else
                {
                    IS_SCRIPT_RESOURCE = false;
                }
                break;
        }
    }

    /// <summary>android.和ios区分.需要std</summary>
    private static bool GetAbFlag()
    {
        bool IS_RELEASE = true;
#if UNITY_ANDROID
        try
        {
            UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass(_androiClassName);
            IS_RELEASE = jc.CallStatic<bool>("GetIsAB");
        }
        catch
        {
            IS_RELEASE = true;
        }
#elif UNITY_IPHONE
        IS_RELEASE = IsAB();
#endif
        return IS_RELEASE;
    }

    private static string GetPkgID()
	{
#if UNITY_ANDROID || UNITY_IPHONE
		return PlatformManager.instance.GetPlatformIdForDll();
#endif
		return null;
	}
}
