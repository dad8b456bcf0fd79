// Stand-in for UnityEngine.Light (Unity engine API): holds its intensity; lights nothing.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		[SerializeField] private float m_Intensity = 1f;

		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
	}
}
