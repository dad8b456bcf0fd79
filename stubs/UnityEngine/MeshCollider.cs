// Stand-in for UnityEngine.MeshCollider (Unity engine API): a collider around the mesh of the object's MeshFilter, by its bounds.
namespace UnityEngine
{
	public sealed class MeshCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null || mesh.m_Vertices.Length == 0)
					return base.bounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds b = new Bounds(m.MultiplyPoint3x4(mesh.m_Vertices[0]), Vector3.zero);
				foreach (Vector3 v in mesh.m_Vertices)
					b.Encapsulate(m.MultiplyPoint3x4(v));
				return b;
			}
		}
	}
}
