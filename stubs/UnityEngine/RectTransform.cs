// Stand-in for UnityEngine.RectTransform (Unity engine API): a UI transform with a size; the pivot is its centre.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		[SerializeField] private Vector2 m_SizeDelta;

		// The rectangle in local space, centred on the pivot.
		public Rect rect
		{
			get { return new Rect(-m_SizeDelta.x * 0.5f, -m_SizeDelta.y * 0.5f, m_SizeDelta.x, m_SizeDelta.y); }
		}
	}
}
