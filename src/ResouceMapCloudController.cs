/*
 * Scrolls the attached renderer's main texture sideways at 0.2 UV units per second, starting from
 * an offset of 0.2. The offset value keeps falling and is never wrapped back.
 */
using UnityEngine;

public class ResouceMapCloudController : MonoBehaviour
{
    MeshRenderer render;
    public ResouceMapCloudController()
    {
    }

    void Start()
    {
        render = this.gameObject.GetComponent<MeshRenderer>();
        render.material.mainTextureOffset = new Vector2(0.2f, 0);
    }

    void Update()
    {
        float tempX = render.material.mainTextureOffset.x;
        render.material.mainTextureOffset = new Vector2(tempX - Time.deltaTime * 0.2f, 0);
    }
}
