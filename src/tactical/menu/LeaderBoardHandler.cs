/*
 * Wraps the native plugin's game services for two leaderboards, one for the player's region and
 * one for the world. On mobile, Awake starts a coroutine that waits for account sign-in, reads the
 * selected region and creates both leaderboards from their global IDs. The static ShowLeaderboard
 * and PostScore calls forward to whichever instance ran Awake last. PostScore reports the same
 * score to both boards, with each report completing through its own asynchronous callback.
 */
using System.Collections;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace tactical.menu
{
	public partial class LeaderBoardHandler : MonoBehaviour
	{
		public enum LeaderboardType
		{
			LEADERBOARD_REGION = 0,
			LEADERBOARD_GLOBAL,
			/// <summary>
			/// The last member is a count that sizes the leaderboards array, not a board itself.
			/// </summary>
			LEADERBOARD_COUNT,
		}

		private enum RegionType
		{
			/// <summary>
			/// The negative values fall outside the ID array, which starts at EUROPE = 0.
			/// </summary>
			UNKNOWN = -2,
			NOT_SET = -1,
			EUROPE,
			NORTH_AMERICA,
			SOUTH_AMERICA,
			ASIA,
			AFRICA,
			AUSTRALIA,
			WORLD
		}

		private RegionType region = RegionType.NOT_SET;

		/// <summary>
		/// The array is indexed by the RegionType values 0–6, so its order must stay aligned with
		/// that enum.
		/// </summary>
		private string[] leaderboardIds = new string[7] {"European Leaderboard", "North American Leaderboard",
			"South American Leaderboard", "Asian Leaderboard", "African Leaderboard", "Australian Leaderboard",
			"World Leaderboard"
		};

		private Leaderboard[] leaderboards;

		[SerializeField]
		private int maxResultsPerPage = 10;

		[SerializeField]
		private bool centerScore = true;

		private delegate void LoadLeaderboardDelegate(Leaderboard.LoadScoreCompletion c);

		private static LeaderBoardHandler instance = null;

		void Awake()
		{
			instance = this;

			if (Application.isMobilePlatform)
			{
				StartCoroutine("InitializeCoroutine");
			}
		}

		IEnumerator InitializeCoroutine()
		{
			// Polls every half second until sign-in; the boards stay null until then, so showing
			// or posting before this finishes does nothing.
			while (!storeandaccount.AccountManager.IsAuthenticated) {
				Debug.Log ("Leaderboard: Waiting for sign-in");
				yield return new WaitForSeconds (0.5f);
			}

			Debug.Log ("Leaderboard: Signed in");

			// The array is created only after sign-in. PostScoreInternal checks it for null to
			// detect this.
			leaderboards = new Leaderboard[(int)LeaderboardType.LEADERBOARD_COUNT];

			// The region comes from the stored selection, not from GetLocalRegion.
			region = (RegionType)RegionSelection.SelectedRegion;

			Debug.Log ("Leaderboard: My region is: " + region);

			SetupLeaderboards ();
		}

		/// <summary>
		/// Maps the continent ID returned for the device locale back to a region. The world board
		/// name and any other value fall to UNKNOWN.
		/// </summary>
		RegionType GetLocalRegion()
		{
			string leaderboardID = misc.RegionHandler.Instance.GetContinentGID(PreciseLocale.GetRegion());

			switch (leaderboardID)
			{
				case "European Leaderboard":
					return RegionType.EUROPE;
				case "North American Leaderboard":
					return RegionType.NORTH_AMERICA;
				case "South American Leaderboard":
					return RegionType.SOUTH_AMERICA;
				case "Asian Leaderboard":
					return RegionType.ASIA;
				case "African Leaderboard":
					return RegionType.AFRICA;
				case "Australian Leaderboard":
					return RegionType.AUSTRALIA;
				default:
					return RegionType.UNKNOWN;
			}
		}

		void SetupLeaderboards()
		{
			// The regional board uses the name at the region's index, and the second board always
			// uses the world name.
			leaderboards[(int)LeaderboardType.LEADERBOARD_REGION] = NPBinding.GameServices.CreateLeaderboardWithGlobalID(leaderboardIds[(int)region]);
			leaderboards[(int)LeaderboardType.LEADERBOARD_GLOBAL] = NPBinding.GameServices.CreateLeaderboardWithGlobalID(leaderboardIds[(int)RegionType.WORLD]);

			leaderboards[(int)LeaderboardType.LEADERBOARD_REGION].MaxResults = maxResultsPerPage;
			leaderboards[(int)LeaderboardType.LEADERBOARD_GLOBAL].MaxResults = maxResultsPerPage;

			// Both boards use the global user scope, so the difference between them comes only
			// from their IDs.
			leaderboards[(int)LeaderboardType.LEADERBOARD_REGION].UserScope = eLeaderboardUserScope.GLOBAL;
			leaderboards[(int)LeaderboardType.LEADERBOARD_GLOBAL].UserScope = eLeaderboardUserScope.GLOBAL;
		}

		public static void ShowLeaderboard(LeaderboardType type)
		{
			instance.ShowLeaderboardInternal(type);
		}

		public static void PostScore(long score)
		{
			instance.PostScoreInternal(score);
		}

		private void PostScoreInternal(long score)
		{
			// This is true before sign-in completes and on non-mobile platforms, where the
			// coroutine never starts.
			if (leaderboards == null)
			{
				Debug.Log ("Leaderboard: Not signed in, score " + score + " not posted");
				return;
			}

			var leaderboard = leaderboards[(int)LeaderboardType.LEADERBOARD_REGION];

			Debug.Log ("Leaderboard: Post score " + score + " for regional leaderboard:" + leaderboard.GlobalIdentifier);

			NPBinding.GameServices.ReportScoreWithGlobalID (leaderboard.GlobalIdentifier, score, (bool success, string error) => {
				if (!success)
				{
					Debug.Log("Leaderboard: Error posting score to regional leaderboard: " + error);
					return;
				}
				Debug.Log("Leaderboard: Done posting score on regional leaderboard");
			});

			leaderboard = leaderboards[(int)LeaderboardType.LEADERBOARD_GLOBAL];

			Debug.Log ("Leaderboard: Post score " + score + " for global leaderboard:" + leaderboard.GlobalIdentifier);

			// The second report starts without waiting for the first, so the two callbacks can
			// arrive in either order.
			NPBinding.GameServices.ReportScoreWithGlobalID (leaderboard.GlobalIdentifier, score, (bool success, string error) => {
				if (!success)
				{
					Debug.Log("Leaderboard: Error posting score to global leaderboard: " + error);
					return;
				}
				Debug.Log("Leaderboard: Done posting score on global leaderboard");
			});
		}
	}
}
