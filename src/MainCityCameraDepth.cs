/*
 * At start, turns on depth texture rendering for this camera when Lua device info reports GPU
 * skinning and the device is not in the case where memoryLevel ≤ 2 with loginType 0.
 */
using UnityEngine;

public class MainCityCameraDepth : MonoBehaviour {

	// Use this for initialization
	void Start () {

        bool isGpuSkin = (bool)GameGlobalData.instance.getLuaData("UserDeviceInfo.isGpuSkin");
        // The Lua value must arrive as a boxed double for this cast to succeed.
        double memoryLevel = (double)GameGlobalData.instance.getLuaData("UserDeviceInfo.memoryLevel");
		int loginType = PlatformManager.instance.loginType;
        bool isPP = (memoryLevel <= 2 && loginType == 0);

        if (isGpuSkin && !isPP)
        {
            Camera cam = GetComponent<Camera>();
            if (cam != null)
            {
                // OR keeps any depth texture modes already set.
                cam.depthTextureMode |= DepthTextureMode.Depth;
            }
        }
	}
	
}
