/*
 * Keeps a renderer's lightmap index and scale-offset so they can be reapplied: SaveSettings copies
 * them from the renderer, LoadSettings writes them back, and Awake reapplies them and then removes
 * the component in play mode.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(Renderer))]
public class MeshLightmapSetting : MonoBehaviour
{
    public int lightmapIndex;
    public Vector4 lightmapScaleOffset;

    public void SaveSettings()
    {
        var renderer = GetComponent<Renderer>();
        lightmapIndex = renderer.lightmapIndex;
        lightmapScaleOffset = renderer.lightmapScaleOffset;
    }

    public void LoadSettings()
    {
        var renderer = GetComponent<Renderer>();
        renderer.lightmapIndex = lightmapIndex;
        renderer.lightmapScaleOffset = lightmapScaleOffset;
    }

    void Awake()
    {
        LoadSettings();

        if (Application.isPlaying)
            Destroy(this);
    }
}
