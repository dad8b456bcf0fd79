/*
 * Tests the achievement and daily-mission counters and BaseAchivement.GetUniqueID. The save test
 * loads progress through ProgressLoadScene, raises a counter twice and saves. It then resets the
 * engine and the storage statics and loads again, to show that the value survives the trip through
 * storage at index 8.
 */
using System;
using System.Globalization;
using DailyMission;
using tactical.gamemode;
using tactical.persistentstorage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AchievementTests : TestHost
	{
		private static void LoadProgress()
		{
			EngineHost.LoadFirstScene("ProgressLoadScene");
			// Steps at most 600 frames until StorageManager exists and has finished loading; the
			// assert after the loop turns a stuck load into a failure instead of a hang.
			for (int i = 0; i < 600 && (StorageManager.Instance == null || StorageManager.LoadInProgress); i++)
				EngineHost.Step();
			Assert.False(StorageManager.LoadInProgress);
		}

		[Fact]
		public void GunCollectedAsTheStoreCountsItIsSavedAtIndexEight()
		{
			Scenes.RegisterAll();
			LoadProgress();

			AchivementPollingStation.instance.IncreaseAchivemenCounter(eAchivementType.GunCollected);
			AchivementPollingStation.instance.IncreaseAchivemenCounter(eAchivementType.GunCollected);
			Assert.Equal(2, GamePlayerStats.AchivementValueList[8]);
			Assert.Contains("Achivement counter GunCollected is now 2", Log.ToString());
			StorageManager.SaveData2(true);
			// Gives the requested save two frames to run before the engine is reset.
			Steps(2);

			EngineHost.Reset();
			// Resetting these statics clears the in-memory counters, so the later value of 2 can
			// only come from the saved data.
			ResetStatics(typeof(GamePlayerStats), typeof(StorageManager), typeof(LocalDataHandler), typeof(CloudDataHandler));
			Assert.Equal(0, GamePlayerStats.AchivementValueList[8]);
			LoadProgress();
			Assert.Equal(2, GamePlayerStats.AchivementValueList[8]);
			Assert.Equal(Enum.GetValues(typeof(eAchivementType)).Length, GamePlayerStats.AchivementValueList.Count);
		}

		[Fact]
		public void DailyMissionCounterRisesPerTypeAsTheSummaryCountsIt()
		{
			DailyMissionPollingStation.instance.IncreaseDailyMissionCounter(DailyMissionTypes.MiniGunPlayed);
			DailyMissionPollingStation.instance.IncreaseDailyMissionCounter(DailyMissionTypes.MissionsPlayed);
			DailyMissionPollingStation.instance.IncreaseDailyMissionCounter(DailyMissionTypes.MissionsPlayed);

			// Index 0 holds MissionsPlayed (2) and index 1 holds MiniGunPlayed (1), so the slots
			// do not follow the order of the calls.
			Assert.Equal(new[] { 2, 1, 0 }, GamePlayerStats.DailyMissionValueList);
			Assert.Contains("Daily mission counter MissionsPlayed is now 2", Log.ToString());
		}

		[Theory]
		[InlineData("")]
		[InlineData("de-DE")]
		public void GetUniqueIdJoinsTimeOfDayAndDate(string cultureName)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Also runs under de-DE to show that the id does not depend on the current culture's
			// formatting.
			CultureInfo.CurrentCulture = new CultureInfo(cultureName);
			DateTime before, after;
			int id;
			do
			{
				before = DateTime.Now;
				id = BaseAchivement.GetUniqueID();
				after = DateTime.Now;
			} while (before.ToString("HHmmss") != after.ToString("HHmmss"));
			CultureInfo.CurrentCulture = culture;

			// In any culture: six digits of time, the month, the first digit of the day.
			Assert.Equal(int.Parse(before.ToString("HHmmssMMdd").Substring(0, 9)), id);
		}
	}
}
