/*
 * Bridges Unity to native Android Java classes through JNI. Awake takes the current activity from
 * the Unity player, hands it to a Java helper class, hides the bottom UI menu and the splash
 * screen, and Update then re-hides that menu at intervals. Outgoing SDK requests go by method name
 * through CallSDKHandler, while "name_data" strings handed to sqEvent and CustomEvent are split
 * and rebroadcast through EventManager. Device queries either call the Java helper directly or
 * delegate to AndroidFrameWorkManager, and the static instance set in Awake is also the sender of
 * every event raised here except the file-copy one.
 */
using UnityEngine;
using System;
using GameFrameWork;

public class AndroidBright : MonoBehaviour
{   
    public AndroidJavaClass unityPlayer;
    /// <summary>
    /// The activity object read from the player class; Init and InitOpenUDID both receive it.
    /// </summary>
    public AndroidJavaObject currentActivity;
    public AndroidJavaClass androidCall;
    public AndroidJavaClass sqCall;
    public AndroidJavaClass customframe;
    public AndroidJavaObject decorView;
    /// <summary>
    /// Order matters here: instance is set before any native call, and the activity must be read
    /// before Init, which takes it as its argument.
    /// </summary>
    void Awake() {
        instance = this;
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        androidCall = new AndroidJavaClass("com.bradarel.mysdk.JavaContext");
        androidCall.CallStatic("Init", currentActivity);       
        androidCall.CallStatic("hideBottomUIMenu");
        // The OpenUDID helper is initialised here with the activity, before GetOpenUDID can read
        // it.
        androidCall.CallStatic("InitOpenUDID",currentActivity);

        sqCall = new AndroidJavaClass("com.obnenix.pw.SqUtil");
        //隐藏闪屏界面
        HideSplash();
    }

    /// <summary>
    /// 隐藏闪屏界面
    /// </summary>
    protected void HideSplash()
    {
        if (null != androidCall)
        {
            androidCall.CallStatic("HideSplash");
        }
    }

   
    public static AndroidBright instance;
    private int _hideUpdate = 0;

    /// <summary>
    /// Counts frames: the counter climbs from 0 to 16, the call fires on the 16th frame and the
    /// counter resets, so the menu is re-hidden once every 16 frames.
    /// </summary>
    protected void Update()
    {
        _hideUpdate++;
        if (_hideUpdate > 15)
        {
            if (null != androidCall)
            {
                androidCall.CallStatic("hideBottomUIMenu");
            }
            _hideUpdate = 0;
        }
    }

    /// <summary>
    /// Makes the same native call as HideSplash, but any exception from the Java side is logged
    /// instead of propagating.
    /// </summary>
    protected void HideAndroidSplaneImage()
    {
        if (null != androidCall)
        {
            try
            {
                androidCall.CallStatic("HideSplash");
            }
            catch (Exception e)
            {
                Debug.Log("HideAndroidSplaneImage: " + e.Message + "," + e.StackTrace);
            }
        }
    }

    string str = string.Empty;

    /// <summary>
    /// When sqCall is null the request is logged and reported as SQ_SDK_INFO_ERROR with funName as
    /// the parameter. Null and empty data both pick the no-argument static call, so the Java side
    /// needs a zero-parameter method of that name; otherwise exactly one string argument is passed.
    /// </summary>
    public void CallSDKHandler(string funName,string data = null)
    {
        if (null == sqCall)
        {
            LogManager.instance.LogNormal("Partner_Sdkcall 未初始化，请检查平台设置或者当前该平台不支持请求的方法名:" + funName + ",请求的数据:" + data);
            sqEventError(funName, "funName:" + funName + ",data:" + data);
            return;
        }
        LogManager.instance.LogNormal("调用Partnersdk的方法:funName:" + funName + ",data:" + data);
        if (data == null || data == string.Empty)
        {
            sqCall.CallStatic(funName);
        }
        else
        {
            sqCall.CallStatic(funName, data);
        }
    }

    /// <summary>
    /// SDK有错误信息
    /// </summary>
    /// <param name="param"></param>
    public void sqEventError(string param, string desText)
    {
        // The sender is the static instance, not necessarily this component.
        GameFrameWork.EventManager.instance.SendEvent("SQ_SDK_INFO_ERROR", (object)instance, param, desText);
    }
    /// <summary>
    /// Sdk的回调通知
    /// </summary>
    public void sqEvent(string param)
    {
        // Splits at the first underscore, so "pay_ok_1" gives funName "pay" and data "ok_1". The
        // parameter must be non-null and contain an underscore.
        int index = param.IndexOf('_');
        string funName = param.Substring(0, index);
        // The length argument is what remains after the underscore, so data runs to the end of the
        // string and is empty when the underscore is last.
        string data = param.Substring(index + 1, param.Length - index - 1);
        LogManager.instance.LogNormal("sqEvent:funName:" + funName + ",data:" + data);
        GameFrameWork.EventManager.instance.SendEvent("SQ_SDK_INFO", (object)instance, funName, data);
    }

    /// <summary>
    /// Null or empty input is dropped. Otherwise the string is split exactly as in sqEvent and
    /// dispatched by its name part; names not listed below are only logged.
    /// </summary>
    public void CustomEvent(string param)
    {
        if (param == null || param == string.Empty)
        {
            return;
        }
        int index = param.IndexOf('_');
        string funName = param.Substring(0, index);
        string data = param.Substring(index + 1,param.Length - index - 1);
        Debug.Log("CustomEvent:funName:" + funName + ",data:" + data);
        LogManager.instance.LogNormal("CustomEvent:funName:" + funName + ",data:" + data);
        //键盘点击确定
        if (funName == "KeyboardEnter")
        {
            // Handled locally, and only when an input field currently holds the selection; data is
            // ignored.
            if (UIInput.selection != null)
            {
                Debug.Log("KeyboardEnter --has Selection");
                UIInput.selection.KeyBoardEnter();
            }

        }
        //键盘点击Emoji
        else if (funName == "KeyboardEmoji")
        {
            GameFrameWork.EventManager.instance.SendEvent("KEYBOARD_CLICK_EMOJI", (object)instance, funName, data);
        }
            //键盘Open、Close
        else if (funName == "KeyboardOpenClose")
        {
            GameFrameWork.EventManager.instance.SendEvent("KEYBOARD_OPEN_CLOSE", (object)instance, funName, data);
        }
            //拷贝文件
        else if (funName == "WriteFileByFileStream")
        {
            // CustomEvent rebroadcasts this key under the same name as the Java helper method that
            // CopyFileByStreamingAsset calls; unlike the other events, the sender here is null.
            GameFrameWork.EventManager.instance.SendEvent("WRITE_FILE_FROM_STEAMINGASSEET", null, funName, data);
        }
        
    }

    public void AndroidSetTextFocus()
    {
    }

    /// <summary>
    /// No null check: this relies on Awake having created androidCall and called InitOpenUDID.
    /// </summary>
    public string GetOpenUDID()
    {
        string openUDID = androidCall.CallStatic<string>("GetOpenUDID");
        return openUDID;
    }

    /// <summary>
    /// 调用手机震动
    /// </summary>
    /// <param name="milliseconds"></param>
    public void Vibrate(long milliseconds = 1000)
    {
        AndroidFrameWorkManager.instance.Vibrate(milliseconds);
    }

    /// <summary>
    /// 调用手机自定义震动 【apk > 5.0】
    /// </summary>
    /// <param name="patternArr">震动规则{delay[停止震动时间], vibrate[震动事件],...}，单位为毫秒</param>
    /// <param name="repeat">0:震动一遍停止，1:循环震动</param>
    public void Vibrate(long[] patternArr, int repeat = 1)
    {
        AndroidFrameWorkManager.instance.Vibrate(patternArr, repeat);
    }

    public long getSDAvailableSize()
    {
        long availableSize = AndroidFrameWorkManager.instance.getSDAvailableSize();
        return availableSize;
    }

    public string getLanguage()
    {
      var  language = AndroidFrameWorkManager.instance.getLanguage();
      return language;
    }

    /// <summary>
    /// Only one pending delegate is stored, so a second request made before the first answer
    /// arrives replaces the earlier callback. The long result is turned into a string here and
    /// parsed back to long by getPkgSizeBack.
    /// </summary>
    public void getPkgSize(GetPkgSizeDelegate pkgDelegate,string pack)
    {
        this.pkgDelegate = pkgDelegate;
        AndroidFrameWorkManager.instance.getPkgSize(value => getPkgSizeBack(value.ToString()), pack);
    }

    private GetPkgSizeDelegate pkgDelegate;
    public delegate void GetPkgSizeDelegate(long value);

    /// <summary>
    /// Parses the string with Convert.ToInt64 and forwards it. Nothing happens when no delegate has
    /// been stored.
    /// </summary>
    public void getPkgSizeBack(string value)
    {
        if (pkgDelegate != null)
        {
            pkgDelegate(Convert.ToInt64(value));
        }
    }

    //获取包版本号
    public int getVersionCode()
    {
        // The value -1 means the Java helper was not available.
        int iCode = -1;
        if (null != androidCall)
        {
            iCode = androidCall.CallStatic<int>("GetVersionCode");
        }
        return iCode;
    }

    public float[] getMemoryThreshold()
    {
        AndroidJavaObject mInfo = null;
        // Falls back to a one-element array {-1}; otherwise the length is whatever the Java side
        // returns.
        float[] thresHoldInfo = new float[1] { -1 };
        if (null != androidCall)
        {
            mInfo = androidCall.CallStatic<AndroidJavaObject>("GetMemoryThreshold");
            // The raw JNI reference of the returned Java array is converted into a managed array.
            // A null result or a zero pointer keeps the default.
            IntPtr ptr = mInfo != null ? mInfo.GetRawObject() : IntPtr.Zero;
            if (ptr != IntPtr.Zero)
            {
                thresHoldInfo = AndroidJNIHelper.ConvertFromJNIArray<float[]>(ptr);
            }
        }
        return thresHoldInfo;
    }

    public int[] getPSSMemory()
    {
        AndroidJavaObject mInfo = null;
        // Falls back to {-1, -1} under the same rules as getMemoryThreshold.
        int[] pssInfo = new int[2] { -1, -1 };
        if (null != androidCall)
        {
            mInfo = androidCall.CallStatic<AndroidJavaObject>("GetPssInfo");
            IntPtr ptr = mInfo != null ? mInfo.GetRawObject() : IntPtr.Zero;
            if (ptr != IntPtr.Zero)
            {
                pssInfo = AndroidJNIHelper.ConvertFromJNIArray<int[]>(ptr);
            }            
        }
        return pssInfo;
    }


    //在androd开始更新才使用
    public void CopyFileByStreamingAsset(string filePath, string targetFilePath,int obbVersion)
    {
        // Starts a native copy of a file into targetFilePath. Progress is polled per file through
        // GetCopyFileProgress.
        if (null != androidCall)
        {
            androidCall.CallStatic("WriteFileByFileStream", filePath, targetFilePath, obbVersion);
        }
    }

    public float GetCopyFileProgress(string fileName)
    {
        // The value -1 means no progress could be read because the helper was missing.
        float percent = -1f;
        if (null != androidCall)
        {
            percent = androidCall.CallStatic<float>("GetWriteFileProgess", fileName);
        }
        return percent;
    }
}
