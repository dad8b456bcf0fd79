using UnityEngine;
using VoxelBusters.NativePlugins;

namespace tactical.menu
{
	public partial class LeaderBoardHandler
	{
		/// <summary>
		/// The player's leaderboard region, a RegionType value from 0 (EUROPE) to 6 (WORLD), kept
		/// in PlayerPrefs. Until the player picks one it follows the device's region, and the
		/// world board when that region has no board of its own.
		/// </summary>
		public static class RegionSelection
		{
			private const string SelectedRegionKey = "SelectedRegion";

			public static int SelectedRegion
			{
				get
				{
					if (PlayerPrefs.HasKey(SelectedRegionKey))
					{
						return PlayerPrefs.GetInt(SelectedRegionKey);
					}

					RegionType localRegion = instance.GetLocalRegion();
					if (localRegion == RegionType.UNKNOWN)
					{
						return (int)RegionType.WORLD;
					}
					return (int)localRegion;
				}
			}
		}

		/// <summary>
		/// Loads the board's scores (maxResultsPerPage of them, set at sign-in) around the player's
		/// own score when centerScore is set and from the top otherwise, and shows them in the log
		/// once they arrive.
		/// </summary>
		private void ShowLeaderboardInternal(LeaderboardType type)
		{
			if (leaderboards == null)
			{
				Debug.Log("Leaderboard: Not signed in, nothing to show");
				return;
			}

			Leaderboard leaderboard = leaderboards[(int)type];

			LoadLeaderboardDelegate loadScores;
			if (centerScore)
			{
				loadScores = leaderboard.LoadPlayerCenteredScores;
			}
			else
			{
				loadScores = leaderboard.LoadTopScores;
			}

			Debug.Log("Leaderboard: Loading scores of " + leaderboard.GlobalIdentifier);

			loadScores((Score[] scores, Score localUserScore, string error) => {
				if (error != null)
				{
					Debug.Log("Leaderboard: Error loading scores of " + leaderboard.GlobalIdentifier + ": " + error);
					return;
				}

				Debug.Log("Leaderboard: " + leaderboard.GlobalIdentifier + " (" + scores.Length + " scores)");
				foreach (Score score in scores)
				{
					Debug.Log("Leaderboard: " + score.Rank + ". " + score.User.Name + " " + score.Value);
				}

				if (localUserScore != null)
				{
					Debug.Log("Leaderboard: Your rank is " + localUserScore.Rank + " with " + localUserScore.Value);
				}
				else
				{
					Debug.Log("Leaderboard: You have no score on this leaderboard");
				}
			});
		}
	}
}
