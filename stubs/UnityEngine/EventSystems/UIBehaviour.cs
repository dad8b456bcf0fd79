// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity engine API): the MonoBehaviour base of UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
