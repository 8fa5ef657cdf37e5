using UnityEngine;
using GameFrameWork;
using LuaFramework;
using Game.Msg;

/// <summary>
/// lua调用c#
/// </summary>
public class GameLuaCommand : GameCommandBase
{
    public GameLuaCommand(int moduldId):base(moduldId)
    {
    }
    /// <summary>
    /// 错误提示框
    /// </summary>
    /// <param name="result">错误码</param>
    /// <param name="flyTxt">字体闪现</param>
    /// <returns></returns>
    public bool FlyErrorCode(int result, bool flyTxt = true)
    {
        // Passes 0 as the custom module id. FlyErrorCodeByCustomMid is the path that lets the
        // caller choose one.
        return base.FlyErrorCode(result, flyTxt, 0);
    }
    /// <summary>
    /// 错误提示框
    /// </summary>
    /// <param name="result">错误码</param>
    /// <param name="flyTxt">字体闪现</param>
    /// <param name="customMouduleId">增加自定义自定义moduleid原因和副本需要设置</param>
    /// <returns></returns>
    public bool FlyErrorCodeByCustomMid(int result, bool flyTxt = true,int customMouduleId = 0)
    {
        return base.FlyErrorCode(result, flyTxt, customMouduleId);
    }
    /// <summary>
    /// 注册协议接收消息处理函数
    /// </summary>
    /// <param name="cmd">协议名</param>
    /// <param name="receiveHandler">接收到消息的回调</param>
    /// <param name="logTxt">打印log的内容</param>
    /// <param name="sendHandler">发送请求回调</param>
    public void LuaRegisterHandler(int cmd, GameFrameWork.AppFrame.SendHandler receiveHandler, string logTxt, GameFrameWork.AppFrame.SendHandler sendHandler)
    {
        RegisterHandler(cmd, receiveHandler, logTxt, sendHandler);
        // Every handler registered through this method is also flagged as received on the Lua side
        // for this cmd.
        SetIsLuaReceive(cmd, true);
    }
}
