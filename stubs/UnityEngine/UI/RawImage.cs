// Stand-in for UnityEngine.UI.RawImage (Unity engine API): a UI texture; holds its colour and UV rectangle.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
	}
}
