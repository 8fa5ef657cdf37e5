/*
 * Captures a blurred, downscaled copy of the camera image when a window opens or is shown, and
 * caches one RenderTexture per window name on a stack. Event handlers record a pending request;
 * the next OnRenderImage blurs the frame, stores the result and copies it into OutputRT. If a copy
 * is already cached, the stack is popped down to it and it is copied into OutputRT with no new
 * capture. WINDOW_CLOSE removes and releases that window's entry, and ShowCount tracks the stack
 * size.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureInfoData
{
    public string textureName = string.Empty;
    public RenderTexture texture;
}

/// <summary>
/// The list is used as a stack whose top is the last element; name lookups scan it linearly.
/// </summary>
public class ScreenshotsStack
{

    List<TextureInfoData> list;

    public ScreenshotsStack()
    {
        list = new List<TextureInfoData>();
    }

    public TextureInfoData GetTop()
    {
        if (list.Count > 0)
        {
            return list[list.Count - 1];
        }
        return null;
    }

    public TextureInfoData PopTop()
    {
        if (list.Count > 0)
        {
            TextureInfoData topInfo = GetTop();
            list.RemoveAt(list.Count - 1);

            return topInfo;
        }

        return null;
    }

    /// <summary>
    /// Removes the first matching entry wherever it sits, not only at the top, and releases its
    /// texture.
    /// </summary>
    public void RemoveWithKey(string textureName)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                TextureInfoData info = list[i];
                if (info != null)
                {
                    if (info.textureName == textureName)
                    {
                        list.RemoveAt(i);
                        if (info.texture != null)
                        {
                            info.texture.Release();
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// With stack [A,B,C] and key A, C and B are popped and released, and A is returned while
    /// staying on the stack. An absent key returns null and leaves the stack unchanged.
    /// </summary>
    public TextureInfoData PopToKey(string textureName)
    {
        bool hasTexture = CheckHasTexture(textureName);
        if (hasTexture == false) return null;

        while (true)
        {
            TextureInfoData info = GetTop();
            if (info != null && info.textureName == textureName)
            {
                return info;
            }

            info = PopTop();
            if (info == null)
            {
                return null;
            }

            if (info.texture != null)
            {
                info.texture.Release();
            }
        }
    }

    /// <summary>
    /// No duplicate check; ProcScreenShot only captures when no entry with that name exists.
    /// </summary>
    public void Add(TextureInfoData info)
    {
        list.Add(info);
    }

    public bool CheckHasTexture(string textureName)
    {
        for (int i = 0; i < list.Count; i++)
        {
            TextureInfoData info = list[i];
            if (info != null)
            {
                if (info.textureName == textureName)
                    return true;
            }
        }
        return false;
    }

    public int Count
    {
        get
        {
            return list.Count;
        }
    }
}

public class ScreenshotsToRT : MonoBehaviour 
{
	public Material BlurMaterial;
	public RenderTexture OutputRT;
    public int TextureWidth = 128;
    public int TextureHeight = 256;
    public int BlurSize = 1;
	public int BlurCount = 1;
    public int ShowCount = 0;
    private ScreenshotsStack TextureStack;

    GameFrameWork.EventManager.EventHandler _windowLiefReadyOpenHandler;
    GameFrameWork.EventManager.EventHandler _windowLiefReadyCloseHandler;
    GameFrameWork.EventManager.EventHandler _windowOpenHandler;
    GameFrameWork.EventManager.EventHandler _windowCloseHandler;
    GameFrameWork.EventManager.EventHandler _windowHideHandler;
    GameFrameWork.EventManager.EventHandler _windowShowHandler;

    private bool shot = false;
    private string shotWinName = string.Empty;
	// Use this for initialization

	void Awake () 
	{
        _windowLiefReadyOpenHandler = new GameFrameWork.EventManager.EventHandler(winReadyOpenHandler);
        // Each handler is registered under its event name. Handlers read the window name from
        // parms[0] and a bool from parms[1].
        GameFrameWork.EventManager.instance.AddHandler("WINDOW_LIFE_READY_OPEN", _windowLiefReadyOpenHandler);

        _windowCloseHandler = new GameFrameWork.EventManager.EventHandler(winCloseHandler);
        GameFrameWork.EventManager.instance.AddHandler("WINDOW_CLOSE", _windowCloseHandler);

        _windowShowHandler = new GameFrameWork.EventManager.EventHandler(winShowHandler);
        GameFrameWork.EventManager.instance.AddHandler("WINDOW_SHOW", _windowShowHandler);
        TextureStack = new ScreenshotsStack();
	}

    private void winCloseHandler(object pSelf, string type, params object[] parms)
    {
        if (TextureStack != null)
        {
            TextureStack.RemoveWithKey((string)parms[0]);
            ShowCount = TextureStack.Count;
        }
    }

    private void winShowHandler(object pSelf, string type, params object[] parms)
    {
        // A false second parameter means no capture for this event.
        if (((bool)parms[1]) == false)
        {
            return;
        }
        ProcScreenShot((string)parms[0]);
    }

    private void winReadyOpenHandler(object pSelf, string type, params object[] parms)
    {
        if (((bool)parms[1]) == false)
        {
            return;
        }
        ProcScreenShot((string)parms[0]);
    }

    /// <summary>
    /// The capture is deferred because the frame image is only available in OnRenderImage. Two
    /// requests before the next render leave only the last name pending.
    /// </summary>
    private void ProcScreenShot(string textureName)
    {
        TextureInfoData cache = GetShotCache(textureName);
        if (cache != null)
        {
            Graphics.Blit(cache.texture, OutputRT);
        }
        else
        {
            shot = true;
            shotWinName = textureName;
        }
    }

    private TextureInfoData GetShotCache(string prefabPath)
    {
        bool hasTexture = TextureStack.CheckHasTexture(prefabPath);
        if (hasTexture == false) return null;

        TextureInfoData info = TextureStack.PopToKey(prefabPath);
        ShowCount = TextureStack.Count;

        return info;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // With nothing pending, the frame passes through unchanged.
        if (shot == false)
        {
            Graphics.Blit(src, dest);
            return;
        }

        // Downscales to TextureWidth x TextureHeight, 128x256 by default, with bilinear filtering.
        RenderTexture rt = RenderTexture.GetTemporary(TextureWidth, TextureHeight, 0);
        rt.filterMode = FilterMode.Bilinear;
        Graphics.Blit(src, rt);
        
        for (int i = 0; i < BlurCount; i++)
        {
            // Blur size grows linearly: BlurSize 1 with BlurCount 3 gives 1, 2 and 3. A second
            // pass runs when the shader has one, and each replaced temporary is released.
            BlurMaterial.SetFloat("_BlurSize", BlurSize + i * BlurSize);
            RenderTexture temp1 = RenderTexture.GetTemporary(TextureWidth, TextureHeight, 0);
            Graphics.Blit(rt, temp1, BlurMaterial, 0);
            RenderTexture.ReleaseTemporary(rt);
            rt = temp1;

            if (BlurMaterial.passCount > 1)
            {
                temp1 = RenderTexture.GetTemporary(TextureWidth, TextureHeight, 0);
                Graphics.Blit(rt, temp1, BlurMaterial, 1);
                RenderTexture.ReleaseTemporary(rt);
                rt = temp1;
            }
        }


        // save
        TextureInfoData info = new TextureInfoData();
        info.textureName = shotWinName;
        // A persistent texture rather than a temporary, since it outlives the frame; RemoveWithKey
        // or PopToKey releases it later.
        info.texture = new RenderTexture(TextureWidth, TextureHeight, 0);
        Graphics.Blit(rt, info.texture);
        Graphics.Blit(rt, OutputRT);

        RenderTexture.ReleaseTemporary(rt);
        TextureStack.Add(info);
        ShowCount = TextureStack.Count;

        // The source is still copied to dest so the screen itself is not blurred.
        Graphics.Blit(src, dest);
        shot = false;
        shotWinName = string.Empty;
    }
}
