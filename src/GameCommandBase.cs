/*
 * Sends and receives for one module's commands pass through shared logging and a Lua waiting panel
 * before reaching the handler registered for each command. RegisterHandler stores a send handler,
 * a receive handler and optional log text per command, then registers the base class's default
 * send and receive delegates with AppFrame for that module and command. A send logs, opens a
 * waiting panel keyed by module and command, and calls the stored send handler. A receive closes
 * that panel, logs negative result codes, logs its text, records the background flag, then calls
 * the stored receive handler. The static wait-key map and log-text list are shared by all
 * instances, and ClearWait and Destroy reset them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFrameWork;
using GameFrameWork.MelneVel;
using SLua;
public class GameCommandBase : CommandBase
{
	/// <summary>
	/// When true, DefaultReceiveHandler reads a "result" from the server data and logs it if it is
	/// negative.
	/// </summary>
	private static bool LOG_ERROR_CMD = true;

	private Hashtable _sendDic;

	private Hashtable _receiveDic;

	private Hashtable _sendTxtDic;

	private Hashtable _receiveTxtDic;

	public const string SEND_TF = "【发送】";

	public const string RECEIVE_TF = "【接收】";

	/// <summary>
	/// Static, so log text must be unique across every command of every module, and a repeat throws
	/// in RegisterHandler.
	/// </summary>
	private static List<string> _allTxtList = new List<string>();

	protected bool isBackType;

	/// <summary>
	/// Keys have the form "CommandWait_{moduleId}_{cmd}", so repeated sends of one command share a
	/// single entry, and values are only ever true.
	/// </summary>
	private static Dictionary<string, bool> _waitKeyMap = new Dictionary<string, bool> ();

	public GameCommandBase(int moduldId) : base(moduldId)
	{
		this._sendDic = new Hashtable();
		this._receiveDic = new Hashtable();
		this._sendTxtDic = new Hashtable();
		this._receiveTxtDic = new Hashtable();
	}

	public static void Destroy()
	{
		GameCommandBase._allTxtList.Clear();
	}

	public static void ClearWait()
	{
		GameGlobalData.instance.callLuaFun ("WaitingPanelManager", "CloseAll" );
		_waitKeyMap.Clear();
	}

	private static void AddWaitPanel(string waitKey, bool isShowLoading, Instruction instruction)
	{
		GameGlobalData.instance.callLuaFun("WaitingPanelManager", "Open", true, waitKey, string.Empty, isShowLoading, instruction);
		GameCommandBase._waitKeyMap[waitKey] = true;
	}

	private static void RemoveWaitPanel(string waitKey, bool isShowLoading, Instruction instruction)
	{
		GameGlobalData.instance.callLuaFun("WaitingPanelManager", "Close", waitKey, isShowLoading, instruction);
		// The guard covers a receive whose key was never added or was already cleared by
		// ClearWait.
		if (GameCommandBase._waitKeyMap.ContainsKey (waitKey)) 
		{
			GameCommandBase._waitKeyMap.Remove(waitKey);
		}
	}

	protected override void RegisterHandler(int cmd, AppFrame.SendHandler receiveHandler, string logTxt = null, AppFrame.SendHandler sendHandler = null)
	{
		// Hashtable.Add throws on a duplicate cmd, so each command registers once per instance,
		// and a null sendHandler is stored and later skipped.
		this._sendDic.Add(cmd, sendHandler);
		this._receiveDic.Add(cmd, receiveHandler);
		if (logTxt != null && logTxt != string.Empty)
		{
			if (GameCommandBase._allTxtList.IndexOf(logTxt) >= 0)
			{
				throw new Exception("重复的接口日志！！！： =>" + logTxt);
			}
			GameCommandBase._allTxtList.Add(logTxt);
			// For example, module 5, cmd 3 and text "login" give "【发送】【5_3】login".
			this._sendTxtDic.Add(cmd, "【发送】【" + this._moduleId + "_" + cmd + "】" + logTxt);
			this._receiveTxtDic.Add(cmd, "【接收】【" + this._moduleId + "_" + cmd + "】" + logTxt);
		}
		AppFrame.instance.RegisterSender(this._moduleId, cmd, new AppFrame.SendHandler(this._defaultSendHandler));
		AppFrame.instance.RegisterReceiver(this._moduleId, cmd, new AppFrame.SendHandler(this._defaultReceiveHandler));
	}

	protected override void DefaultSendHandler(Instruction instruction)
	{
		// Commands registered without log text have no entry, so the lookup returns null and
		// nothing is logged.
		if (this._sendTxtDic[instruction.cmd] as string != string.Empty && this._sendTxtDic[instruction.cmd] != null)
		{
			LogManager.instance.LogNormal(string.Concat(new object[]
			{
				this._sendTxtDic[instruction.cmd],
				"            ",
				DateTime.Now
			}));
		}
		// Opened before the specific handler runs, and the matching receive closes it under the
		// same key.
		GameCommandBase.AddWaitPanel("CommandWait_" + instruction.moduleId + "_" + instruction.cmd, instruction.socketClientVO.isShowLoading, instruction);
		AppFrame.SendHandler sendHandler = this._sendDic[instruction.cmd] as AppFrame.SendHandler;
		if (sendHandler != null)
		{
			sendHandler(instruction);
		}
	}

	protected override void DefaultReceiveHandler(Instruction instruction)
	{
		GameCommandBase.RemoveWaitPanel("CommandWait_" + instruction.moduleId + "_" + instruction.cmd, instruction.socketClientVO.isShowLoading, instruction);
		if (GameCommandBase.LOG_ERROR_CMD)
		{
			object serverData = instruction.serverData;
			if (serverData != null)
			{
				int resultCode = 0;
				string resultText = string.Empty;
				if (serverData is LuaTable)
				{
					// A null result becomes an empty string here and leaves resultCode at 0.
					resultText = ((LuaTable)serverData)["result"] + string.Empty;
					if (!string.IsNullOrEmpty(resultText))
					{
						resultCode = int.Parse(resultText);
					}
				}
				else if (serverData is Hashtable)
				{
					if (((Hashtable)serverData).ContainsKey("result"))
					{
						resultText = ((Hashtable)serverData)["result"] + string.Empty;
						resultCode = int.Parse(resultText);
					}
				}
				else
				{
					// Other objects are read by reflection, with a property taking priority over a
					// public field named result, and the unboxing cast needs that member to hold
					// an int.
					Type type = serverData.GetType();
					System.Reflection.PropertyInfo property = type.GetProperty("result");
					System.Reflection.FieldInfo field = type.GetField("result");
					if (property != null)
					{
						resultCode = (int)property.GetValue(serverData, null);
					}
					else if (field != null)
					{
						resultCode = (int)field.GetValue(serverData);
					}
				}
				// Only negative codes are logged, while zero and positive values pass silently.
				if (resultCode < 0)
				{
					LogManager.instance.LogNormal(string.Concat(new object[]
					{
						"moduld：",
						instruction.moduleId,
						" cmd：",
						instruction.cmd,
						" 返回错误代码： code=",
						resultCode
					}));
				}
			}
		}
		if (this._receiveTxtDic[instruction.cmd] as string != string.Empty && this._receiveTxtDic[instruction.cmd] != null)
		{
			string backTag = string.Empty;
			if (instruction.backType)
			{
				backTag = "【后台消息】";
			}
			LogManager.instance.LogNormal(string.Concat(new object[]
			{
				backTag,
				" ",
				this._receiveTxtDic[instruction.cmd],
				"            ",
				DateTime.Now
			}));
		}
		// Set before the handler runs, so subclass handlers can check whether this reply was
		// flagged backType.
		this.isBackType = instruction.backType;
		AppFrame.SendHandler sendHandler = this._receiveDic[instruction.cmd] as AppFrame.SendHandler;
		if (sendHandler != null)
		{
			sendHandler(instruction);
		}
	}

	/// <summary>
	/// Text appears only for negative results when flyTxt is set, but only 0 returns true, so -3
	/// shows text and returns false while 5 is silent and returns false.
	/// </summary>
	public virtual bool FlyErrorCode(int result, bool flyTxt = true, int customMouduleId = 0)
	{
		if (result < 0 && flyTxt)
		{
			string errorCodeTxt = ErrorCodeManager.instance.GetErrorCodeTxt(customMouduleId, this._moduleId, result);
			GameGlobalData.instance.callLuaFun("FlyWordManager", "Show", errorCodeTxt);
		}
		return result == 0;
	}
}
