/*
 * Animation events call OnAnimEvent, which rebroadcasts the event string prefixed with
 * "SiegeEventType_", with trigerObj as the sender.
 */
using UnityEngine;

public class SiegeAnimatorEventTriger : MonoBehaviour
{
    public GameObject trigerObj;

    public SiegeAnimatorEventTriger()
    {
    }

    public void OnAnimEvent(string eventMsg)
    {
        GameFrameWork.EventManager.instance.SendEvent("SiegeEventType_" + eventMsg, trigerObj, null);
    }
}
