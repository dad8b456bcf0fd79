/*
 * Exercises the leaderboard from sign-in through posting and showing scores, reading every result
 * from the text the game writes to Log. Sign-in goes through the native plugin's game services.
 * The local user's id and name come from environment variables, and the region comes from the
 * current culture. The menu scene registered in the constructor builds the handler and a closed
 * regional panel and stores them in this class's fields. Account manager and handler statics are
 * reset before each test, so a sign-in or a board from one test does not reach the next.
 */
using System;
using System.Globalization;
using tactical.menu;
using tactical.storeandaccount;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Game.Tests
{
	public class LeaderboardTests : TestHost
	{
		private LeaderBoardHandler handler;
		private LeaderBoardPanelHandler panel;

		public LeaderboardTests()
		{
			ResetStatics(typeof(AccountManager), typeof(LeaderBoardHandler));
			EngineHost.SetPlatform(RuntimePlatform.Android);
			// The menu scene after sign-in: the handler (two scores a page) and a closed panel for the regional board.
			EngineHost.RegisterScene("ProgressLoadScene", () => {
				GameObject go = new GameObject("LeaderBoards");
				go.SetActive(false);
				handler = go.AddComponent<LeaderBoardHandler>();
				EngineHost.SetField(handler, "maxResultsPerPage", 2);
				go.SetActive(true);
				panel = new GameObject("RegionalPanel").AddComponent<LeaderBoardPanelHandler>();
				panel.gameObject.SetActive(false);
			});
		}

		// The device's player (id, region) signs in; the first time, the sign-in scene then hands on to the menu.
		private static void SignIn(string id, string culture = "de-DE")
		{
			// Environment variables and culture are process-wide, so the old values are saved and
			// restored in finally, even if sign-in throws.
			CultureInfo oldCulture = CultureInfo.CurrentCulture;
			string oldId = Environment.GetEnvironmentVariable("LOCAL_USER_ID"), oldName = Environment.GetEnvironmentVariable("LOCAL_USER_NAME");
			try
			{
				Environment.SetEnvironmentVariable("LOCAL_USER_ID", id);
				Environment.SetEnvironmentVariable("LOCAL_USER_NAME", id + "Name");
				CultureInfo.CurrentCulture = new CultureInfo(culture);
				NPBinding.GameServices.LocalUser.Authenticate(null);
				Steps(2);
				// The handler exists only after a first sign-in has passed through to the menu
				// scene. Later sign-ins in the same test therefore skip creating another
				// AccountManager.
				if (UnityEngine.Object.FindObjectOfType<LeaderBoardHandler>() == null)
				{
					new GameObject("Account").AddComponent<AccountManager>();
					Steps(3);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("LOCAL_USER_ID", oldId);
				Environment.SetEnvironmentVariable("LOCAL_USER_NAME", oldName);
				CultureInfo.CurrentCulture = oldCulture;
			}
		}

		/// <summary>
		/// Records the log length first and returns only the text written by show and the two
		/// frames after it.
		/// </summary>
		private string Shown(Action show)
		{
			int start = Log.ToString().Length;
			show();
			Steps(2);
			return Log.ToString().Substring(start);
		}

		[Fact]
		public void PostedScoresShowInOrderCentredOnThePlayer()
		{
			SignIn("bob");
			LeaderBoardHandler.PostScore(900);
			Steps(2);
			SignIn("cid");
			LeaderBoardHandler.PostScore(500);
			Steps(2);
			SignIn("ann");
			// ann has no score yet, so opening the panel reports none. Setting scoreToPost and
			// postScore afterwards makes the panel post 300 over the next frames.
			Assert.Contains("Leaderboard: You have no score on this leaderboard", Shown(() => panel.gameObject.SetActive(true)));
			EngineHost.SetField(panel, "scoreToPost", 300L);
			EngineHost.SetField(panel, "postScore", true);
			Steps(3);
			Assert.Contains("Leaderboard: Done posting score on global leaderboard", Log.ToString());

			panel.gameObject.SetActive(false);
			string regional = Shown(() => panel.gameObject.SetActive(true));
			// All three players used the de-DE culture. A two-score page centred on ann at rank 3
			// shows ranks 2 and 3. Removing \r makes the match independent of line endings.
			Assert.Contains("Leaderboard: European Leaderboard (2 scores)\nLeaderboard: 2. cidName 500\nLeaderboard: 3. annName 300\nLeaderboard: Your rank is 3 with 300", regional.Replace("\r", ""));

			// With centring off, the global page starts at the top (ranks 1 and 2), while the
			// player's own line still reads rank 3.
			EngineHost.SetField(handler, "centerScore", false);
			string world = Shown(() => LeaderBoardHandler.ShowLeaderboard(LeaderBoardHandler.LeaderboardType.LEADERBOARD_GLOBAL));
			Assert.Contains("Leaderboard: World Leaderboard (2 scores)\nLeaderboard: 1. bobName 900\nLeaderboard: 2. cidName 500\nLeaderboard: Your rank is 3 with 300", world.Replace("\r", ""));
		}

		[Fact]
		public void BeforeSignInPostingAndShowingDoNothing()
		{
			// Nothing has signed in, so the handler refuses the post and the panel refuses to
			// show, each writing the line asserted below.
			new GameObject("LeaderBoards").AddComponent<LeaderBoardHandler>();
			Steps(2);
			LeaderBoardHandler.PostScore(100);
			new GameObject("RegionalPanel").AddComponent<LeaderBoardPanelHandler>();
			Assert.Contains("Leaderboard: Not signed in, score 100 not posted", Log.ToString());
			Assert.Contains("Leaderboard: Not signed in, nothing to show", Log.ToString());
		}

		[Theory]
		[InlineData("de-DE", -1, "European Leaderboard")]
		[InlineData("pt-BR", -1, "South American Leaderboard")]
		[InlineData("en-AQ", -1, "World Leaderboard")]
		[InlineData("en-AQ", 3, "Asian Leaderboard")]
		public void RegionalBoardFollowsTheStoredChoiceElseTheDeviceRegion(string culture, int stored, string board)
		{
			// A stored value of -1 leaves SelectedRegion unset, so the culture picks the board. A
			// stored 3 replaces en-AQ's world board with the Asian one.
			if (stored >= 0)
				PlayerPrefs.SetInt("SelectedRegion", stored);
			SignIn("ann", culture);
			LeaderBoardHandler.PostScore(100);
			Steps(2);
			Assert.Contains("Leaderboard: Post score 100 for regional leaderboard:" + board, Log.ToString());
			Assert.Contains("Leaderboard: Done posting score on regional leaderboard", Log.ToString());
		}
	}
}
