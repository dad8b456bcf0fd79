// Stand-in for UnityEngine.Mesh (Unity engine API): vertex, normal and triangle arrays; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		internal Vector3[] m_Vertices = new Vector3[0];
		internal Vector3[] m_Normals = new Vector3[0];
		internal int[] m_Triangles = new int[0];

		public Mesh()
		{
		}

		// The arrays are copied in and out, as in Unity.
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); } }

		// Replaces this mesh with all given meshes, each moved by its matrix (sub-meshes are not kept apart).
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<Vector3> normals = new List<Vector3>();
			List<int> triangles = new List<int>();
			bool anyNormals = false;
			foreach (CombineInstance instance in combine)
			{
				Mesh mesh = instance.mesh;
				if (mesh == null)
					continue;
				int offset = vertices.Count;
				Matrix4x4 m = instance.transform;
				for (int i = 0; i < mesh.m_Vertices.Length; i++)
				{
					vertices.Add(m.MultiplyPoint3x4(mesh.m_Vertices[i]));
					normals.Add(i < mesh.m_Normals.Length ? m.MultiplyNormal(mesh.m_Normals[i]) : Vector3.zero);
				}
				anyNormals |= mesh.m_Normals.Length > 0;
				foreach (int index in mesh.m_Triangles)
					triangles.Add(index + offset);
			}
			m_Vertices = vertices.ToArray();
			m_Normals = anyNormals ? normals.ToArray() : new Vector3[0];
			m_Triangles = triangles.ToArray();
		}
	}
}
