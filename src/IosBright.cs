/*
 * iOS counterpart of the Android bridge. CallSDKHandler resolves a public method on IosBright by a
 * prefixed name through reflection and invokes it statically, passing the data string as the only
 * argument when there is one. sqEvent and CustomEvent split incoming "name_data" strings at the
 * first underscore and rebroadcast them through EventManager, as on Android. The static instance
 * set in Awake is the event sender.
 */
using UnityEngine;
using System.Reflection;
using System;
using System.Runtime.InteropServices;

public class IosBright : MonoBehaviour
{
    public static IosBright instance;


    void Awake()
    {
        instance = this;
    }

    public void CallSDKHandler(string funName, string data = null)
    {
        Debug.Log("IosBright.CallSDKHandler:" + funName);
        if (null != data)
        {
            Debug.Log("IosBright.CallSDKHandler:data" + data);
        }
        // The name is prefixed, so "Login" is looked up as "SQUtilForUnity_Login".
        funName = "SQUtilForUnity_" + funName;
        Type selfType = typeof(IosBright);
        // GetMethod without binding flags finds only public members. When nothing matches, the
        // call is only logged, with no error event raised.
        MethodInfo mInfo = selfType.GetMethod(funName);
        if (null == mInfo)
        {
            Debug.Log("IosBright.CallSDKHandler 调用的方法不存在 funName : s" + funName);
            return;
        }
        Debug.Log("IosBright.CallSDKHandler call funName : " + funName);
        if (data == null || data == string.Empty)
        {
            // Invoking with a null target works only for static methods. Null or empty data means
            // zero arguments, otherwise exactly one string argument.
            mInfo.Invoke(null, null);
        }
        else
        {
            object[] parameters = new object[1] { data };
            mInfo.Invoke(null, parameters);
        }
    }

    /// <summary>
    /// SDK有错误信息
    /// </summary>
    /// <param name="param"></param>
    public void sqEventError(string param, string desText)
    {
        GameFrameWork.EventManager.instance.SendEvent("SQ_SDK_INFO_ERROR", (object)instance, param, desText);
    }
    /// <summary>
    /// Sdk的回调通知
    /// </summary>
    public void sqEvent(string param)
    {
        // The parameter must contain an underscore; "pay_ok_1" gives funName "pay" and data
        // "ok_1".
        int index = param.IndexOf('_');
        string funName = param.Substring(0, index);
        string data = param.Substring(index + 1, param.Length - index - 1);
        Debug.Log("sqEvent:funName:" + funName + ",data:" + data);
        GameFrameWork.EventManager.instance.SendEvent("SQ_SDK_INFO", (object)instance, funName, data);
    }

    public void CustomEvent(string param)
    {
        if (param == null || param == string.Empty)
        {
            return;
        }
        int index = param.IndexOf('_');
        string funName = param.Substring(0, index);
        string data = param.Substring(index + 1, param.Length - index - 1);
        Debug.Log("CustomEvent:funName:" + funName + ",data:" + data);
        GameFrameWork.LogManager.instance.LogNormal("CustomEvent:funName:" + funName + ",data:" + data);

        // Handled locally, and only when an input field holds the selection.
        if (funName == "KeyboardEnter")
        {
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
            // Sent with a null sender, unlike the other keyboard events.
            GameFrameWork.EventManager.instance.SendEvent("WRITE_FILE_FROM_STEAMINGASSEET", null, funName, data);
        }
    }
}
