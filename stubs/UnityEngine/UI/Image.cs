// Stand-in for UnityEngine.UI.Image (Unity engine API): a UI image; holds its colour only.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
	}
}
