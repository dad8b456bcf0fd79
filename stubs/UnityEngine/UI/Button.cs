// Stand-in for UnityEngine.UI.Button (Unity engine API): a clickable UI control; holds its state only.
namespace UnityEngine.UI
{
	public class Button : Selectable
	{
	}
}
