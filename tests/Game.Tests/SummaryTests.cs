/*
 * Exercises the post-mission summary screen: how a win, a replay, a wave level or a defeat is
 * shown and rewarded, and where Continue, Restart and Buy Energy lead. The constructor puts the
 * finished mission's state into the static player stats. Build then creates the screen and fills
 * every serialized GameObject or Component field by reflection, enabling the screen last so its
 * startup sees the wiring. Tests step one frame for the screen to work out its results, then step
 * more frames for the rank animation and scene loads.
 */
using System;
using System.Reflection;
using tactical.gamemode;
using tactical.gamemode.sniper;
using tactical.menu;
using tactical.menu.pinch;
using tactical.menu.sniper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SummaryTests : TestHost
	{
		private SummaryScreen screen;
		private GameObject music;
		private LevelRankAnimationDistributer ranks;

		public SummaryTests()
		{
			ResetStatics(typeof(SniperGamePlayer), typeof(MenuManager));
			foreach (string n in new[] { "MainMenu", "ChestOpening", "01Outpost" })
				EngineHost.RegisterScene(n, () => new GameObject(n + "Root"));
			// The mission being summarized is 01Outpost, and Restart reloads it.
			PlayerPrefs.SetString("LastSniperScene", "01Outpost");
			GamePlayerStats.ChapterIndex = 2;
			GamePlayerStats.LevelIndex = 3;
			GamePlayerStats.TechXpMultiplier = 5;
			SniperGamePlayer.IsInSniperLevel = true;
			SniperGamePlayer.WonLevel = true;
			SniperGamePlayer.GameTime = 42.5f;
		}

		// The summary scene as the Inspector wires it, entered from a mission whose music lives on.
		private void Build(params bool[] objectives)
		{
			for (int i = 0; i < objectives.Length; i++)
				SniperGamePlayer.ObjectiveInfo.Add(i, new SummaryScreenInfo { objectiveText = "Goal " + i, isCompleted = objectives[i] });
			music = new GameObject("SummaryAndChestMusic");
			// Marked to survive scene loads, so if it is missing after a defeat's Continue, the
			// screen destroyed it.
			UnityEngine.Object.DontDestroyOnLoad(music);
			new GameObject("MissionTimeText").AddComponent<Text>();
			new GameObject("MissionFailureReasonText").AddComponent<Text>();
			GameObject root = new GameObject("Summary");
			root.SetActive(false);
			screen = root.AddComponent<SummaryScreen>();
			foreach (FieldInfo f in typeof(SummaryScreen).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// An array field is filled with objects of its element type.
				Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				// Only serialized fields, public or marked SerializeField, of a GameObject or
				// Component type are filled; all others keep their defaults.
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
					continue;
				// Three objects are made per field, each named after the field plus its index; an
				// array field gets all three and a single field the first.
				Array a = Array.CreateInstance(t, 3);
				for (int i = 0; i < 3; i++)
					a.SetValue(Make(f.Name + i, t, root.transform), i);
				EngineHost.SetField(screen, f.Name, f.FieldType.IsArray ? a : a.GetValue(0));
			}
			Make("Progress", typeof(Slider), Get<Menu>("loadingScreen").transform);
			// The pop-up and the store start hidden, so tests can tell when they are opened.
			Get<Menu>("popUpBuyEnergyMenu").gameObject.SetActive(false);
			Get<GameObject>("genericDiamondStore").SetActive(false);
			ranks = new GameObject("Ranks").AddComponent<LevelRankAnimationDistributer>();
			ranks.rankSpawnAnhor = ranks.transform;
			ranks.rankContainer = new GameObject("RankContainer");
			ranks.rankObject = new GameObject("Rank");
			ranks.defeatObject = new GameObject("Defeat");
			ranks.fullRankEffect = new GameObject("FullRank");
			root.SetActive(true);
		}

		private static object Make(string name, Type t, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent);
			// AddComponent<T> is built for the runtime type by reflection, because the type is
			// only known as a Type value.
			return t == typeof(GameObject) ? go : typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(go, null);
		}

		private T Get<T>(string field)
		{
			return (T)typeof(SummaryScreen).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(screen);
		}

		/// <summary>
		/// Counts all descendants, active or not, minus one for the parent's own transform.
		/// </summary>
		private static int Count(GameObject parent) { return parent.GetComponentsInChildren<Transform>(true).Length - 1; }

		private string Text(string field) { return Get<Text>(field).text; }

		[Fact]
		public void FirstClearWin()
		{
			GamePlayerStats.TutorialStage = 250;
			GamePlayerStats.InLastLevelInChapter = true;
			GamePlayerStats.SetKeyProgressForScene("01Outpost", 7);
			SniperGamePlayer.bodypartHitCounter.headCounter = 2;
			SniperGamePlayer.bodypartHitCounter.bodyCounter = 1;
			GamePlayerStats.TotalEnemiesKilled = 4;
			GameObject pinches = new GameObject("Pinches");
			pinches.SetActive(false);
			PinchTypeLevelClear clear = pinches.AddComponent<PinchTypeLevelClear>();
			EngineHost.SetField(clear, "missionIndex", 1);
			pinches.AddComponent<PinchSystem>();
			pinches.SetActive(true);
			Build(true, true);
			Steps(1);

			// A time scale of 0 shows that the summary paused the game.
			Assert.Equal(0f, Time.timeScale);
			Assert.True(screen.victoryScreen.activeSelf);
			Assert.Equal("MISSION TIME: 42.500", GameObject.Find("MissionTimeText").GetComponent<Text>().text);
			Assert.Equal(new[] { "Goal 0", "Goal 1" }, Array.ConvertAll(Get<GameObject>("objectiveSummary").GetComponentsInChildren<Text>(true), t => t.text));
			// Key progress 7 for the scene shows as three of three keys found.
			Assert.Equal("3/3", Text("keysFoundText"));
			Assert.Equal("625", Text("totalScoreText"));
			Assert.Equal(0x010101, GamePlayerStats.GetProgressForScene("01Outpost"));
			Assert.Equal(3, GamePlayerStats.StarsCollected);
			Assert.Equal("34", Text("expGainedText"));
			Assert.Equal(700, GamePlayerStats.CashCurrency);
			// Finishing the chapter's last level for the first time moves the chapter index from 2
			// to 3 and the cleared chapter count to 2.
			Assert.True(MenuManager.finishedLevelForFirstTime && MenuManager.clearedNewChapter && clear.Cleared);
			Assert.Equal(3, GamePlayerStats.ChapterIndex);
			Assert.Equal(2, GamePlayerStats.ClearedChapters);

			Steps(20, 0.5f);
			Assert.Equal(3, Count(ranks.rankContainer));
			Assert.NotNull(GameObject.Find("FullRank(Clone)"));
			// 34 experience shows as 0.34 on the bar, to three decimals.
			Assert.Equal(0.34f, Get<Slider>("currentExpBar").value, 3);
			// Watching the ad raises the shown cash gain to 250 and the balance by 50, to 750.
			screen.WatchedAd();
			Assert.Equal("250", Text("cashGainedText"));
			Assert.Equal(750, GamePlayerStats.CashCurrency);
		}

		// A replay merges its stars into the stored record, pays a share of the rewards and shows this run's stars.
		[Theory]
		[InlineData(0x010001, true, 0x010101, 1, 2)]
		[InlineData(0x010101, false, 0x010101, 0, 1)]
		public void RepeatWin(int stored, bool objectiveDone, int record, int newStars, int icons)
		{
			GamePlayerStats.SetProgressForScene("01Outpost", stored);
			Build(objectiveDone);
			Steps(1);
			Assert.Equal(record, GamePlayerStats.GetProgressForScene("01Outpost"));
			Assert.Equal(newStars, GamePlayerStats.StarsCollected);
			// A failed objective's text is wrapped in a color tag; a completed one is plain.
			Assert.Equal(objectiveDone, !Get<GameObject>("objectiveSummary").GetComponentInChildren<Text>().text.StartsWith("<color"));
			// A replay earns 6 experience, where the first clear earned 34, and 50 cash.
			Assert.Equal("6", Text("expGainedText"));
			Assert.Equal("50", Text("cashGainedText"));
			Assert.Equal(550, GamePlayerStats.CashCurrency);
			Steps(20, 0.5f);
			// The rank icons count this run's stars: two with the objective done, one without.
			Assert.Equal(icons, Count(ranks.rankContainer));
		}

		[Theory]
		[InlineData(true, "SUCCESSFUL BAIL-OUT")]
		[InlineData(false, "DEFEATED")]
		public void WaveLevelShowsWaveResults(bool bailOut, string result)
		{
			SniperGamePlayer.IsInWaveLevel = true;
			GamePlayerStats.WaveSuccsessfulBailOut = bailOut;
			Build();
			Steps(1);
			// A wave level shows the wave screen instead of the victory screen, whatever the
			// bail-out result.
			Assert.True(screen.waveScreen.activeSelf && !screen.victoryScreen.activeSelf);
			Assert.Equal(result, Text("ResultText"));
			Assert.Equal("34", Text("ExpEarnedText"));
			Assert.Equal(500, GamePlayerStats.CashCurrency);
		}

		// Continue after a win goes to the chest scene with the music; after a defeat to the menu.
		[Theory]
		[InlineData(true, "ChestOpening")]
		[InlineData(false, "MainMenu")]
		public void Continue(bool won, string scene)
		{
			SniperGamePlayer.WonLevel = won;
			SniperGamePlayer.FailureReason = won ? null : "Hostage killed";
			MenuManager.cameFromMissionPanel = true;
			Build();
			Steps(1);
			Assert.Equal(!won, screen.defeatScreen.activeSelf);
			// The failure reason is shown in upper case, and the text is empty after a win.
			Assert.Equal(won ? "" : "HOSTAGE KILLED", GameObject.Find("MissionFailureReasonText").GetComponent<Text>().text);
			screen.OnContinueButtonPressed();
			Steps(70);
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
			// A destroyed UnityEngine object converts to false, so this checks that the music
			// survived only into the chest scene.
			Assert.Equal(won, (bool)music);
			Assert.True(MenuManager.goDirectlyToMissionPanel);
			// Leaving the summary restores normal time.
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void ContinueFromWarEffortLoadsMenuBehindLoadingScreen()
		{
			MenuManager.cameFromWarEffortPanel = true;
			Build();
			Steps(1);
			screen.OnContinueButtonPressed();
			// After 62 frames the loading screen is open and the summary hidden; 30 more let the
			// menu scene finish loading.
			Steps(62);
			Assert.True(Get<Menu>("loadingScreen").IsOpen);
			Assert.False(Get<GameObject>("summaryRootGameObject").activeSelf);
			Steps(30);
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
			Assert.True(MenuManager.goDirectlyToWarEffortPanel);
		}

		// Restart spends one energy and reloads the mission, or opens the buy-energy pop-up.
		[Theory]
		[InlineData(1, "01Outpost")]
		[InlineData(0, "")]
		public void Restart(int energy, string scene)
		{
			GamePlayerStats.EnergyCurrency = energy;
			Build();
			Steps(1);
			screen.OnRestartButtonPressed();
			Steps(70);
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
			// Energy ends at 0 either way: a restart spends the one unit, and the pop-up case had
			// none.
			Assert.Equal(0, GamePlayerStats.EnergyCurrency);
			Assert.Equal(energy == 0, Get<Menu>("popUpBuyEnergyMenu").gameObject.activeSelf);
		}

		// Ten rubies buy five energy; with fewer the diamond store opens.
		[Theory]
		[InlineData(10, 5, 0)]
		[InlineData(9, 0, 9)]
		public void BuyEnergy(int rubies, int energy, int rubiesLeft)
		{
			GamePlayerStats.EnergyCurrency = 0;
			GamePlayerStats.RubyCurrency = rubies;
			Build();
			Steps(1);
			screen.OnRestartButtonPressed();
			// Buying runs while the buy-energy pop-up opened by the failed restart is up.
			screen.BuyEnergy();
			Steps(1);
			Assert.Equal(energy, GamePlayerStats.EnergyCurrency);
			Assert.Equal(rubiesLeft, GamePlayerStats.RubyCurrency);
			Assert.False(Get<Menu>("popUpBuyEnergyMenu").gameObject.activeSelf);
			Assert.Equal(rubies < 10, Get<GameObject>("genericDiamondStore").activeSelf);
		}
	}
}
