/*
 * Counts enabled instances so the shared screenshot background stays shown while any of them is
 * active. Enabling shows the background and its texture and sets the windows manager's closeCamera
 * flag. When the count drops to zero, disabling clears that flag, broadcasts
 * FULL_SCREEN_WIN_CHANGE with false, and hides both objects. SetTextureDepth sets the draw depth
 * of the background's panel.
 */
using UnityEngine;

public class ShowScreenshotBG : MonoBehaviour
{

    /// <summary>
    /// Shared by all instances; it counts the ones currently enabled.
    /// </summary>
    static int stackValue = 0;

    public ShowScreenshotBG()
    {
    }

    public void SetTextureDepth(int depth)
    {
        GameObject background = LayerManager.instance.SCREENSHOOT_BG;

        if (background != null)
        {
            UIPanel panel = background.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.depth = depth;
            }
        }
    }

    void OnEnable()
    {
        stackValue++;

        GameObject screenShot = LayerManager.instance.SCREENSHOOT_BG;
        if (screenShot != null)
        {
            screenShot.SetActive(true);

            if (LayerManager.instance.SCREENSHOOT_TEXTURE != null && !LayerManager.instance.SCREENSHOOT_TEXTURE.activeSelf)
            {
                LayerManager.instance.SCREENSHOOT_TEXTURE.SetActive(true);
            }

            WinsManager.instance.closeCamera = true;
        }
    }
    void OnDisable()
    {
        stackValue--;

        // While other instances remain enabled, the background stays up.
        if (stackValue <= 0)
        {
            WinsManager.instance.closeCamera = false;

            GameFrameWork.EventManager.instance.SendEvent("FULL_SCREEN_WIN_CHANGE", null, new object[] { false });

            GameObject screenShot = LayerManager.instance.SCREENSHOOT_BG;
            if (screenShot != null)
            {
                screenShot.SetActive(false);

                if (LayerManager.instance.SCREENSHOOT_TEXTURE != null && LayerManager.instance.SCREENSHOOT_TEXTURE.activeSelf)
                {
                    LayerManager.instance.SCREENSHOOT_TEXTURE.SetActive(false);
                }
            }
        }
    }
}
