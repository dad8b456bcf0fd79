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
		private GameObject panel;

		public LeaderboardTests()
		{
			ResetStatics(typeof(AccountManager), typeof(LeaderBoardHandler));
			EngineHost.SetPlatform(RuntimePlatform.Android);
			// The menu scene after sign-in: the handler and a closed panel for the regional board.
			EngineHost.RegisterScene("ProgressLoadScene", () => {
				GameObject go = new GameObject("LeaderBoards");
				go.SetActive(false);
				EngineHost.SetField(go.AddComponent<LeaderBoardHandler>(), "maxResultsPerPage", 2);
				go.SetActive(true);
				panel = new GameObject("RegionalPanel");
				panel.SetActive(false);
				panel.AddComponent<LeaderBoardPanelHandler>();
			});
		}

		// The device's player signs in, then the sign-in scene hands on to the menu.
		private static void SignIn(string id, string culture = "de-DE")
		{
			string oldId = Environment.GetEnvironmentVariable("LOCAL_USER_ID");
			string oldName = Environment.GetEnvironmentVariable("LOCAL_USER_NAME");
			CultureInfo oldCulture = CultureInfo.CurrentCulture;
			try
			{
				Environment.SetEnvironmentVariable("LOCAL_USER_ID", id);
				Environment.SetEnvironmentVariable("LOCAL_USER_NAME", id + "Name");
				CultureInfo.CurrentCulture = new CultureInfo(culture);
				NPBinding.GameServices.LocalUser.Authenticate(null);
				Steps(2);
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

		[Fact]
		public void Explore()
		{
			SignIn("ann");
			LeaderBoardHandler.PostScore(300);
			Steps(2);
			SignIn("bob");
			LeaderBoardHandler.PostScore(900);
			Steps(2);
			SignIn("cid");
			LeaderBoardHandler.PostScore(500);
			Steps(2);
			panel.SetActive(true);
			Steps(2);
			EngineHost.SetField(UnityEngine.Object.FindObjectOfType<LeaderBoardHandler>(), "centerScore", false);
			LeaderBoardHandler.ShowLeaderboard(LeaderBoardHandler.LeaderboardType.LEADERBOARD_GLOBAL);
			Steps(2);
			System.IO.File.WriteAllText("/tmp/explore/lb.log", Log.ToString());
		}
	}
}
