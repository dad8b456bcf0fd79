/*
 * Checks three mesh and camera helpers. CombineMeshes merges its children's meshes into one on its
 * own object and deactivates the children. InvertMeshNormals reverses triangle winding and leaves
 * a single MeshCollider. RenderDepthTexture sets its camera's depth texture mode when enabled.
 */
using tactical.misc;
using tactical.utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MeshTests : TestHost
	{
		private static Mesh Triangles(int count)
		{
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up, Vector3.forward };
			// Four vertices with either one triangle or two triangles sharing vertex 0.
			mesh.triangles = count == 1 ? new[] { 0, 1, 2 } : new[] { 0, 1, 2, 0, 2, 3 };
			return mesh;
		}

		[Fact]
		public void CombineMeshesMergesItsChildrenIntoItsOwnMesh()
		{
			GameObject root = new GameObject("Wall");
			root.SetActive(false);
			root.AddComponent<CombineMeshes>();
			for (int i = 1; i <= 2; i++)
			{
				GameObject part = new GameObject("Part" + i);
				part.transform.SetParent(root.transform);
				part.transform.position = new Vector3(10 * i, 0, 0);
				part.AddComponent<MeshFilter>().sharedMesh = Triangles(i);
			}
			root.SetActive(true);
			EngineHost.Step();

			Mesh combined = root.GetComponent<MeshFilter>().sharedMesh;
			Assert.Equal(8, combined.vertices.Length);
			// Part 2's four vertices follow part 1's, so its indices are shifted by 4. Vertex 5 is
			// part 2's (1,0,0) moved by its offset of 20, giving (21,0,0).
			Assert.Equal(new[] { 0, 1, 2, 4, 5, 6, 4, 6, 7 }, combined.triangles);
			Assert.Equal(new Vector3(21, 0, 0), combined.vertices[5]);
			Assert.True(root.activeSelf);
			Assert.False(root.transform.Find("Part1").gameObject.activeSelf);
		}

		[Fact]
		public void InvertMeshNormalsTurnsTheMeshInsideOutWithAFreshMeshCollider()
		{
			GameObject dome = new GameObject("Dome");
			dome.AddComponent<MeshFilter>().mesh = Triangles(2);
			dome.AddComponent<BoxCollider>();
			InvertMeshNormals invert = dome.AddComponent<InvertMeshNormals>();
			EngineHost.Step();
			invert.Execute();

			// The triangle order and each triangle's winding are reversed: {0,1,2,0,2,3} becomes
			// {3,2,0,2,1,0}. The BoxCollider is replaced by a MeshCollider spanning the mesh's
			// unit extent.
			Assert.Equal(new[] { 3, 2, 0, 2, 1, 0 }, dome.GetComponent<MeshFilter>().mesh.triangles);
			Assert.Single(invert.GetComponents<Collider>());
			Assert.Equal(new Vector3(1, 1, 1), dome.GetComponent<MeshCollider>().bounds.size);
		}

		[Fact]
		public void RenderDepthTextureSetsItsCameraMode()
		{
			GameObject go = new GameObject("Camera");
			go.SetActive(false);
			Camera cam = go.AddComponent<Camera>();
			// The mode is set while the object is inactive. It is checked right after activation
			// with no frame stepped, so it must be applied on enable.
			EngineHost.SetField(go.AddComponent<RenderDepthTexture>(), "mode", DepthTextureMode.DepthNormals);
			go.SetActive(true);
			Assert.Equal(DepthTextureMode.DepthNormals, cam.depthTextureMode);
		}
	}
}
