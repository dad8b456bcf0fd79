// Stand-in for UnityEngine.Material (Unity engine API): holds a colour; no shader.
namespace UnityEngine
{
	public class Material : Object
	{
		internal Material()
		{
		}

		public Color color { get; set; } = Color.white;
	}
}
