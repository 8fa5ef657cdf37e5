/*
 * Returns the top and bottom anchor transforms' world positions mapped into UI coordinates through
 * CameraManager.WorldToUI.
 */
using UnityEngine;

public class HUDTriger : MonoBehaviour {

	public Transform HUD_TOP;
	public Transform HUD_BOTTOM;
    public HUDTriger()
	{
	}
	public Vector3 PosTop()
	{
		Vector3 tempPos = HUD_TOP.position;
		return CameraManager.instance.WorldToUI(tempPos);
	}

	public Vector3 PosBottom()
	{
		Vector3 tempPos = HUD_BOTTOM.position;
		return CameraManager.instance.WorldToUI(tempPos);
	}
}
