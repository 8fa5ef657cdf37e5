/*
 * Builds a four-vertex quad mesh on its own GameObject that shows one named frame from a packed
 * texture atlas, and can step through several frame names as a flipbook. ReInit gets the atlas
 * material and its JSON frame data from TexturePackPrefab. It takes the parsed TexturePackConfig
 * from the shared configTable, keyed by material name, or parses and caches it there, then writes
 * vertices, triangles and UVs through UpdateMesh. With more than one frame name the sprite
 * registers with WorldMapUpdateManager, so UpdateHandler advances frames on a timer. Clear and
 * OnDestroy unregister it.
 */
using UnityEngine;
using GameFrameWork;


public class QuadSprite : WorldMapBaseQuad
{
    /// <summary>
    /// Atlas pixels per world unit; UpdateMesh divides every vertex by it, so a 256-pixel-wide
    /// frame at 128 becomes 2 units wide.
    /// </summary>
    public int PixelsPreUnit = 128;
    public GameObject TexturePackPrefab;
    /// <summary>
    /// Pivot in untrimmed source-image pixels: vertex x is shifted left by its x, and vertex y is
    /// measured down from its y.
    /// </summary>
    public Vector2 SourceOrigin = Vector2.zero;
    [HideInInspector]
    public bool IsCenterSourceOrigin;
    [HideInInspector]
    public int FPS = 10;
    [HideInInspector]
    public bool IsLoop = true;
    /// <summary>
    /// One name gives a static sprite; two or more turn on frame animation in ReInit.
    /// </summary>
    public string[] SpriteNames;

    protected string spriteConfig = string.Empty;
    private TexturePackConfig TextureConfig;
    [HideInInspector]
    public Material mat;

    private bool isAnimation;
    private float frameTime = 0.1f;
    private float waitTime;

    [HideInInspector]
    public int frameIndex;
    [HideInInspector]
    public string currFrameName;

    //翻转坐标系用的
    [HideInInspector]
    public bool IsScale;

    /// <summary>
    /// Reused on every UpdateMesh call, so changing frames allocates no new arrays.
    /// </summary>
    private Vector2[] uvList = new Vector2[4];
    /// <summary>
    /// Two triangles over vertices 0 to 3, sharing the 1–2 edge; they are given to the mesh only
    /// when UpdateMesh runs with isInit.
    /// </summary>
    private int[] triList = { 1, 2, 3, 2, 1, 0 };
    private Vector3[] vList = new Vector3[4];
    private MeshFilter mf;
    protected MeshRenderer mr;

    public QuadSprite()
    {
    }
    /// <summary>
    /// Returns without changing anything unless TexturePackPrefab is set and at least one sprite
    /// name exists. The order matters: mesh components and the material must exist before
    /// InitConfig reads mat.name, and UpdateMesh(true) needs TextureConfig.
    /// </summary>
    public void ReInit()
    {
        if (TexturePackPrefab == null)
        {
            return;
        }
        if (SpriteNames.Length <= 0)
        {
            return;
        }
        if (SpriteNames.Length > 1)
        {
            isAnimation = true;
        }
        else
        {
            isAnimation = false;
        }
        currFrameName = SpriteNames[0];
        // FPS 10 gives 0.1 s per frame; FPS 0 gives an infinite frame time, so frames never
        // advance.
        frameTime = 1.0f / FPS;
        waitTime = 0;
        frameIndex = 0;
        // Cleared so that InitConfig looks the atlas up again, which matters when
        // TexturePackPrefab has changed.
        TextureConfig = null;

        if (mf && mf.mesh)
        {
            mf.mesh.Clear();
        }
        CheckMeshComponent();
        InitTexturePackMaterial();
        InitConfig();
        UpdateMesh(true);

        // Only animated sprites stay registered for per-frame updates.
        if (isAnimation)
        {
            WorldMapUpdateManager.AddItem(this);
        }
        else
        {
            WorldMapUpdateManager.RemoveItem(this);
        }
    }

    /// <summary>
    /// After this, ReInit returns early until a new TexturePackPrefab is assigned.
    /// </summary>
    public void Clear()
    {
        if (mf != null)
        {
            if (mf.mesh != null)
            {
                mf.mesh.Clear();
            }
        }
        TexturePackPrefab = null;
        isAnimation = false;
        WorldMapUpdateManager.RemoveItem(this);
    }

    private void Start()
    {
        if (TexturePackPrefab == null)
        {
            isAnimation = false;
            return;
        }
    }

    //在每帧update中更新UV，另一个方法是在粒子系统中插入自定义的顶点数据
    public override void UpdateHandler()
    {
        // Called by the update manager. While the renderer is off-screen, waitTime does not grow,
        // so hidden animations pause instead of catching up.
        if (!isAnimation)
        {
            return;
        }
        if (mr && !mr.isVisible)
        {
            return;
        }
        waitTime += Time.deltaTime;
        if (waitTime >= frameTime)
        {
            // With three names, indices 0, 1 and 2 are shown in turn. When frameIndex reaches 3 it
            // wraps to 0, or, without IsLoop, animation stops with the last frame still on the
            // mesh.
            if (frameIndex == SpriteNames.Length)
            {
                frameIndex = 0;
                if (!IsLoop)
                {
                    isAnimation = false;
                    return;
                }
            }
            currFrameName = SpriteNames[frameIndex++];
            waitTime = 0;
            UpdateMesh();
        }
    }

    public virtual void InitTexturePackMaterial()
    {
        // Throws if the prefab has no TexturePackMaterial component.
        TexturePackMaterial mpack = TexturePackPrefab.GetComponent<TexturePackMaterial>();
        mat = mpack.material;
        spriteConfig = mpack.textureJsonConfig;
        if (mr != null)
        {
            mr.sharedMaterial = mat;
        }
    }
    
    /// <summary>
    /// Parsed configs are shared by every quad through configTable, keyed by material name, so each
    /// atlas's JSON is parsed once. The Hashtable indexer returns null for a missing key, which
    /// triggers the parse.
    /// </summary>
    void InitConfig()
    {
        if (TextureConfig == null)
        {
            TexturePackConfig temp = (TexturePackConfig)configTable[mat.name];
            if (temp == null)
            {
                temp = new TexturePackConfig(spriteConfig);
                configTable.Add(mat.name, temp);
            }
            TextureConfig = temp;
        }
    }

    void CheckMeshComponent() //添加需要的组件
    {
        // Reading MeshFilter.mesh gives this object its own mesh instance, so later edits do not
        // touch a shared asset.
        mf = gameObject.GetComponent<MeshFilter>();
        if (mf == null)
        {
            mf = gameObject.AddComponent<MeshFilter>();
        }
        Mesh mesh = mf.mesh;
        if (mesh == null)
        {
            mesh = new Mesh();
            mf.mesh = mesh;
        }
        mr = gameObject.GetComponent<MeshRenderer>();

        if (mr == null)
        {
            mr = gameObject.AddComponent<MeshRenderer>();
        }
        if (mr != null)
        {
            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            mr.receiveShadows = false;
            mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }
    }

    public void UpdateMesh(bool isInit = false)
    {
        // A frame name not in the atlas leaves the mesh unchanged.
        Frame frame = TextureConfig.GetFrameInfoByName(currFrameName);
        if (frame == null)
        {
            return;
        }

        int TextureWidth = TextureConfig.TextureWidth;
        int TextureHeight = TextureConfig.TextureHeight;
        if (frame.rotated)
        {
            // Rotated frames are stored turned 90 degrees in the atlas, so w and h swap across the
            // atlas rectangle and the UV corners are rotated to match.
            uvList[0].Set((float)(frame.x + frame.h) / TextureWidth, (float)(TextureHeight - frame.y) / TextureHeight);
            uvList[1].Set((float)(frame.x) / TextureWidth, uvList[0].y);
            uvList[2].Set(uvList[0].x, (float)(TextureHeight - frame.y - frame.w) / TextureHeight);
            uvList[3].Set(uvList[1].x, uvList[2].y);
        }
        else
        {
            // Atlas y runs downward and UV v runs upward, hence TextureHeight minus y. A 64x32
            // frame at 0,0 in a 256x256 atlas gives UVs (0,1), (0,0.875), (0.25,1) and
            // (0.25,0.875).
            uvList[0].Set((float)(frame.x) / TextureWidth, (float)(TextureHeight - frame.y) / TextureHeight);
            uvList[1].Set(uvList[0].x, (float)(TextureHeight - frame.y - frame.h) / TextureHeight);
            uvList[2].Set((float)(frame.x + frame.w) / TextureWidth, uvList[0].y);
            uvList[3].Set(uvList[2].x, uvList[1].y);
        }
        if (IsCenterSourceOrigin)
        {
            // Integer division, so a source width of 65 gives an origin x of 32.
            SourceOrigin.x = frame.source_w / 2;
            SourceOrigin.y = frame.source_h / 2;
        }
        var x = frame.source_x;
        var y = SourceOrigin.x;
        // Corner 0 is the top-left, in pixels; the trimmed offset keeps visible pixels where they
        // sat in the untrimmed image. With source offset 4,2, origin 32,32 and a 56x60 frame,
        // corner 0 is (-28,30) and corner 3 is (28,-30).
        vList[0].Set(x - y, SourceOrigin.y - frame.source_y, 0);
        vList[1].Set(vList[0].x, vList[0].y - frame.h, 0);
        vList[2].Set(vList[0].x + frame.w, vList[0].y, 0);
        vList[3].Set(vList[2].x, vList[1].y, 0);

        // Mirrors horizontally: x is negated and the left and right corners swap (0 with 2, 1 with
        // 3) for positions and UVs alike, so triangle winding is unchanged.
        if (IsScale)
        {
            Vector2 vtemp = uvList[0];
            uvList[0] = uvList[2];
            uvList[2] = vtemp;
            vtemp = uvList[1];
            uvList[1] = uvList[3];
            uvList[3] = vtemp;
            vtemp = vList[0];
            vList[0].Set(-vList[2].x, vList[2].y, 0);
            vList[2].Set(-vtemp.x, vtemp.y, 0);
            vtemp = vList[1];
            vList[1].Set(-vList[3].x, vList[3].y, 0);
            vList[3].Set(-vtemp.x, vtemp.y, 0);
        }

        vList[0] = vList[0] / PixelsPreUnit;
        vList[1] = vList[1] / PixelsPreUnit;
        vList[2] = vList[2] / PixelsPreUnit;
        vList[3] = vList[3] / PixelsPreUnit;

        if (mf != null)
        {
            Mesh temp = mf.mesh;
            temp.vertices = vList;
            // Triangles are set only on init; later frames replace only vertices and UVs. Vertices
            // are assigned before triangles, so the indices always refer to existing vertices.
            if (isInit)
            {
                temp.triangles = triList;
            }
            temp.uv = uvList;
        }
    }

    protected virtual void OnDestroy()
    {
        mat = null;
        mf = null;
        mr = null;
        TexturePackPrefab = null;
        // Stops the update manager from calling into this destroyed component.
        WorldMapUpdateManager.RemoveItem(this);
    }
}
