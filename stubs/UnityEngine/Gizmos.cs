// Stand-in for UnityEngine.Gizmos (Unity engine API): editor drawing; holds the colour and draws nothing.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
