// Stand-in for UnityEngine.Renderer and MeshRenderer (Unity engine API): hold a material; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_Material;

		// Reading material when none is assigned creates and assigns one.
		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
