// Stand-in for the Wwise Unity integration (AkSoundEngine, AkBankManager, AkCallbackManager, AkInitializer, AKRESULT):
// no sound is played; calls succeed and an async bank load reports success on a later frame.
using System;
using UnityEngine;

public enum AKRESULT
{
	AK_Success = 1,
	AK_Fail = 2
}

public static class AkSoundEngine
{
	static uint _lastPlayingId;

	public static uint PostEvent(string eventName, GameObject gameObject)
	{
		return ++_lastPlayingId;
	}

	public static AKRESULT SetRTPCValue(string rtpcName, float value, GameObject gameObject, int interpolationMs)
	{
		return AKRESULT.AK_Success;
	}
}

public static class AkCallbackManager
{
	public delegate void BankCallback(uint in_bankID, IntPtr in_InMemoryBankPtr, AKRESULT in_eLoadResult, uint in_memPoolId, object in_Cookie);
}

public static class AkBankManager
{
	public static void LoadBank(string name, bool decodeBank, bool saveDecodedBank)
	{
	}

	public static void LoadBankAsync(string name, AkCallbackManager.BankCallback callback)
	{
		if (callback != null)
		{
			EngineLoop.Post(() => callback(0, IntPtr.Zero, AKRESULT.AK_Success, 0, null));
		}
	}
}

public class AkInitializer : MonoBehaviour
{
}
