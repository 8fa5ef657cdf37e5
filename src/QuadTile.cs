/*
 * Draws one atlas frame, named by TileResName, onto a diamond-shaped mesh two units wide and one
 * unit tall. ReInit loads the material and JSON from TexturePackPrefab, shares the parsed
 * TexturePackConfig through configTable, makes sure the mesh components exist, then rebuilds the
 * mesh. ShowMask greys the tile through vertex colours. It keeps no cached component references
 * and allocates fresh arrays on each UpdateMesh.
 */
using UnityEngine;

public class QuadTile : WorldMapBaseQuad {
	public GameObject TexturePackPrefab;
	public TexturePackConfig TextureConfig;
	public string TileResName;
	/// <summary>
	/// When true, all vertex colours become 0.75 grey, which darkens the tile under shaders that
	/// multiply by vertex colour.
	/// </summary>
	public bool ShowMask;
	public Material mat;

	public int PixelsPreUnit = 128;
	public Vector2 SourceOrigin = Vector2.zero;
	
	protected string spriteConfig = string.Empty;

	public QuadTile(){

	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	public override void UpdateHandler () {
		
	}
	/// <summary>
	/// The material must come before the config, because InitConfig keys on mat.name, and the
	/// config before UpdateMesh.
	/// </summary>
	public void ReInit()
	{
		if (TexturePackPrefab == null)
		{
			return;
		}
		TextureConfig = null;
		InitTexturePackMaterial();
		InitConfig();
		CheckMeshComponent();
		UpdateMesh();
	}


	public void Clear()
	{
		if (gameObject == null)
		{
			return;
		}
		// After this, ReInit returns early until a new prefab is set.
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		if (mf != null)
		{
			if (mf.mesh != null)
			{
				mf.mesh.Clear();
			}
		}
		TexturePackPrefab = null;
	}
	
	public virtual void InitTexturePackMaterial()
	{
		TexturePackMaterial mpack = TexturePackPrefab.GetComponent<TexturePackMaterial>();
		mat = mpack.material;
		spriteConfig = mpack.textureJsonConfig;
	}
	
	/// <summary>
	/// Same shared cache as QuadSprite: each atlas is parsed once per material name.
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
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		if (mf == null)
		{
			gameObject.AddComponent<MeshFilter>();
		}
		MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
		if (mr == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		// Fetched again because the earlier lookup is still null when the renderer has just been
		// added.
		mr = gameObject.GetComponent<MeshRenderer>();
		if (mr != null)
		{
			mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			mr.receiveShadows = false;
			mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
			mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		}
	}

	public void UpdateMesh()
	{
		Frame frame = TextureConfig.GetFrameInfoByName(TileResName);
		if (frame == null)
		{
			return;
		}

		int TextureWidth = TextureConfig.TextureWidth;
		int TextureHeight = TextureConfig.TextureHeight;
		Vector3[] vList = new Vector3[4];
		Vector2[] uvList = new Vector2[4];
		Color[] cs = new Color[4];
		int[] triList = { 1, 2, 3, 2, 1, 0 };
		
		if (frame.rotated)
		{
			// Same edge-midpoint sampling as below, with the atlas rectangle's w and h swapped for
			// frames stored rotated.
			uvList[0] = new Vector2((float)(frame.x + frame.h) / TextureWidth, (TextureHeight - frame.y - frame.w * 0.5f) / TextureHeight);
			uvList[1] = new Vector2((frame.x + frame.h * 0.5f) / TextureWidth, (float)(TextureHeight - frame.y) / TextureHeight);
			uvList[2] = new Vector2(uvList[1].x, (float)(TextureHeight - frame.y - frame.w) / TextureHeight);
			uvList[3] = new Vector2((float)(frame.x) / TextureWidth, uvList[0].y);
		}
		else
		{
			// UVs sample the midpoints of the frame's edges: top, left, right, bottom, matching
			// the diamond vertices. A 256x128 frame at 0,0 in a 512x512 atlas gives (0.25,1),
			// (0,0.875), (0.5,0.875) and (0.25,0.75).
			uvList[0] = new Vector2((float)(frame.x + frame.w * 0.5f) / TextureWidth, (float)(TextureHeight - frame.y) / TextureHeight);
			uvList[1] = new Vector2((float)(frame.x) / TextureWidth, (TextureHeight - frame.y - frame.h * 0.5f) / TextureHeight);
			uvList[2] = new Vector2((float)(frame.x + frame.w) / TextureWidth, uvList[1].y);
			uvList[3] = new Vector2(uvList[0].x, (float)(TextureHeight - frame.h - frame.y) / TextureHeight);
		}
		
		// Fixed local diamond, independent of the frame's pixel size.
		vList[0] = new Vector3(0, 0.5f, 0);
		vList[1] = new Vector3(-1f, 0f, 0);
		vList[2] = new Vector3(1f, 0f, 0);
		vList[3] = new Vector3(0f, -0.5f, 0);

		Color temp = new Color(1f, 1f, 1f, 1f);
		if (ShowMask)
		{
			temp.r = 0.75f;
			temp.g = 0.75f;
			temp.b = 0.75f;
			temp.a = 1.0f;
		}

		cs[0] = temp;
		cs[1] = temp;
		cs[2] = temp;
		cs[3] = temp;

		
		
		MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
		if (mr != null)
		{
			mr.sharedMaterial = mat;
		}
		// Throws if there is no MeshFilter, so CheckMeshComponent must have run first.
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		Mesh temp2 = mf.mesh;
		if (temp2 == null)
		{
			temp2 = new Mesh();
		}
		// Vertices are assigned before triangles, so the indices always refer to existing
		// vertices.
		temp2.vertices = vList;
		temp2.uv = uvList;
		temp2.colors = cs;
		temp2.triangles = triList;
		mf.mesh = temp2;
	}
	
	
	
}
