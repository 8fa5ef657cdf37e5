/*
 * Singleton holding the scene's main 3D camera and the NGUI root, camera and UICamera. init must
 * run after those objects exist, because the UI lookups use the fixed paths "UI Root" and "UI
 * Root/Camera". WorldToUI projects a world point through the main camera onto the screen and back
 * out through the UI camera, which HUDTriger relies on. NGUIW and NGUIH turn the screen size into
 * UI units using the root's active height.
 */
using UnityEngine;

public class CameraManager
{
    public static readonly CameraManager instance = new CameraManager();

    public Camera main_camera { get; private set; }
    public Camera ui_camera { get; set; }
    public UICamera ui_uicamera { get; set; }
    public UIRoot ui_root { get; set; }

    //cache
    public float ratioWH = 0.5633803f;

    public void init()
    {
        InitMainCamera();
        InitUICamera();
    }
    public void InitMainCamera()
    {
        // FindWithTag yields null when nothing is tagged MainCamera, leaving main_camera null;
        // WorldToUI and CameraDistance both need a main camera.
        GameObject cameraGO = GameObject.FindWithTag("MainCamera");
        if(cameraGO!=null)
            main_camera = cameraGO.GetComponent<Camera>();
        else
            main_camera = null;
    }

    void InitUICamera()
    {
        // Both objects must already be in the scene, since the results are dereferenced directly.
        ui_root= GameObject.Find("UI Root").GetComponent<UIRoot>();
        GameObject cameraGO = GameObject.Find("UI Root/Camera");
        ui_camera = cameraGO.GetComponent<Camera>();
        ui_uicamera =cameraGO.GetComponent<UICamera>();
    }

    /// <summary>
    /// 3D场景中的物体转换成UI坐标系坐标
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public Vector3 WorldToUI(Vector3 point)
    {
        // The screen position keeps its depth as z for the UI camera's unprojection; z is then
        // zeroed so the result lies on the UI plane.
        Vector3 screenPos = main_camera.WorldToScreenPoint(point);
        Vector3 tempPos = ui_camera.ScreenToWorldPoint(screenPos);
        tempPos.z = 0;
        return tempPos;
    }

    

    /// <summary>
    /// 获取点到摄像机的距离
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public float CameraDistance(Vector3 p)
    {
        return Vector3.Distance(p, main_camera.transform.position);
    }

    /// <summary>
    /// 返回当前UI大小
    /// </summary>   
    public int NGUIW
    {
        // Falls back to 1136 when there is no root. With activeHeight 640 on a 1920x1080 screen,
        // scale = 640/1080 = 0.5926 and 1920 * 0.5926 = 1137.8, which CeilToInt rounds up to 1138.
        get {
            int sizei = 1136;
            if(null != ui_root)
            {
                float size = (float)ui_root.activeHeight / (float)Screen.height;
                sizei = Mathf.CeilToInt(Screen.width * size);
            }
            return sizei; 
        }
    }

    /// <summary>
    /// 返回当前UI大小
    /// </summary>   
    public int NGUIH
    {
        // Falls back to 640 when there is no root. Screen.height times (activeHeight /
        // Screen.height) equals activeHeight up to float rounding, which CeilToInt rounds upward.
        get {
            int sizei = 640;
            if(null != ui_root)
            {
                float size = (float)ui_root.activeHeight / (float)Screen.height;
                sizei = Mathf.CeilToInt(Screen.height * size);
            }
            return sizei;
        }
    }
    /// <summary>
    /// Only main_camera and ui_root are cleared, so the UI camera references survive and NGUIW and
    /// NGUIH revert to their defaults.
    /// </summary>
    public void Destroy()
    {
        if (main_camera != null)
        {
            main_camera = null;
        }
        if (null != ui_root)
        {
            ui_root = null;
        }
    }
}
