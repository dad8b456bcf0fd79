// Stand-in for UnityEngine.AI.NavMeshPath (Unity engine API): a computed navigation path; holds its corner points.
namespace UnityEngine.AI
{
	public sealed class NavMeshPath
	{
		private Vector3[] m_Corners = new Vector3[0];

		// A copy of the path's corner points, start to end (empty until a path is computed).
		public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
	}
}
