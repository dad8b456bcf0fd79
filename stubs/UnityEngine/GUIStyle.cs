// Stand-in for UnityEngine.GUIStyle (Unity engine API): an immediate-mode GUI style; only constructed by the game.
namespace UnityEngine
{
	public sealed class GUIStyle
	{
	}
}
