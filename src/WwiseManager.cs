/*
 * Wraps the Ak sound engine. LoadBank loads a bank synchronously, and loadBankAsync loads one in
 * the background and logs the result through LoadBankCallBack. playVoice and SetRTPCValue act on
 * the single GameObject stored by setGameObject, so that object must be set before they are
 * called.
 */
using UnityEngine;
using System;
using GameFrameWork;
//加载语音相关资源
public class WwiseManager
{
	public static readonly WwiseManager instance = new WwiseManager();

	private GameObject _gameObject = null; 
	public GameObject wiseGameObject{get{return _gameObject;}}


	//加载bank回调
	public static void LoadBankCallBack (uint in_bankID, System.IntPtr in_InMemoryBankPtr, AKRESULT in_eLoadResult, uint in_memPoolId, System.Object in_Cookie)
	{
		LogManager.instance.LogNormal("加载Bank回调：" +  in_eLoadResult.ToString()); 
	}
	public void setGameObject(GameObject obj){
		_gameObject = obj;
	}

	public void LoadBank (string name)
	{
		AkBankManager.LoadBank (name, false, false);	
	}

	//	 异步加载对应bank
	public void loadBankAsync (string name)
	{
		AkCallbackManager.BankCallback  cb = new AkCallbackManager.BankCallback(LoadBankCallBack);
		AkBankManager.LoadBankAsync (name, cb);
	}
	//	 播放
	public void playVoice (string voiceEvent)
	{
		// Uses whichever object was stored last; before setGameObject is called, it passes null.
		AkSoundEngine.PostEvent (voiceEvent, _gameObject);	
	}
	//设置值
	public void SetRTPCValue (string voiceEvent,float value)
	{
		AkSoundEngine.SetRTPCValue (voiceEvent,value,_gameObject,1000);	
	}

}
