/*
 * Fixed build settings read through static properties: each getter returns a constant (resources
 * mode off, release build, ID 1, Android target, script resource off), and SetLoadAB does nothing.
 */
using SLua; 
using GameFrameWork;

public class PredefineUtil
{
    public static bool IS_RESOURCES
    {
        get
        {
            return false;
        }
    }

    public static void SetLoadAB()
    {
    }

    /*平台*/
    public enum ReleaseType { WIN, ANDROID, IPHONE, NULL, WEB };


    public static bool IS_RELEASE
    {
        get
        {
            return true;
        }
    }

    public static int RELEASE_ID
    {
        get
        {
            return 1;
        }
    }

    public static ReleaseType RELEASE_TYPE
    {
        get
        {
            return ReleaseType.ANDROID;
        }
    }

    /// <summary>
    /// 是否是资源（关闭虚拟路径
    /// </summary>
    public static bool IS_SCRIPT_RESOURCE
    {
        get
        {
            return false;
        }
    }
}
