using UnityEngine;

namespace tactical.gamemode
{
	/// <summary>
	/// Wave (survival) game mode. The player may bail out of a lost wave by watching a
	/// rewarded video; ShowAds reports the outcome here.
	/// </summary>
	public class WaveGameMode : MonoBehaviour
	{
		/// <summary>
		/// The bail-out video was watched to the end: the bail-out succeeds.
		/// </summary>
		public void ShownWholeAd()
		{
			GamePlayerStats.WaveSuccsessfulBailOut = true;
			Debug.Log("WaveGameMode: Bail out granted");
		}

		/// <summary>
		/// The bail-out video was skipped or failed: no bail-out.
		/// </summary>
		public void AdCancelled()
		{
			GamePlayerStats.WaveSuccsessfulBailOut = false;
			Debug.Log("WaveGameMode: Bail out cancelled");
		}
	}
}
