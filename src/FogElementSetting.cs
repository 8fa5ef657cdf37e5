/*
 * Builds a one-unit quad whose vertex colour is the grey level mValue, and rebuilds the mesh
 * whenever mValue changes. It can also destroy its own GameObject once delayTime seconds have
 * passed. Awake builds the first mesh, and each CustomUpdate then counts down the delay and
 * compares mValue with the last value used.
 */
using UnityEngine;

public class FogElementSetting : ThreadMonoBehavior {

    public float mValue;
    public float delayTime;

    private float currDelay;
    private float initZPos;

    MeshFilter mf;
    MeshRenderer mr;

    /// <summary>
    /// -1 marks that no value has been applied yet, so the first CustomUpdate rebuilds the mesh
    /// once more unless mValue is exactly -1.
    /// </summary>
    private float prevValue = -1;

    void Awake()
    {
        currDelay = delayTime;
        initZPos = transform.localPosition.z;

        UpdateMesh();
    }

    public override void CustomUpdate()
    {
        // A delayTime of zero or less turns the countdown off, and the element stays alive.
        if (delayTime > 0)
        {
            currDelay -= Time.deltaTime;

            if (currDelay <= 0)
                Destroy(this.gameObject);

        }

         if (mValue != prevValue)
        {
            prevValue = mValue;
            UpdateMesh();
        }
    }

    void UpdateMesh()
    {
        Vector3[] vertics = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        Color[] vc = new Color[4];
        // The two triangles 1-2-3 and 2-1-0 share the edge from vertex 1 to vertex 2 and together
        // cover the square.
        int[] triangles = { 1, 2, 3, 2, 1, 0 };

        vertics[0] = new Vector3(-0.5f, 0.5f, 0);
        vertics[1] = new Vector3(-0.5f, -0.5f, 0);
        vertics[2] = new Vector3(0.5f, 0.5f, 0);
        vertics[3] = new Vector3(0.5f, -0.5f, 0);

        uv[0] = new Vector2(0, 1);
        uv[1] = new Vector2(0, 0);
        uv[2] = new Vector2(1, 1);
        uv[3] = new Vector2(1, 0);

        vc[0] = new Color(mValue, mValue, mValue);
        vc[1] = new Color(mValue, mValue, mValue);
        vc[2] = new Color(mValue, mValue, mValue);
        vc[3] = new Color(mValue, mValue, mValue);

        MeshFilter mf = this.gameObject.GetComponent<MeshFilter>();
        Mesh newMesh = mf.mesh;

        if (newMesh == null)
            newMesh = new Mesh();


        // Clear runs before the new arrays are assigned, so old triangle indices never point past
        // the new vertex array.
        newMesh.Clear();
        newMesh.vertices = vertics;
        newMesh.uv = uv;
        newMesh.colors = vc;
        newMesh.triangles = triangles;
        mf.mesh = newMesh;
    }
}
