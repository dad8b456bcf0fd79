// Stand-in for UnityEngine.Cursor and CursorLockMode (Unity engine API): the mouse cursor's visibility and lock state (held only).
namespace UnityEngine
{
	public sealed class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public enum CursorLockMode
	{
		None
	}
}
