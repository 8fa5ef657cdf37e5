/*
 * Image-effect hook: each rendered frame is given to the material as _MainTex, then copied to the
 * destination unchanged by a plain blit.
 */
using UnityEngine;

public class FogCameraController : MonoBehaviour {

    public Material material;

    void Awake()
    {
    }

    void Start()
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
