// Stand-in for UnityEngine.Sprite (Unity engine API): a 2D image asset; only referenced by the game.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}
}
