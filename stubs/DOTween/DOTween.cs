// Stand-in for the DG.Tweening namespace (DOTween): the game only imports it, and a namespace exists only through a type.
namespace DG.Tweening
{
	internal static class DOTween
	{
	}
}
