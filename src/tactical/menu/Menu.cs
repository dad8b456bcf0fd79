using UnityEngine;
using UnityEngine.UI;

namespace tactical.menu
{
	/// <summary>
	/// A UI panel that is open or closed. Its buttons and sliders are usable only while it is open;
	/// SetMenuItemState applies that to them.
	/// </summary>
	public class Menu : MonoBehaviour
	{
		[SerializeField] private bool isOpen;

		public bool IsOpen
		{
			get { return isOpen; }
			set { isOpen = value; }
		}

		/// <summary>
		/// Makes every item of the menu, inactive ones too, interactable when the menu is open and
		/// not when it is closed.
		/// </summary>
		public void SetMenuItemState()
		{
			foreach (Selectable item in GetComponentsInChildren<Selectable>(true))
			{
				item.interactable = isOpen;
			}
		}
	}
}
