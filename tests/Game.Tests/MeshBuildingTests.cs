/*
 * Builds meshes with the game's mesh helpers and checks their vertices and index counts. The guide
 * mask is a large quad with a rectangular hole. A mesh of ten separate triangles is broken into
 * size-capped pieces and into connected vertex groups.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MeshBuildingTests
	{
		[Fact]
		public void GuideMaskCutsAHoleOfTheGivenSizeAtTheGivenPlace()
		{
			Engine.NewWorld();
			GameObject go = new GameObject("mask");
			MeshFilter mf = go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			GuideMask mask = go.AddComponent<GuideMask>();
			mask.SetPosAndSize(10, 20, 100, 60);
			EngineLoop.Frame();
			Vector3[] v = mf.mesh.vertices;
			// v[0] is an outer corner, while v[4] and v[7] are opposite hole corners at half the
			// size (50, 30) from the centre; the position 10, 20 goes to the transform instead of
			// the vertices.
			Assert.Equal(new Vector3(-1500, 1500, 0), v[0]);
			Assert.Equal(new Vector3(-50, 30, 0), v[4]);
			Assert.Equal(new Vector3(50, -30, 0), v[7]);
			// 24 indices make 8 triangles, the frame around the hole.
			Assert.Equal(24, mf.mesh.triangles.Length);
			Assert.Equal(new Vector3(10, 20, 0), go.transform.localPosition);
			mask.SetPosAndSize(0, 0, 200, 60);
			// A second call rebuilds the mesh at once, with no frame between.
			Assert.Equal(new Vector3(100, 30, 0), mf.mesh.vertices[5]);
		}

		[Fact]
		public void BreakMeshSplitsTrianglesIntoPiecesAndConnectedGroups()
		{
			Mesh src = new Mesh();
			List<Vector3> verts = new List<Vector3>();
			List<int> tris = new List<int>();
			for (int i = 0; i < 10; i++)
			{
				verts.Add(new Vector3(i * 10, 0, 0));
				verts.Add(new Vector3(i * 10 + 1, 0, 0));
				verts.Add(new Vector3(i * 10, 1, 0));
				tris.Add(i * 3);
				tris.Add(i * 3 + 1);
				tris.Add(i * 3 + 2);
			}
			src.vertices = verts.ToArray();
			src.normals = verts.ConvertAll(v => Vector3.back).ToArray();
			src.uv = verts.ConvertAll(v => new Vector2(v.x, v.y)).ToArray();
			src.tangents = verts.ConvertAll(v => new Vector4(1, 0, 0, 1)).ToArray();
			src.triangles = tris.ToArray();
			// With a cap of 4, the ten triangles split into pieces of 4, 4 and 2 triangles: 12, 12
			// and 6 indices.
			List<Mesh> pieces = MeshUtils.BreakMesh(src, 4);
			Assert.Equal(new[] { 12, 12, 6 }, pieces.ConvertAll(m => m.triangles.Length).ToArray());
			// Ten separate triangles are ten connected groups of three corners each.
			List<int[]> groups = MeshUtils.BreakMeshConnectData(src);
			Assert.Equal(10, groups.Count);
			Assert.All(groups, g => Assert.Equal(3, g.Length));
		}
	}
}
