using System;
using UnityEngine;
using UnityEngine.UI;

namespace tactical.menu
{
	/// <summary>
	/// The weapon store's widgets for the rifle in view: its name, the stat bars with their value
	/// texts, the level bar and the equip button.
	/// </summary>
	[Serializable]
	public class WeaponStoreContainer
	{
		public Text weaponNameText;

		public Slider clipSlider;
		public Text clipLevelText;
		public Slider reloadSlider;
		public Text reloadLevelText;
		public Slider dmgSlider;
		public Text dmgLevelText;
		public Slider zoomSlider;
		public Text zoomLevelText;

		public Slider levelSlider;

		public GameObject equipButton;
		public Text equipText;
	}
}
