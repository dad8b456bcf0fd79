using UnityEngine;

namespace tactical.menu.chestOpening
{
	/// <summary>
	/// Controller of the chest-opening scene. Keeps the keys the player can open chests with;
	/// watching the chest video adds more.
	/// </summary>
	public class ChestHandler : MonoBehaviour
	{
		private int keys;

		/// <summary>
		/// Reward of the chest rewarded video: adds the given number of keys.
		/// </summary>
		public void WatchMovie(int rewardKeys)
		{
			keys += rewardKeys;
			Debug.Log("ChestHandler: Got " + rewardKeys + " keys from video, now " + keys);
		}
	}
}
