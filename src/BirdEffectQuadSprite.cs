/*
 * Builds one textured quad that shows a single frame from a texture atlas, and can step through
 * several named frames at a fixed rate. ReInit sets it up: it makes sure a MeshFilter and
 * MeshRenderer exist, takes the material and JSON frame data from the TexturePackMaterial on
 * TexturePackPrefab, gets a parsed TexturePackConfig from a static cache keyed by material name,
 * and builds the first frame. With more than one sprite name it registers with
 * WorldMapUpdateManager, which calls UpdateHandler to advance frames. Clear and OnDestroy
 * unregister it. The vertex and UV arrays are reused for every frame.
 */
using System.Collections;
using UnityEngine;

public class BirdEffectQuadSprite : WorldMapBaseQuad
{
    /// <summary>
    /// Divisor that turns atlas pixels into local units, so a 128-pixel-wide frame at the default
    /// 128 becomes 1 unit wide.
    /// </summary>
    public int PixelsPreUnit = 128;
    public Vector2 SourceOrigin = Vector2.zero;
    public int FPS = 10;
    public bool IsLoop = true;
    /// <summary>
    /// When true, UpdateMesh overwrites SourceOrigin on every frame with half of the frame's source
    /// size.
    /// </summary>
    public bool IsCenterSourceOrigin = false;
    public string[] SpriteNames;
    public Color color = new Color(1, 1, 1, 1);
    /// <summary>
    /// When true, UpdateMesh mirrors the quad around x = 0 and swaps the UVs so the image flips
    /// horizontally.
    /// </summary>
    public bool IsResve = false;

    public GameObject TexturePackPrefab = null;
    private TexturePackConfig TextureConfig;
    protected string spriteConfig = string.Empty;

    private float frameTime = 0.1f;

    public Material mat = null;

    private Vector3[] vList = new Vector3[4];
    private Vector2[] uvList = new Vector2[4];
    /// <summary>
    /// Two triangles over the corner order set in UpdateMesh: 0 top-left, 1 bottom-left, 2
    /// top-right, 3 bottom-right.
    /// </summary>
    private int[] triList = new int[6] { 1, 2, 3, 2, 1, 0 };
    private Color[] cList = new Color[4];

    private bool isAnimation = false;
    private MeshFilter mf;
    protected MeshRenderer mr;

    private float waitTime = 0;
    private int frameIndex = 0;
    private string currFrameName;

    /// <summary>
    /// Returns without changing anything when there is no prefab or SpriteNames is empty. It must
    /// be called again after Clear or after the prefab or names change.
    /// </summary>
    public void ReInit()
    {
        if (TexturePackPrefab == null) return;
        if (SpriteNames.Length <= 0) return;

        if (SpriteNames.Length > 1)
        {
            isAnimation = true;
        }
        else
        {
            isAnimation = false;
        }

        currFrameName = SpriteNames[0];
        // FPS 10 gives 0.1 s per frame. FPS 0 gives positive infinity, so waitTime never reaches
        // it and the frame never advances.
        frameTime = 1.0f / FPS;
        waitTime = 0;
        frameIndex = 0;
        // Dropping the config makes InitConfig look it up again, so a new prefab's material takes
        // effect.
        TextureConfig = null;

        // The order matters: the renderer must exist before the material is assigned to it, the
        // material name is the cache key InitConfig needs, and UpdateMesh reads frames from that
        // config.
        CheckMeshComponent();
        InitTexturePackMaterial();
        InitConfig();
        UpdateMesh();

        // A single-frame sprite is removed from the manager so that a previous animated setup
        // stops ticking.
        if (isAnimation == true)
        {
            WorldMapUpdateManager.AddItem(this);
        }
        else
        {
            WorldMapUpdateManager.RemoveItem(this);
        }
    }

    /// <summary>
    /// Empties the mesh geometry and unregisters. Because TexturePackPrefab is nulled, ReInit does
    /// nothing until a prefab is assigned again.
    /// </summary>
    public void Clear()
    {
        if (mf != null && mf.mesh != null)
        {
            mf.mesh.Clear();
        }
        TexturePackPrefab = null;
        isAnimation = false;
        WorldMapUpdateManager.RemoveItem(this);
    }

    /// <summary>
    /// Start only turns animation off when no prefab is set; it does not call ReInit.
    /// </summary>
    private void Start()
    {
        if (TexturePackPrefab == null)
        {
            isAnimation = false;
            return;
        }
    }

    /// <summary>
    /// ReInit already shows SpriteNames[0] with frameIndex 0, so the first tick shows frame 0
    /// again. With 3 names at FPS 10, frames shown at about 0.1, 0.2 and 0.3 s are 0, 1 and 2. At
    /// 0.4 s frameIndex equals 3, so it wraps to 0, or stops on frame 2 when IsLoop is false.
    /// </summary>
    public override void UpdateHandler()
    {
        if (isAnimation == false) return;
        waitTime += Time.deltaTime;
        if (waitTime >= frameTime)
        {
            if (frameIndex == SpriteNames.Length)
            {
                frameIndex = 0;
                if (IsLoop == false)
                {
                    isAnimation = false;
                    return;
                }
            }

            currFrameName = SpriteNames[frameIndex];
            frameIndex++;
            // The leftover time past frameTime is discarded instead of carried into the next
            // frame.
            waitTime = 0;
            UpdateMesh();
        }
    }

    /// <summary>
    /// Must run after CheckMeshComponent so that mr is set. It expects the prefab to carry a
    /// TexturePackMaterial component.
    /// </summary>
    public virtual void InitTexturePackMaterial()
    {
        TexturePackMaterial tpm = TexturePackPrefab.GetComponent<TexturePackMaterial>();
        mat = tpm.material;
        spriteConfig = tpm.textureJsonConfig;

        if (mr != null)
        {
            mr.sharedMaterial = mat;
        }
    }

    /// <summary>
    /// Shared by all instances, so each material name's JSON is parsed once. Later sprites using
    /// the same material name reuse the first config stored.
    /// </summary>
    private static Hashtable configTable = new Hashtable();

    private void InitConfig()
    {
        if (TextureConfig == null)
        {
            // The Hashtable indexer gives null for a missing key, so a cache miss falls through to
            // parsing.
            TexturePackConfig testConfig = (TexturePackConfig)configTable[mat.name];
            if (testConfig == null)
            {
                testConfig = new TexturePackConfig(spriteConfig);
                configTable.Add(mat.name, testConfig);
            }

            TextureConfig = testConfig;
        }
    }

    private void CheckMeshComponent()
    {
        mf = gameObject.GetComponent<MeshFilter>();
        if (mf == null) mf = gameObject.AddComponent<MeshFilter>();
        Mesh m = mf.mesh;
        if (m == null)
        {
            m = new Mesh();
            mf.mesh = m;
        }

        // Vertices come first, so the triangles and colours match a four-vertex mesh.
        m.vertices = vList;
        m.triangles = triList;

        // The tint is baked into vertex colours only here, so a later change to color needs
        // another ReInit.
        cList[0] = color;
        cList[1] = color;
        cList[2] = color;
        cList[3] = color;
        m.colors = cList;
        m.uv = uvList;

        mr = gameObject.GetComponent<MeshRenderer>();
        if (mr == null) mr = gameObject.AddComponent<MeshRenderer>();
        if (mr != null)
        {
            // The quad neither casts nor receives shadows and does not use light or reflection
            // probes.
            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            mr.receiveShadows = false;
            mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }
    }

    private void UpdateMesh()
    {
        Frame frame = TextureConfig.GetFrameInfoByName(currFrameName);
        // An unknown frame name leaves the previous geometry in place.
        if (frame == null) return;

        int tw = TextureConfig.TextureWidth;
        int th = TextureConfig.TextureHeight;

        // Atlas y runs from the top and UV v from the bottom, hence th - y. A rotated frame is
        // stored turned 90°, so its width on the atlas is frame.h. Unrotated example with a
        // 512x512 atlas and a frame at x=0, y=0, w=64, h=32: uv0 (0,1), uv1 (0,0.9375), uv2
        // (0.125,1), uv3 (0.125,0.9375).
        if (frame.rotated == true)
        {
            uvList[0].Set((float) (frame.x + frame.h)/(float) tw, (float) (th - frame.y)/(float) th);
            uvList[1].Set((float) (frame.x)/(float) tw, uvList[0].y);
            uvList[2].Set(uvList[0].x, (float) (th - frame.y - frame.w)/(float) th);
            uvList[3].Set(uvList[1].x, uvList[2].y);
        }
        else
        {
            uvList[0].Set((float) (frame.x)/(float) tw, (float) (th - frame.y)/(float) th);
            uvList[1].Set(uvList[0].x, (float) (th - frame.y - frame.h)/(float) th);
            uvList[2].Set((float) (frame.x + frame.w)/(float) tw, uvList[0].y);
            uvList[3].Set(uvList[2].x, uvList[1].y);
        }

        if (IsCenterSourceOrigin == true)
        {
            SourceOrigin.x = frame.source_w/2;
            SourceOrigin.y = frame.source_h/2;
        }

        // Vertex 0 is the top-left corner relative to SourceOrigin. With source_x 2, source_y 4,
        // origin (32,32), w 60 and h 56, the corners are (-30,28), (-30,-28), (30,28) and (30,-28)
        // before the PixelsPreUnit division.
        vList[0].Set(frame.source_x - SourceOrigin.x, SourceOrigin.y - frame.source_y, 0);
        vList[1].Set(vList[0].x, vList[0].y - frame.h, 0);
        vList[2].Set(vList[0].x + frame.w, vList[0].y, 0);
        vList[3].Set(vList[2].x, vList[1].y, 0);

        vList[0] = vList[0]/PixelsPreUnit;
        vList[1] = vList[1]/PixelsPreUnit;
        vList[2] = vList[2]/PixelsPreUnit;
        vList[3] = vList[3]/PixelsPreUnit;

        // The left and right columns are swapped and x is negated, so vertex 0 stays top-left and
        // the triangle winding is kept. The UVs 0↔2 and 1↔3 are swapped to flip the image.
        if (IsResve == true)
        {
            Vector3 p = new Vector3(vList[0].x, vList[0].y, vList[0].z);
            vList[0].Set(-vList[2].x, vList[2].y, vList[2].z);
            vList[2].Set(-p.x, p.y, p.z);
            p.Set(vList[1].x, vList[1].y, vList[1].z);
            vList[1].Set(-vList[3].x, vList[3].y, vList[3].z);
            vList[3].Set(-p.x, p.y, p.z);

            Vector2 v = new Vector2(uvList[0].x, uvList[0].y);
            uvList[0].Set(uvList[2].x, uvList[2].y);
            uvList[2].Set(v.x, v.y);
            v.Set(uvList[1].x, uvList[1].y);
            uvList[1].Set(uvList[3].x, uvList[3].y);
            uvList[3].Set(v.x, v.y);
        }

        // Only vertices and UVs are rewritten here; the triangles and colours set in
        // CheckMeshComponent stay as they are.
        if (mf != null)
        {
            Mesh m = mf.mesh;
            m.vertices = vList;
            m.uv = uvList;
        }
    }

    /// <summary>
    /// Unregisters so the manager no longer calls UpdateHandler on a destroyed object.
    /// </summary>
    protected virtual void OnDestroy()
    {
        WorldMapUpdateManager.RemoveItem(this);
    }
}
