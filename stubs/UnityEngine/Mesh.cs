// Stand-in for UnityEngine.Mesh (Unity engine API): vertex and triangle arrays; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		internal Vector3[] m_Vertices = new Vector3[0];
		internal int[] m_Triangles = new int[0];

		public Mesh()
		{
		}

		// The arrays are copied in and out, as in Unity.
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); } }

		// Replaces this mesh with all given meshes, each moved by its matrix (sub-meshes are not kept apart).
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<int> triangles = new List<int>();
			foreach (CombineInstance instance in combine)
			{
				Mesh mesh = instance.mesh;
				if (mesh == null)
					continue;
				int offset = vertices.Count;
				Matrix4x4 m = instance.transform;
				foreach (Vector3 vertex in mesh.m_Vertices)
					vertices.Add(m.MultiplyPoint3x4(vertex));
				foreach (int index in mesh.m_Triangles)
					triangles.Add(index + offset);
			}
			m_Vertices = vertices.ToArray();
			m_Triangles = triangles.ToArray();
		}
	}
}
