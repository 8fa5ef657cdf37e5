/*
 * Splits meshes into pieces and builds a physics explosion from a flat mesh. BreakMesh cuts the
 * triangle list into chunks of a fixed size. BreakMeshConnectMesh and BreakMeshConnectData group
 * triangles that share vertices, through CreatTrisPointIndexList and CreatTrisConnentGroup.
 * ExplosionGameObject chains three steps: CreateDebrisMesh builds a jittered grid,
 * CreateExplosionDebris extrudes each grid cell into a box, and CreateExplosionNewGameObject gives
 * each box a collider, a rigidbody and an initial force. GetIndexMap is shared by the splitters:
 * it compacts source vertex indices into a new mesh's local indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshUtils{

	public MeshUtils ()
	{
	}
	
	public static List<Mesh> BreakMesh(Mesh SrcMesh,int BreakTrianglesCount)
	{
		List<Mesh> list = new List<Mesh> ();
		
		//输入Mesh三角形索引数组长度
		int[] triss = SrcMesh.triangles;
		int startIndex = 0;
		// Each pass consumes the indices of one chunk. For example, 10 triangles (30 indices) with
		// BreakTrianglesCount 4 give chunks of 4, 4 and 2 triangles, with startIndex at 0, 12 and
		// 24. BreakTrianglesCount must be positive for startIndex to advance.
		while(startIndex < triss.Length)
		{
			//根据每块Mesh至少包含多少三角形（片）数目来截取此三角形索引数组
			Mesh curMesh = CreateNewSubMesh(BreakTrianglesCount, startIndex,SrcMesh);
			list.Add(curMesh);
			 //返回此三角形的index
			startIndex = curMesh.triangles.Length + startIndex;
		}
		return list;
	}
	
	/// <summary>
	/// 破碎Mesh块
	/// </summary>
	/// <returns>The new sub mesh.</returns>
	/// <param name="maxTriCount">Max tri count.</param>
	/// <param name="startIndex">Start index.</param>
	private static Mesh CreateNewSubMesh(int maxTriCount, int startIndex,Mesh SrcMesh)
	{
		int[] triss = SrcMesh.triangles;
		
		//如果3个一组最后处理完Triangles，截出剩余的组数，否则为指定的组数
		int surplusTriGroupCount = (triss.Length - startIndex) / 3 ;
		int groupCount = Mathf.Min(surplusTriGroupCount, maxTriCount);
		
		//每一个Mesh片中Triangles数量
		int length = groupCount * 3;
		int[] newTris = new int[length];
		for(int i =0; i<newTris.Length; i++)
		{
			
			//此处的startIndex为Triss数组的第i个下标位置，3个一组分摊到每一个Mesh碎片中的Trigngles中
			newTris[i] = triss[startIndex + i];
		}
		
		//生成索引index,排重用
		Dictionary<int, int> indexMap = GetIndexMap(newTris);
		
		//每片mesh包含的顶点
		int vertexCount = indexMap.Count;
		
		//原始mesh的顶点数据
		Vector3[] srcVertices = SrcMesh.vertices;
		// Normals, uv and tangents are read at every index the chunk uses, so the source mesh
		// needs all three per vertex.
		Vector3[] srcNormals = SrcMesh.normals;
		Vector2[] srcUv = SrcMesh.uv;
		Vector4[] srcTangents = SrcMesh.tangents;
		
		Vector3[] newVertices = new Vector3[vertexCount];
		Vector3[] newNormals = new Vector3[vertexCount];
		Vector2[] newUv = new Vector2[vertexCount];
		Vector4[] newTangents = new Vector4[vertexCount];
		int[] newTriangles = new int[length];
		for(int i = startIndex; i < length + startIndex; i = i + 3)
		{
			//原始mesh的顶点数组索引
			int triA = triss[i];
			int triB = triss[i + 1];
			int triC = triss[i + 2];
			
			//新Mesh的顶点索引
			int A = indexMap[triA];
			int B = indexMap[triB];
			int C = indexMap[triC];
			
			//重映射顶点
			if(newVertices[A] == Vector3.zero )
			{
				newVertices[A] = new Vector3(srcVertices[triA].x, srcVertices[triA].y, srcVertices[triA].z);
			}
			if(newVertices[B] == Vector3.zero)
			{
				newVertices[B] = new Vector3(srcVertices[triB].x, srcVertices[triB].y, srcVertices[triB].z);
			}
			if(newVertices[C] == Vector3.zero)
			{
				newVertices[C] = new Vector3(srcVertices[triC].x, srcVertices[triC].y, srcVertices[triC].z);
			}
			
			//重映射法线
			if(newNormals[A] == Vector3.zero )
			{
				newNormals[A] = new Vector3(srcNormals[triA].x, srcNormals[triA].y, srcNormals[triA].z);
			}
			if(newNormals[B] == Vector3.zero)
			{
				newNormals[B] = new Vector3(srcNormals[triB].x, srcNormals[triB].y, srcNormals[triB].z);
			}
			if(newNormals[C] == Vector3.zero)
			{
				newNormals[C] = new Vector3(srcNormals[triC].x, srcNormals[triC].y, srcNormals[triC].z);
			}
			
			//重映射uv
			if(newUv[A] == Vector2.zero )
			{
				newUv[A] = new Vector2(srcUv[triA].x, srcUv[triA].y);
			}
			if(newUv[B] == Vector2.zero)
			{
				newUv[B] = new Vector2(srcUv[triB].x, srcUv[triB].y);
			}
			if(newUv[C] == Vector2.zero)
			{
				newUv[C] = new Vector2(srcUv[triC].x, srcUv[triC].y);
			}
			
			//重映射切线
			if(newTangents[A] == Vector4.zero )
			{
				newTangents[A] = new Vector4(srcTangents[triA].x, srcTangents[triA].y, srcTangents[triA].z, srcTangents[triA].w);
			}
			if(newTangents[B] == Vector4.zero)
			{
				newTangents[B] = new Vector4(srcTangents[triB].x, srcTangents[triB].y, srcTangents[triB].z, srcTangents[triB].w);
			}
			if(newTangents[C] == Vector4.zero)
			{
				newTangents[C] = new Vector4(srcTangents[triC].x, srcTangents[triC].y, srcTangents[triC].z, srcTangents[triC].w);
			}
			
			//new tri
			newTriangles[i-startIndex ] = A;
			newTriangles[i-startIndex + 1] = B;
			newTriangles[i-startIndex + 2] = C;
		}
		
		Mesh newMesh = new Mesh();
		newMesh.vertices = newVertices;
		newMesh.normals =  newNormals;
		newMesh.uv = newUv;
		newMesh.tangents = newTangents;
		newMesh.triangles = newTriangles;
		return newMesh;
	}
	
	/// <summary>
	/// 返回新Mesh片映射的坐标点所对应的索引值索引
	/// </summary>
	/// <param name="list">List.</param>
	private static Dictionary<int, int> GetIndexMap(int[] list)
	{
		// count grows only for unseen keys, so the values run 0..Count-1 with no gaps.
		int count = 0;
		Dictionary<int, int> mapKeys = new Dictionary<int, int>();
		for(int i = 0; i < list.Length; i++)
		{
			if( ! mapKeys.ContainsKey(list[i]) )
			{
				mapKeys[list[i]] = count;
				count ++;
			}
		}
		return mapKeys;
	}
	
	/// <summary>
	/// 爆炸特效物体
	/// </summary>
	/// <returns>The explosion gameobject.</returns>
	/// <param name="srcGo">爆炸总物体.</param>
	/// <param name="rows">行.</param>
	/// <param name="cols">列.</param>
	/// <param name="thick">厚度.</param>
	/// <param name="forces">力.</param>
	public static GameObject ExplosionGameObject(GameObject srcGo, int rows, int cols, float thick, int forces, bool useGravity, float mass) {
		
		// Fewer than two rows or columns, or a non-positive thickness, yields null and no objects.
		if (rows < 2 || cols < 2 || thick <= 0) {
			return null;
		}
		
		//创建碎片Mesh
		Mesh debrisMesh = CreateDebrisMesh(srcGo, rows, cols);
		
		//修改碎片Mesh的位置大小
		Mesh[] meshList = CreateExplosionDebris(debrisMesh, srcGo.transform.localScale, thick);
		
		// Requires a MeshRenderer on srcGo; every fragment shares its material.
		GameObject obj = CreateExplosionNewGameObject(srcGo,meshList,srcGo.GetComponent<MeshRenderer>().sharedMaterial,rows,cols,forces,useGravity,mass);
		
		return obj;
	}
	
	/// <summary>
	/// 创建一个Mesh网格碎片
	/// </summary>
	/// <returns>The debris mesh.</returns>
	/// <param name="srcGo">Src go.</param>
	/// <param name="rows">Rows.</param>
	/// <param name="cols">Cols.</param>
	private static Mesh CreateDebrisMesh(GameObject srcGo,int rows , int cols)
	{
		// The first four vertices and uvs of the source mesh serve as its corners, so the grid
		// assumes a quad-like mesh with that vertex order.
		Mesh mesh = srcGo.GetComponent<MeshFilter>().mesh;
			
		Vector3[] pos = mesh.vertices;
			
		Vector2[] uv = mesh.uv;
		int[] tris = mesh.triangles;
			
		// A grid of rows by cols cells needs (rows+1)*(cols+1) vertices. For example, 2x2 cells
		// give 9 vertices.
		int vertexSize = (rows + 1) * (cols + 1);
			
		//四个顶点的值
		Vector3 topLeft = pos[0];
		Vector3 bottomRight = pos[2];
		Vector3 topRight = pos[3];
		Vector3 bottomLeft = pos[1];
			
		//四个uv的值
		Vector2 topLeftUV = uv[0];
		Vector2 bottomRightUV = uv[1];
		
		float uvOffsetX = uv[2].x - uv[0].x;
		float uvOffsetY = uv[3].y - uv[0].y;
			
		//mesh的每小块总宽高
		float scaleWidth = Vector3.Distance(topLeft, bottomRight) / cols;
		float scaleHeight = Vector3.Distance(topLeft, topRight) / rows;
			
		// Jitter is limited to 20% of a cell's size, so a moved vertex cannot cross its
		// neighbours.
		float offsetWidth = scaleWidth * 0.2f;
		float offsetHeight = scaleHeight * 0.2f;
			
		//新的顶点网格
		Vector3[] newPos = new Vector3[vertexSize];
		Vector2[] newUV = new Vector2[vertexSize];
		//第几片三角形mesh
		int[] newTris = new int[(rows * cols) * 2 * 3];
			
			
		int count = 0;
		int count1 = 0;

		//顶点索引
		for (int i = 0; i <= rows; i++) {
				
			//横向
			for (int j = 0; j <= cols; j++) {
					
				//初始化顶点与uv值
				newPos[count].x = topLeft.x + j * scaleWidth;
				newPos[count].y = topLeft.y + i * scaleHeight;
				// The grid is flat at z = 0, whatever the source depth.
				newPos[count].z = 0;
					
				newUV[count].x = (float)j / cols * uvOffsetX + topLeftUV.x;
				newUV[count].y = (float)i / rows * uvOffsetY + topLeftUV.y;
					
				//上下顶点和下标位置
				if ((i == 0 || i == rows) && (j != 0 && j != cols)) {
					float randomOffset = Random.Range(-offsetWidth, offsetWidth);
					float randomUV = randomOffset / (scaleWidth * cols) * uvOffsetX;
					newPos[count].x += randomOffset;
					newUV[count].x += randomUV;
				
				//左右顶点和下标位置	
				} else if ((j == 0 || j == cols) && (i != 0 && i != rows)) {
					float randomOffset = Random.Range(-offsetHeight, offsetHeight);
					float randomUV = randomOffset / (scaleHeight * rows) * uvOffsetY;
					newPos[count].y += randomOffset;
					newUV[count].y += randomUV;
						
				} else if (j != 0 && j != cols && i != 0 && i != rows) {
					float offsetX = Random.Range(-offsetWidth, offsetWidth);
					float offsetY = Random.Range(-offsetHeight, offsetHeight);
					float uvX = offsetX / (scaleWidth * cols) * uvOffsetX;
					float uvY = offsetY / (scaleHeight * rows) * uvOffsetY;
					newPos[count].x += offsetX;
					newUV[count].x += uvX;
					newPos[count].y += offsetY;
					newUV[count].y += uvY;
				}
					
				//三角块的顶点下标
				if (i < rows && j < cols) {
					// Vertices are row-major, with cols+1 per row, so count+cols+1 is the vertex
					// directly above and count+cols+2 the one above-right. With cols = 2, the
					// first cell gives triangles 0,4,1 and 0,3,4. Each cell takes exactly six
					// indices, in row-major order, and CreateExplosionDebris depends on that
					// layout.
					newTris[count1 * 6] = count;
					newTris[count1 * 6 + 1] = count + cols + 2;
					newTris[count1 * 6 + 2] = count + 1;
						
					newTris[count1 * 6 + 3] = count;
					newTris[count1 * 6 + 4] = count + cols + 1;
					newTris[count1 * 6 + 5] = count + cols + 2;
					count1++;
				}
					
				count++;
			}
		}
		//新的mesh数据
		Mesh newMesh = new Mesh ();
		newMesh.vertices = newPos;
		newMesh.uv = newUV;
		newMesh.triangles = newTris;
		newMesh.tangents = null;
		newMesh.normals = null;
		return newMesh;
	}
	
	/// <summary>
	/// 创建爆炸后的物体
	/// </summary>
	/// <returns>The explosion new game object.</returns>
	/// <param name="srcGameObject">Src game object.</param>
	/// <param name="meshList">Mesh list.</param>
	/// <param name="mat">Mat.</param>
	//rows,cols->分割块行列数
	//forces->爆炸力大小
	//useGravity->是否有重力
	//mass->模型总质量
	private static GameObject CreateExplosionNewGameObject(GameObject srcGameObject,Mesh[] meshList,Material mat, int rows,int cols,int forces, bool useGravity,float mass){

		GameObject newGameObj = new GameObject ();
		//默认爆炸力中心
		int centerIndex = (rows / 2 - 1) * cols + (cols / 2 - 1);
		
		for (int i = 0; i < meshList.Length; i++) {
			
			GameObject newGo = new GameObject ();
			
			//设置新游戏碎片物体的Mesh、Meshrender、位置等
			newGo.AddComponent<MeshFilter> ().mesh = meshList[i];
			newGo.AddComponent<MeshRenderer> ().sharedMaterial = mat;
			newGo.transform.parent = newGameObj.transform;
			newGo.layer = srcGameObject.layer;
			
			// Rigidbodies on non-kinematic MeshColliders need convex set, so each box collides as
			// a convex hull.
			newGo.AddComponent<MeshCollider>().convex = true;
			Rigidbody rigidBody = newGo.AddComponent<Rigidbody>();
			rigidBody.useGravity = useGravity;
			// The total mass is split evenly, e.g. 10 over 16 fragments gives 0.625 each.
			rigidBody.mass = mass / meshList.Length;
			
			
			//布置碎片向量 设置碎片之间的间隔大小。向量大小为：（x，y，z）
			Vector3 force;
			force = new Vector3();
			if (i == centerIndex) {
				// The four centre cells are pushed diagonally away from the centre in x and y.
				// Every fragment gets the same z push, -forces/30, which uses integer division:
				// forces 100 gives -3, and anything under 30 gives 0.
				force.Set(-forces, -forces, -forces / 30);
				
			} else if (i == centerIndex + 1) {
				force.Set(forces, -forces, -forces / 30);
			} else if (i == centerIndex + cols) {
				force.Set(-forces, forces, -forces / 30);
				
			} else if (i == centerIndex + cols + 1) {
				force.Set(forces, forces, -forces / 30);
				
			} else {
				force.Set(0, 0, -forces / 30);
			}
			
			//执行
			rigidBody.AddForce(force);
		}
		
		// Fragments keep zero local positions, so the group appears where the source was, under
		// the same parent and on the same layer.
		newGameObj.transform.position = srcGameObject.transform.position;
		newGameObj.transform.parent = srcGameObject.transform.parent;
		newGameObj.layer = srcGameObject.layer;
		
		return newGameObj;
	}

	/// <summary>
	/// 创建爆炸时的碎片
	/// </summary>
	/// <returns>The explosion debris.</returns>
	/// <param name="srcMesh">Src mesh.</param>
	/// <param name="srcScale">Src scale.</param>
	/// <param name="thick">Thick.</param>
	private static Mesh[] CreateExplosionDebris(Mesh srcMesh, Vector3 srcScale,float thick)
	{
		Vector3[] verts = srcMesh.vertices;
		Vector2[] uvs = srcMesh.uv;
		int[] tris = srcMesh.triangles;
		
		// Each grid cell occupies six triangle indices, so the index count divided by 6 gives one
		// box per cell.
		int length = tris.Length / 6;
		Mesh[] meshs = new Mesh[length];	
		
		for (int i = 0; i < length; i++) {
			
			//每一个Mesh碎片的8个顶点
			Vector3[] newVerts = new Vector3[8];
			
			//每一个Mesh的uv
			Vector2[] newUvs = new Vector2[8];
			
			//一个Mesh碎片由12个三角形构成。3*12=36(8个顶点索引)
			int[] newTris = new int[] {
				0, 1, 2, 0, 3, 1,//正面两个三角形
				4, 3, 0, 4, 7, 3,
				6, 7, 4, 6, 5, 7,
				2, 5, 6, 2, 1, 5,
				3, 5, 1, 3, 7, 5,
				4, 2, 6, 4, 0, 2
			};
			
			//源网格中每个小块占6个三角形索引
			int triOffset = i * 6;
			
			//取出一个长方体上的四个顶点( 4个长方形面的顶点)
			newVerts[0].Set(verts[tris[triOffset]].x, verts[tris[triOffset]].y, verts[tris[triOffset]].z);
			newVerts[1].Set(verts[tris[triOffset + 1]].x, verts[tris[triOffset + 1]].y, verts[tris[triOffset + 1]].z);
			newVerts[2].Set(verts[tris[triOffset + 2]].x, verts[tris[triOffset + 2]].y, verts[tris[triOffset + 2]].z);
			newVerts[3].Set(verts[tris[triOffset + 4]].x, verts[tris[triOffset + 4]].y, verts[tris[triOffset + 4]].z);
			
			
			//四个顶点与原物体srcMesh Gameobject 大小一致
			newVerts[0] = Vector3.Scale(newVerts[0], srcScale);
			newVerts[1] = Vector3.Scale(newVerts[1], srcScale);
			newVerts[2] = Vector3.Scale(newVerts[2], srcScale);
			newVerts[3] = Vector3.Scale(newVerts[3], srcScale);
			
			
			//8个顶点的z值分为一半相加，一半不相加 ---- 长方体正面1个left到right的面，2个长宽面---长方体的面z值不变。长方体背后相比较正面加上thickness厚度后，形成了第二个长方形面---长方体面z值变化
			newVerts[4].Set(newVerts[0].x, newVerts[0].y, newVerts[0].z + thick);
			newVerts[5].Set(newVerts[1].x, newVerts[1].y, newVerts[1].z + thick);
			newVerts[6].Set(newVerts[2].x, newVerts[2].y, newVerts[2].z + thick);
			newVerts[7].Set(newVerts[3].x, newVerts[3].y, newVerts[3].z + thick);
			
			//同理，uv值的索引要与verties 的值一一对应
			newUvs[0].Set(uvs[tris[triOffset]].x, uvs[tris[triOffset]].y);
			newUvs[1].Set(uvs[tris[triOffset + 1]].x, uvs[tris[triOffset + 1]].y);
			newUvs[2].Set(uvs[tris[triOffset + 2]].x, uvs[tris[triOffset + 2]].y);
			newUvs[3].Set(uvs[tris[triOffset + 4]].x, uvs[tris[triOffset + 4]].y);
			
			//四个uv值
			newUvs[4].Set(newUvs[0].x, newUvs[0].y);
			newUvs[5].Set(newUvs[1].x, newUvs[1].y);
			newUvs[6].Set(newUvs[2].x, newUvs[2].y);
			newUvs[7].Set(newUvs[3].x, newUvs[3].y);
			
			Mesh mesh = new Mesh();
			mesh.vertices = newVerts;
			mesh.uv = newUvs;
			mesh.triangles = newTris;
			mesh.tangents = null;
			// Normals are cleared, not recalculated.
			mesh.normals = null;
			meshs[i] = mesh;
		}
		
		return meshs;
	}

	
	
	//-------------------------------------------------
	
	/// <summary>
	/// 把mesh生成碎片的索引记录到List中
	/// </summary>
	/// <returns>The mesh connect data.</returns>
	/// <param name="srcMesh">Src mesh.</param>
	public static List<int[]> BreakMeshConnectData(Mesh srcMesh) {
		
		//创建List以记录每个碎片数据
		List<int[]> indexList = new List<int[]>();
		
		//获取Mesh原始三角形索引
		int[] tris = srcMesh.triangles;
		
		//一个顶点坐标点都将用数组的3个值表达，x、y、z皆为此顶点的索引值
		List<Vector3> mTrisIndex = CreatTrisPointIndexList(tris);
		
		//保存碎片的List
		Dictionary<int, List<Vector3>> groupIndexDic = CreatTrisConnentGroup(mTrisIndex);
		
		// Each connected group is reduced to its distinct vertex indices, one array per group.
		foreach (KeyValuePair<int, List<Vector3>> item in groupIndexDic) {
			
			Dictionary<int, bool> keyDic = new Dictionary<int, bool>();
			foreach (Vector3 vec in item.Value) {
				
				//记录每一个碎片的索引
				keyDic[(int)vec.x] = true;
				keyDic[(int)vec.y] = true;
				keyDic[(int)vec.z] = true;
			}
			
			int[] arrayKeys = new int[keyDic.Count];
			
			keyDic.Keys.CopyTo(arrayKeys, 0);
			
			//保存碎片到索引List中
			indexList.Add(arrayKeys);
		}
		
		return indexList;
	}
	
	/// <summary>   
	/// 生成多个互相连接的mesh（将一个mesh打碎成几块相连的块）   
	/// </summary>
	public static List<Mesh> BreakMeshConnectMesh(Mesh srcMesh)
	{
		//创建碎片存储容器List<Mesh>
		List<Mesh> connectGroup = new List<Mesh>();
		
		//srcMesh的三角形顶点索引值
		int[] tris = srcMesh.triangles;
		
		//返回存储的索引值
		List<Vector3> mTrisIndexList = CreatTrisPointIndexList(tris);
		
		//返回三角片中相交的所有点的Dic
		Dictionary<int, List<Vector3>> groupIndexDic = CreatTrisConnentGroup(mTrisIndexList);
		
		
		//获取生成mesh碎片的某相交点的Dicrtionary的key,通过特定的key获取相应的List
		foreach (KeyValuePair<int, List<Vector3>> item in groupIndexDic)
		{
			
			//提取满足某一key的相交点的List
			List<Vector3> points = item.Value;
			
			// triList keeps the group's triangle order for rebuilding faces, while a sorted copy
			// fixes the vertex numbering. For example, triList 5,2,9,2,9,7 sorts to 2,2,5,7,9,9,
			// which maps 2→0, 5→1, 7→2, 9→3, so the triangles become 1,0,3,0,3,2.
			List<int> triList = new List<int>();
			//把满足key相交点的x,y,z值各自存进一个triList中
			foreach (Vector3 vec in points) {
				triList.Add((int)vec.x);
				triList.Add((int)vec.y);
				triList.Add((int)vec.z);
			}
			
			//实例化一个新的索引列表用于存储升序排列的点
			List<int> orderTriArray = new List<int> ();
			//将链表值集合复制到索引列表中
			orderTriArray.AddRange(triList);
			//将索引列表（存储着n个点的坐标值）按照升序进行排列
			orderTriArray.Sort();
			
			//得到索引顶点索引的IndexMap
			Dictionary<int, int> indexMap = GetIndexMap(orderTriArray.ToArray());
			
			//得到顶点个数
			int vertexCount = indexMap.Count;
			
			//原始mesh的顶点数据
			Vector3[] srcVertices = srcMesh.vertices;
			// Normals, uv and tangents are read at each used index, so the source mesh must supply
			// all three per vertex.
			Vector3[] srcNormals = srcMesh.normals;
			Vector2[] srcUv = srcMesh.uv;
			Vector4[] srcTangents = srcMesh.tangents;
			
			Vector3[] newVertices = new Vector3[vertexCount];
			Vector3[] newNormals = new Vector3[vertexCount];
			Vector2[] newUv = new Vector2[vertexCount];
			Vector4[] newTangents = new Vector4[vertexCount];
			
			
			int[] newTriangles = new int[triList.Count];
			
			//遍历字典取出三角形顶点
			foreach (KeyValuePair<int, int> keyvalue in indexMap) {
				
				//重映射顶点
				Vector3 v = srcVertices[keyvalue.Key];
				newVertices[keyvalue.Value] = new Vector3(v.x, v.y, v.z);
				
				Vector3 n = srcNormals[keyvalue.Key];
				newNormals[keyvalue.Value] = new Vector3(n.x, n.y, n.z);
				
				Vector2 u = srcUv[keyvalue.Key];
				newUv[keyvalue.Value] = new Vector2(u.x, u.y);
				
				Vector4 t = srcTangents[keyvalue.Key];
				newTangents[keyvalue.Value] = new Vector4(t.x, t.y, t.z, t.w);
			}
			
			int index = 0;
			foreach (int i in triList) {
				newTriangles[index] = indexMap[i];
				index ++;
			}
			
			
			// Only vertices, uv and triangles are assigned to the piece.
			Mesh mesh = new Mesh();
			mesh.vertices = newVertices;
			mesh.uv = newUv;
			mesh.triangles = newTriangles;
			connectGroup.Add(mesh);
			
		}
		
		return connectGroup;
	}
	
	/// <summary>
	/// 获取所有相交的三角点的Dic
	/// </summary>
	/// <returns>The trisconnent group.</returns>
	/// <param name="srcTrisList">Src tris list.</param>
	private static Dictionary<int, List<Vector3>> CreatTrisConnentGroup(List<Vector3> srcTrisList) {
		
		//分组顺序标示,让最后分成几个碎片（几个mesh网格）顺序访问logo
		int seqNum = 0;
		
		//消重集合
		Dictionary<int, List<Vector3>> loopDic = new Dictionary<int, List<Vector3>>();
		
		//记录临时存放锁合过的碎片的链表（字典Dictionary，keyvalue）
		Dictionary<int, List<Vector3>> groupDic = new Dictionary<int, List<Vector3>>();
		
		//循环三角形碎片的顶点
		for (int i = 0; i < srcTrisList.Count; i++) {
			
			//提取循环列表的一个裁面（Vector）
			Vector3 vec1 = srcTrisList[i];
			
			//当索引已存在且碎片不为null时跳过
			if (loopDic.ContainsKey(i) && loopDic[i] != null) {
				// A triangle already claimed by a group is not used as a new seed.
				continue;
			}
			
			//组队标识
			bool bTri = true;
			
			//用链表记录匹对成功的点集
			List<Vector3> points = new List<Vector3>();
			//兼容mesh索引
			points.Add(vec1);
			
			//循环相交的每一个碎片，且循环自动往后走
			bool bGrown = true;
			while (bGrown) {
			bGrown = false;
			for (int j = i + 1; j < srcTrisList.Count; j++) {
				
				Vector3 vec2 = srcTrisList[j];
				// Triangles already in the group being grown are skipped, which lets the repeat
				// passes end.
				if (loopDic.ContainsKey(j) && loopDic[j] == points) {
					continue;
				}
				
				//同上，初始判断两个碎片的mesh，三个值中的任意一个值是否碰触（相交）
				bool isBloom = false;
				if (vec1.x == vec2.x || vec1.x == vec2.y || vec1.x == vec2.z) {
					isBloom = true;
				} else if (vec1.y == vec2.x || vec1.y == vec2.y || vec1.y == vec2.z) {
					isBloom = true;
				} else if (vec1.z == vec2.x || vec1.z == vec2.y || vec1.z == vec2.z) {
					isBloom = true;
				}
				if (!isBloom) {
					// Beyond the seed, a match with any triangle already in the group counts as
					// shared.
					isBloom = SharesVertex(points, vec2);
				}
				
				//任意一个点相交，组队
				if (isBloom) {
					
					//第一个点只要和其它点碰撞就会有组队标识
					if (bTri && loopDic.ContainsKey(j) && loopDic[j] != null) {
						
						bTri = false;
						
						//暂时保存加一链表
						List<Vector3> isExitInGroup = loopDic[j];
						
						//重组相交链表
						isExitInGroup.AddRange(points);
						
						//重置链表
						points = isExitInGroup;
						
					} else {
						
						//保存到匹对成功的链表中
						points.Add(vec2);
						loopDic[j] = points;
						// A new member may connect triangles that were already passed over, so
						// another scan is needed.
						bGrown = true;
					}
				}
			}
			}
			
			//如果有碰撞相交的点（放图表上）
			if (bTri) {
				
				//key用来匹对碎片编号键值对
				groupDic[seqNum] = points;
				
				seqNum ++;
				
				//顺序访问
				loopDic[i] = points;
			}
		}
		
		return groupDic;
	}
	
	/// <summary>
	/// True when any triangle in the group shares at least one vertex index with tri.
	/// </summary>
	private static bool SharesVertex(List<Vector3> group, Vector3 tri) {
		foreach (Vector3 v in group) {
			if (v.x == tri.x || v.x == tri.y || v.x == tri.z || v.y == tri.x || v.y == tri.y || v.y == tri.z || v.z == tri.x || v.z == tri.y || v.z == tri.z) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 创建Mesh（坐标）的X,Y,Z的坐标（索引）List（整理出一个由坐标点索引组成的集合）
	/// </summary>
	/// <returns>The trispoint index list.</returns>
	/// <param name="srcTris">三角形碎片的顶点坐标.</param>
	private static List<Vector3> CreatTrisPointIndexList(int[] srcTris){
		
		//创建一个存储坐标点<Vector3>的链表集合
		List<Vector3> trisIndexList = new List<Vector3>();
		
		//记录第i个点
		int ordinal = 0;
		
		//数组来装这3个坐标值
		Vector3 vec = new Vector3();
		
		//遍历三角形（索引值）数组
		foreach (int i in srcTris) {
			
			// Counting from 1, so remainder 1, 2 and 0 fill x, y and z in turn. A trailing set of
			// fewer than three indices is never added.
			ordinal ++;
			
			//取余
			int mNum = ordinal % 3;
			
			switch (mNum) {
			 //记录X值的坐标
			 case 1:
					vec.x = i;
					break;
					
					//记录Y值的坐标
			 case 2:
					vec.y = i;
					break;
					
					//记录Z值的坐标
			 case 0:
					vec.z = i;
					break;
			}
			
			//当数组赋值完成后，将此坐标集合存储进链表,并重新创建数组（坐标）
			if (mNum == 0) {
				
				// Indices are stored as floats, which hold integers exactly up to 16,777,216.
				trisIndexList.Add(vec);
				
				vec = new Vector3();	
			}
		}
		
		//返回存储的系列坐标点
		return trisIndexList;
	}
	
}
