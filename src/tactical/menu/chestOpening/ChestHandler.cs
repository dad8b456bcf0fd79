using UnityEngine;
using UnityEngine.UI;

namespace tactical.menu.chestOpening
{
	/// <summary>
	/// Controller of the chest-opening scene. Keeps the keys the player can open chests with;
	/// watching the chest video adds more.
	/// </summary>
	public class ChestHandler : MonoBehaviour
	{
		[SerializeField] private int keys;
		[SerializeField] private Text keysText = null;

		void Start()
		{
			UpdateKeysText();
		}

		/// <summary>
		/// Reward of the chest rewarded video: adds the given number of keys.
		/// </summary>
		public void WatchMovie(int rewardKeys)
		{
			keys += rewardKeys;
			Debug.Log("ChestHandler: Got " + rewardKeys + " keys from video, now " + keys);
			UpdateKeysText();
		}

		private void UpdateKeysText()
		{
			if (keysText != null)
			{
				keysText.text = keys.ToString();
			}
		}
	}
}
