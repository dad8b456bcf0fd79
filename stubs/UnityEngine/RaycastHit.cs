// Stand-in for UnityEngine.RaycastHit (Unity engine API): where a ray met a collider.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
	}
}
