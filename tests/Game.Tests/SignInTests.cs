/*
 * Runs the sign-in flow across the registered scenes on Android. It covers the first-run sign-in
 * prompt, a failed authentication followed by a retry, switching to another account, and waiting
 * out a lost network connection. Each test loads a first scene and steps frames until the expected
 * scene or panel appears, and fails if it never does. The other player's identity comes from the
 * LOCAL_USER_ID environment variable, which the account-change test sets and always clears again.
 */
using System;
using System.IO;
using System.Linq;
using tactical.menu;
using tactical.misc;
using tactical.persistentstorage;
using tactical.storeandaccount;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Game.Tests
{
	public class SignInTests : TestHost
	{
		public SignInTests()
		{
			ResetStatics(typeof(AccountManager), typeof(AccountTimer), typeof(StorageManager), typeof(CloudDataHandler), typeof(LocalDataHandler), typeof(MenuManager));
			Scenes.RegisterAll();
			EngineHost.SetPlatform(RuntimePlatform.Android);
		}

		private static string Scene { get { return SceneManager.GetActiveScene().name; } }

		private static bool Shown(string name) { return GameObject.Find(name) != null; }

		private static bool Shown<T>() where T : Component
		{
			T panel = UnityEngine.Object.FindObjectOfType<T>();
			// A panel counts as shown only when its child named Panel is active, not merely when
			// the component exists.
			return panel != null && panel.transform.Find("Panel").gameObject.activeSelf;
		}

		private static void StepUntil(Func<bool> done)
		{
			// Up to 1800 frames are stepped; the final assertion fails the test if the condition
			// still doesn't hold.
			for (int i = 0; i < 1800 && !done(); i++)
				EngineHost.Step();
			Assert.True(done());
		}

		// The whole start as the example runs it, up to the main menu.
		private static void StartGame()
		{
			EngineHost.LoadFirstScene("ConnectionTestScene");
			// Waits until the main menu is active and its loader object has gone, so the start
			// sequence is over.
			StepUntil(() => Scene == "MainMenu" && UnityEngine.Object.FindObjectOfType<MainMenuLoader>() == null);
		}

		[Fact]
		public void MobileSignInShowsThePromptThenLoadsTheProgress()
		{
			EngineHost.LoadFirstScene("SignInScene");
			StepUntil(() => Shown("SignInMessage"));
			Assert.False(Shown("RetryMessage"));
			Assert.False(AccountManager.IsAuthenticated);

			StepUntil(() => Scene == "ProgressLoadScene");
			Assert.True(AccountManager.IsAuthenticated);
			Assert.Contains("LoadSave: AccountManager: Sign in successful as " + NPBinding.GameServices.LocalUser.Name, Log.ToString());
		}

		[Fact]
		public void FailedSignInShowsTheRetryPromptAndTriesAgain()
		{
			// Only the first authentication fails, so the retry that follows succeeds.
			LocalUser.FailNextAuthentication();
			EngineHost.LoadFirstScene("SignInScene");
			StepUntil(() => Log.ToString().Contains("Sign in failed"));
			Assert.Equal("SignInScene", Scene);

			StepUntil(() => Shown("RetryMessage"));
			Assert.False(Shown("SignInMessage"));
			StepUntil(() => Scene == "ProgressLoadScene");
			Assert.True(AccountManager.IsAuthenticated);
			// Exactly two sign-in attempts are logged: the failed one and the retry.
			Assert.Equal(2, Log.ToString().Split('\n').Count(l => l.Contains("Starting sign in")));
		}

		[Fact]
		public void ChangeAccountSignsOutAndInAsTheOtherPlayer()
		{
			StartGame();
			Environment.SetEnvironmentVariable("LOCAL_USER_ID", "second-player");
			try
			{
				AccountManager.ChangeAccount();
				StepUntil(() => Shown<SignOutPanel>());
				Assert.Equal("SignInScene", Scene);
				Assert.False(AccountManager.IsAuthenticated);

				StepUntil(() => Scene == "MainMenu" && StorageManager.Instance != null && !StorageManager.LoadInProgress);
				string log = Log.ToString();
				// The sign-out must be logged before the last sign-in, proving the account was
				// switched rather than kept.
				Assert.True(log.IndexOf("Sign out successful") < log.LastIndexOf("Sign in successful"));
				Assert.False(Shown<SignInPanel>());
				Assert.Equal("second-player", NPBinding.GameServices.LocalUser.Identifier);
				Assert.True(File.Exists(Path.Combine(DataPath, "second-player.dat")));
			}
			finally
			{
				Environment.SetEnvironmentVariable("LOCAL_USER_ID", null);
			}
		}

		[Theory]
		[InlineData(true, "MainMenu")]
		[InlineData(false, "SignInScene")]
		public void LostConnectionWaitsInConnectionTestSceneUntilRegained(bool afterFirstSync, string next)
		{
			if (afterFirstSync)
				StartGame();
			EngineHost.SetReachability(NetworkReachability.NotReachable);
			if (!afterFirstSync)
				EngineHost.LoadFirstScene("ConnectionTestScene");
			StepUntil(() => Scene == "ConnectionTestScene");
			// 120 more frames confirm that the scene stays put while the network is unreachable
			// and that only one tester object is alive.
			Steps(120);
			Assert.Equal("ConnectionTestScene", Scene);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<NetworkConnectionTester>());

			EngineHost.SetReachability(NetworkReachability.ReachableViaCarrierDataNetwork);
			StepUntil(() => Scene == next);
			// The flag matches whether the game had reached the main menu before the connection
			// was lost, and it decides which scene follows.
			Assert.Equal(afterFirstSync, MenuManager.goDirectlyToMainMenu);
		}
	}
}
