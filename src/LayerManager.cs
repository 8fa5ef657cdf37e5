/*
 * Holds the scene's named layer root objects and maps each one to a base depth value.
 */
using UnityEngine;

public class LayerManager
{
    public static readonly LayerManager instance = new LayerManager();

    public GameObject LAYER_POOL;
    public GameObject HUD;
    public GameObject SCENE;
    public GameObject MENU;
    public GameObject UI;
    public GameObject TOP_UI;
    public GameObject EFFECT;
    public GameObject GUIDE;
    public GameObject LOADING;
    public GameObject TIPS;

    public GameObject SCREENSHOOT_BG;
    public GameObject SCREENSHOOT_TEXTURE;

    /// <summary>
    /// Must run before GetDepth, which otherwise sees every field null. Objects are found by exact
    /// name, and any that are not found stay null. The screenshot background is hidden after its
    /// Texture child is cached.
    /// </summary>
    public void init()
    {
        LAYER_POOL = GameObject.Find("Layer_Pool");
        HUD = GameObject.Find("Layer_HUD");
        SCENE = GameObject.Find("Layer_SCENE");
        MENU = GameObject.Find("Layer_MENU");
        UI = GameObject.Find("Layer_UI");
        TOP_UI = GameObject.Find("Layer_TOP_UI");
        EFFECT = GameObject.Find("Layer_EFFECT");
        GUIDE = GameObject.Find("Layer_GUIDE");
        LOADING = GameObject.Find("Layer_LOADING");
        TIPS = GameObject.Find("Layer_TIPS");

        SCREENSHOOT_BG = GameObject.Find("ScreenShotBG");
        if (SCREENSHOOT_BG)
        {
            SCREENSHOOT_TEXTURE = SCREENSHOOT_BG.transform.Find("Texture").gameObject;
            SCREENSHOOT_BG.SetActive(false);
        }
    }
    /// <summary>
    /// Compares against the fields that init filled; an object that is none of the layers returns
    /// 0, as does LAYER_POOL. Example: the object found as Layer_UI returns 500000. A null argument
    /// matches the first field in this order that is also null.
    /// </summary>
    public int GetDepth(GameObject layerType)
    {
        int RePont = 0;

        if (layerType == HUD)
        {
            RePont = 100000;
        }
        else if (layerType == SCENE)
        {
            RePont = 200000;
        }
        else if (layerType == MENU)
        {
            RePont = 400000;
        }
        else if (layerType == UI)
        {
            RePont = 500000;
        }
        else if (layerType == TOP_UI)
        {
            RePont = 600000;
        }
        else if (layerType == EFFECT)
        {
            RePont = 700000;
        }
        else if (layerType == GUIDE)
        {
            RePont = 800000;
        }
        else if (layerType == LOADING)
        {
            RePont = 900000;
        }
        else if (layerType == TIPS)
        {
            RePont = 1000000;
        }
        else if (layerType == LAYER_POOL)
        {
            RePont = 0;
        }
        return RePont;
    }
}
