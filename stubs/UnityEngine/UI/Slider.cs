// Stand-in for UnityEngine.UI.Slider (Unity engine API): a UI bar; holds its value.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[SerializeField] private float m_Value;

		public virtual float value { get { return m_Value; } set { m_Value = value; } }
	}
}
