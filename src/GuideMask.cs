/*
 * Builds a flat mesh covering a 3000x3000 square with a width-by-height rectangular hole at its
 * centre. SetPosAndSize moves the object to the hole position and rebuilds the mesh only when the
 * size changes. Nothing is built until Start has run; a size set earlier is kept and used by
 * Start.
 */
using UnityEngine;

public class GuideMask : MonoBehaviour {

    private const float MAX_WIDTH = 3000f;
    private const float MAX_HEIGHT = 3000f;

    /// <summary>
    /// Eight triangles join outer corners 0–3 to inner corners 4–7 as a ring around the hole, so
    /// the inner rectangle stays uncovered.
    /// </summary>
    private int[] triList = new int[] {0, 1, 4, 4, 1, 5, 5, 1, 7, 7, 1, 3, 7, 3, 2, 7, 2, 6, 6, 2, 4, 4, 2, 0 };

    public float width = 1500f;
    public float height = 1500f;

    private Mesh mesh;
    private MeshFilter mf;
    private MeshRenderer mr;
    private bool initialized = false;

	void Start () {
        if (mesh == null)
            mesh = new Mesh();
        mf = gameObject.GetComponent<MeshFilter>();
        mr = gameObject.GetComponent<MeshRenderer>();
        initialized = true;
        UpdateMesh();
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    public void SetPosAndSize(float x, float y, float w, float h)
    {
        transform.localPosition = new Vector3(x, y, 0f);
        // Exact float comparison: the same size only moves the object.
        if (width == w && height == h)
            return;
        width = w;
        height = h;
        UpdateMesh();
    }

    private void UpdateMesh()
    {
        if (!initialized)
            return;
        // Outer vertices sit at ±1500. The inner ones sit at half the hole size, for example ±750
        // for the default 1500.
        float maxWidth = MAX_WIDTH / 2f;
        float maxHeight = MAX_HEIGHT / 2f;
        float halfWidth = width / 2f;
        float halfHeight = height / 2f;
        Vector3[] vList = new Vector3[8];
        vList[0] = new Vector3(-maxWidth, maxHeight, 0);
        vList[1] = new Vector3(maxWidth, maxHeight, 0);
        vList[2] = new Vector3(-maxWidth, -maxHeight, 0);
        vList[3] = new Vector3(maxWidth, -maxHeight, 0);
        vList[4] = new Vector3(-halfWidth, halfHeight, 0);
        vList[5] = new Vector3(halfWidth, halfHeight, 0);
        vList[6] = new Vector3(-halfWidth, -halfHeight, 0);
        vList[7] = new Vector3(halfWidth, -halfHeight, 0);
        if (mesh != null)
        {
            // Clearing first drops the old triangles, so the new vertex array is assigned without
            // conflicting indices.
            mesh.Clear();
            mesh.vertices = vList;
            mesh.triangles = triList;
            if (mf != null)
                mf.mesh = mesh;
        }
    }
}
