/*
 * After the camera renders, its image is handed to the assigned material as _MainTex, and the
 * source is copied unchanged to the destination.
 */
using UnityEngine;

public class ResourceMapFogCameraController : MonoBehaviour
{
    public Material material;

    public ResourceMapFogCameraController()
    {
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (material != null)
        {
            material.SetTexture("_MainTex", src);
        }

        Graphics.Blit(src, dest);
    }
}
