/*
 * Covers the camera view with one quad mesh for a fog material. Awake builds the mesh from
 * worldCamera's orthographic size and aspect and hands it to the MeshFilter, so worldCamera must
 * be assigned before Awake runs and the object needs MeshFilter and MeshRenderer components.
 */
using UnityEngine;

public class WorldMapFogController : MonoBehaviour
{
    public Camera worldCamera;

    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private Material fogMaterial;

    private Mesh screenMesh;

    void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();

        screenMesh = CreateFullScreenMesh();
        meshFilter.mesh = screenMesh;
    }

    Mesh CreateFullScreenMesh()
    {
        // orthographicSize is half the view height, so this holds the full height despite the
        // name; the vertices below divide by 2 again.
        float HalfHeight = worldCamera.orthographicSize * 2;
        float HalfWidth = HalfHeight * worldCamera.aspect;


        var vertList = new Vector3[4];
        var uvList = new Vector2[4];
        // Two triangles, (1,2,3) and (2,1,0), cover the four corners.
        var triangles = new int[6]{1, 2, 3, 2, 1, 0};

        // With size 5 and aspect 1.6 the quad spans x from -8 to 8 and y from -5 to 5, exactly the
        // camera view.
        vertList[0] = new Vector3( -HalfWidth/2,  HalfHeight/2, 0);
        vertList[1] = new Vector3( -HalfWidth/2, -HalfHeight/2, 0);
        vertList[2] = new Vector3(  HalfWidth/2,  HalfHeight/2, 0);
        vertList[3] = new Vector3(  HalfWidth/2, -HalfHeight/2, 0);

        // UVs map the quad corners to the texture corners 0..1.
        uvList[0] = new Vector2(0,1);
        uvList[1] = new Vector2(0,0);
        uvList[2] = new Vector2(1,1);
        uvList[3] = new Vector2(1,0);


        var tmpMesh = new Mesh();
        tmpMesh.Clear();
        
        tmpMesh.vertices = vertList;
        tmpMesh.uv = uvList;

        tmpMesh.triangles = triangles;
        return tmpMesh;
    }
}
