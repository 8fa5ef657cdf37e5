/*
 * Once at start, rays from the main camera through the four screen corners are cast onto the
 * ground box, and the points where they land are stored. Each frame, the outline of that footprint
 * is drawn as red debug lines. A corner whose ray misses within 1000 units stays at the world
 * origin.
 */
using UnityEngine;

public class ResourceMapCameraController : MonoBehaviour
{
    public BoxCollider groundPlane;

    /// <summary>
    /// Pixel size of the main camera, read once in Start.
    /// </summary>
    private int width;
    private int height;

    /// <summary>
    /// Ground hits for screen points (0,0), (width,0), (0,height) and (width,height), in that
    /// order.
    /// </summary>
    private Vector3 v1 = Vector3.zero;
    private Vector3 v2 = Vector3.zero;
    private Vector3 v3 = Vector3.zero;
    private Vector3 v4 = Vector3.zero;

    public ResourceMapCameraController()
    {
    }

    void Start()
    {
        width = Camera.main.pixelWidth;
        height = Camera.main.pixelHeight;

        // Unity screen space puts (0,0) at the bottom-left pixel.
        Ray leftTopRay = Camera.main.ScreenPointToRay(new Vector3(0, 0, 0));
        RaycastHit leftTopHit;
        if (groundPlane.Raycast(leftTopRay, out leftTopHit, 1000))
        {
            Vector3 hitPos = leftTopRay.GetPoint(leftTopHit.distance);
            v1 = hitPos;
        }

        Ray rightTopRay = Camera.main.ScreenPointToRay(new Vector3(width, 0, 0));
        // leftTopHit is reused as the out slot for every corner ray.
        if (groundPlane.Raycast(rightTopRay, out leftTopHit, 1000))
        {
            Vector3 hitPos = rightTopRay.GetPoint(leftTopHit.distance);
            v2 = hitPos;
        }

        Ray leftBottomRay = Camera.main.ScreenPointToRay(new Vector3(0, height, 0));
        if (groundPlane.Raycast(leftBottomRay, out leftTopHit, 1000))
        {
            Vector3 hitPos = leftBottomRay.GetPoint(leftTopHit.distance);
            v3 = hitPos;
        }
        Ray rightBotRay = Camera.main.ScreenPointToRay(new Vector3(width, height, 0));
        if (groundPlane.Raycast(rightBotRay, out leftTopHit, 1000))
        {
            Vector3 hitPos = rightBotRay.GetPoint(leftTopHit.distance);
            v4 = hitPos;
        }
    }

    void Update()
    {
        // Draws the closed outline v1-v2-v4-v3. Each line lasts one frame, so it is redrawn every
        // Update and shows only in the Scene view or with Gizmos on.
        Debug.DrawLine(v1, v2, Color.red);
        Debug.DrawLine(v1, v3, Color.red);

        Debug.DrawLine(v4, v2, Color.red);
        Debug.DrawLine(v4, v3, Color.red);
    }
}
