using UnityEngine;
using UnityEngine.UI;
using tactical.gamemode;

namespace tactical.softboost
{
	/// <summary>
	/// The soft boost buttons of a level (SoftBoostActivationSniper/Minigun/Gunship); the boosts
	/// are its children and show how many the player has left.
	/// </summary>
	public class SoftBoostActivation : MonoBehaviour
	{
		[SerializeField]
		private Text addMarkersCountText;

		void OnEnable()
		{
			UpdateGUI();
		}

		/// <summary>
		/// Shows the boosts left.
		/// </summary>
		public void UpdateGUI()
		{
			addMarkersCountText.text = GamePlayerStats.AddMarkersCount.ToString();
		}
	}
}
