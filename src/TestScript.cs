/*
 * In Start, replaces this object's mesh with a hand-built one-unit quad whose UVs run from 0 to 2,
 * so the texture shows twice along each axis when its wrap mode is Repeat.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Vector3[] vertexArray = new Vector3[4];
        Vector2[] uvArray = new Vector2[4];
        int[] triArray = new int[6];

        vertexArray[0] = new Vector3(0, 0.5f, 0);
        vertexArray[1] = new Vector3(0, -0.5f, 0);
        vertexArray[2] = new Vector3(1, 0.5f, 0);
        vertexArray[3] = new Vector3(1, -0.5f, 0);
        //注意UV的y轴是从下到上的，和顶点的方向不一样
        uvArray[0] = new Vector2(0, 2);
        uvArray[1] = new Vector2(0, 0);
        uvArray[2] = new Vector2(2, 2);
        uvArray[3] = new Vector2(2, 0);
        //构建三角形，我们这个面有2个三角形组成，每个三角形首位相连用时针方向形成两个三角形
        triArray[0] = 1;
        triArray[1] = 2;
        triArray[2] = 3;
        triArray[3] = 2;
        triArray[4] = 1;
        triArray[5] = 0;

        Mesh temp = GetComponent<MeshFilter>().mesh;
        //分别赋值mesh顶点，uvmap和三角形
        temp.vertices = vertexArray;
        temp.uv = uvArray;
        temp.triangles = triArray;
        GetComponent<MeshFilter>().mesh = temp;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
