// Stand-in for UnityEngine.MeshFilter (Unity engine API): holds the mesh of its object.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		private Mesh m_Mesh;

		// Reading mesh when none is assigned creates and assigns an empty one.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
					m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}
}
