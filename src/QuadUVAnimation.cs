/*
 * Plays a flipbook by rewriting the UVs of an existing quad mesh so they pick successive tiles
 * from a grid in the material's main texture. Init turns the pixel start offset and tile size into
 * UV fractions using the texture's size. A coroutine then advances one tile every 1/Fps seconds
 * while the object is visible, and stops on the last tile when IsLoop is false. Enabling the
 * object or its becoming visible restarts the coroutine if it is not already running.
 */
using UnityEngine;
using System.Collections;

public class QuadUVAnimation : MonoBehaviour
{
    //控制UV 偏移
    public int StartX = 0;
    public int StartY = 0;
    //控制UV 大小
    public int TileWidth = 128;
    public int TileHeight = 128;
    /// <summary>
    /// Frame n shows grid cell OffsetIndex + n, counted row by row with Cols cells per row.
    /// </summary>
    public int OffsetIndex = 0;

    public int Fps = 30;
    public int Rows = 1;
    public int Cols = 1;
    public int TileCount = 1;
    public bool IsLoop = true;

    private bool isInizialised;
    private float deltaFps;
    private int frameIndex = 0;
    private bool isVisible;
    private bool isCorutineStarted;

    private int TextureWidth;
    private int TextureHeight;
    private float UVTileWidth;
    private float UVTileHeight;
    private float UVStartX;
    private float UVStartY;

    private Mesh quadMesh;

    void Awake()
    {
        Init();
        isInizialised = true;
    }

    /// <summary>
    /// Needs a MeshRenderer whose shared material has a _MainTex texture, plus a MeshFilter. Fps 0
    /// gives an infinite wait between frames.
    /// </summary>
    void Init()
    {
        deltaFps = 1.0f / Fps;
        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
        Material mat = mr.sharedMaterial;
        Texture maintex = mat.GetTexture("_MainTex");

        TextureWidth = maintex.width;
        TextureHeight = maintex.height;

        UVTileWidth = (float)TileWidth / TextureWidth;
        UVTileHeight = (float)TileHeight / TextureHeight;
        UVStartX = (float)StartX / TextureWidth;
        // V is measured from the top, because StartY counts pixel rows downward while UV v counts
        // upward.
        UVStartY = 1 - (float)StartY / TextureHeight;

        quadMesh = gameObject.GetComponent<MeshFilter>().mesh;
    }

    void OnEnable()
    {
        // Awake has already run Init, so this only applies on later enables, picking up changed
        // fields or textures.
        if (isInizialised)
        {
            Init();
        }
        isVisible = true;
        if (!isCorutineStarted)
        {
            StartCoroutine(UpdateCorutine());
        }
    }

    void OnDisable()
    {
        isCorutineStarted = false;
        isVisible = false;
        StopAllCoroutines();
    }

    void OnBecameVisible()
    {
        isVisible = true;
        if (!isCorutineStarted)
        {
            StartCoroutine(UpdateCorutine());
        }
    }

    void OnBecameInvisible()
    {
        isVisible = false;
    }


    IEnumerator UpdateCorutine()
    {
        isCorutineStarted = true;
        // frameIndex is never reset here, so a finished non-looping sequence stays on its last
        // tile when the coroutine starts again.
        while (isVisible && (IsLoop || frameIndex != TileCount))
        {
            UpdateFrame();
            if (!IsLoop && frameIndex == TileCount)
            {
                break;
            }
            yield return new WaitForSeconds(deltaFps);
        }
        isCorutineStarted = false;
    }

    void UpdateFrame()
    {
        if (frameIndex >= TileCount)
        {
            frameIndex = 0;
        }
        // With Cols 4, OffsetIndex 0 and frameIndex 5, the cell is row 1, column 1. With 128-pixel
        // tiles on a 512 texture, U is UVStartX + 0.25 and V is UVStartY - 0.5, the cell's bottom
        // edge.
        int y = (int)Mathf.Floor((float)(OffsetIndex + frameIndex) / Cols);
        int x = (OffsetIndex + frameIndex) % Cols;
        float currU = UVStartX + UVTileWidth * x;
        float currV = UVStartY - UVTileHeight - UVTileHeight * y;

        if (quadMesh != null)
        {
            // Writes the corners in this order: bottom-left, top-right, bottom-right, top-left.
            // The mesh needs at least four UVs in that layout.
            Vector2[] uvs = quadMesh.uv;
            uvs[0].x = currU;
            uvs[0].y = currV;
            uvs[1].x = currU + UVTileWidth;
            uvs[1].y = currV + UVTileHeight;
            uvs[2].x = currU + UVTileWidth;
            uvs[2].y = currV;
            uvs[3].x = currU;
            uvs[3].y = currV + UVTileHeight;
            quadMesh.uv = uvs;
        }

        frameIndex++;
    }

    /// <summary>
    /// Call this after changing fields at runtime to recompute the UV steps.
    /// </summary>
    public void UpdateProperty()
    {
        Init();
    }
}
