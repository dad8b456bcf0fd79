using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using tactical.persistentstorage;

namespace tactical.gamemode
{
	/// <summary>
	/// The player's profile and progress (scene child "_PlayerStats"). Everything is static.
	/// Fields marked [PersistentState] are found by StorageManager through reflection and saved
	/// under "PS" + field name; their initial values are what a new player starts with. The
	/// other fields describe the level being played and the last wave run, and are set by the
	/// code that starts and runs a level.
	/// </summary>
	public class GamePlayerStats : MonoBehaviour
	{
		//---------------------------------------------------------------------
		// Currencies

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int CashCurrency = 500;

		/// <summary>
		/// Rubies, shown as diamonds in the store.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int RubyCurrency = 10;

		/// <summary>
		/// One energy is spent to restart a level; AccountTimer regenerates it over time.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int EnergyCurrency = 10;

		//---------------------------------------------------------------------
		// Experience, score and stars

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int PlayerLevel = 1;

		/// <summary>
		/// Experience gathered inside the current level (0 up to ExperienceForNextLevel).
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int PlayerExperience = 0;

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static long TotalScore = 0;

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int StarsCollected = 0;

		//---------------------------------------------------------------------
		// Weapons

		/// <summary>
		/// One entry per rifle, indexed by WeaponScriptableObject.weaponID (store order):
		/// 0 = not owned, 1..11 = level. A new player owns the first rifle at level 1.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static List<int> weaponLevels = new List<int>(new int[] { 1, 0, 0, 0, 0, 0 });

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int WeaponSelectedID = 0;

		//---------------------------------------------------------------------
		// Tech levels, each an index into the TechModifiers tables

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int TechBaseDamage = 0;

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int TechClipIncrease = 0;

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int TechEnergyRecovery = 0;

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int TechReloadTime = 0;

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int TechXpMultiplier = 0;

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int TechZoomIncrease = 0;

		//---------------------------------------------------------------------
		// Chapters and levels

		/// <summary>
		/// Chapter of the level being played, counted from 1; it advances when the last level
		/// of the chapter is won.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int ChapterIndex = 1;

		/// <summary>
		/// Level being played inside its chapter, counted from 1.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int LevelIndex = 1;

		/// <summary>
		/// Chapter the player has reached, counted from 1: it goes up by one on the first clear
		/// of a chapter's last level, so ClearedChapters - 1 is the index of the chapter being
		/// finished.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int ClearedChapters = 1;

		/// <summary>
		/// Star record per scene name, "name:bits" entries separated by ';'. The bits hold one
		/// star per byte (see SummaryScreen); a scene never won has none. It starts as ";" (no
		/// entries) because the local save file treats an empty value as corrupted.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static string SceneProgressData = ";";

		/// <summary>
		/// Found secret keys per scene name, "name:bits" entries separated by ';', one bit per key.
		/// Starts as ";" (no entries), as SceneProgressData does.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static string SceneKeyProgressData = ";";

		//---------------------------------------------------------------------
		// Soft boosts

		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int AddMarkersCount = 3;

		//---------------------------------------------------------------------
		// Tutorial

		/// <summary>
		/// Tutorial progress; below 250 the player is still in the tutorial.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int TutorialStage = 0;

		/// <summary>
		/// 1 once the narrated summary tutorial has been shown on this device.
		/// </summary>
		[PersistentState(StorageType.STORAGE_LOCAL)]
		public static int SeenSummaryTutorial = 0;

		//---------------------------------------------------------------------
		// War effort (weekly mission)

		/// <summary>
		/// Week id last received from the score server, -1 before the first.
		/// </summary>
		[PersistentState(StorageType.STORAGE_LOCAL)]
		public static int WarEffortWeekCurrent = -1;

		/// <summary>
		/// Week in which the player last played the war effort, -1 = none.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static int WarEffortWeekPlayed = -1;

		//---------------------------------------------------------------------
		// Achievements and daily missions

		/// <summary>
		/// Progress counter per achievement type, indexed by (int)eAchivementType.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static List<int> AchivementValueList = new List<int>(new int[Enum.GetValues(typeof(eAchivementType)).Length]);

		/// <summary>
		/// Progress counter per daily mission type, indexed by (int)DailyMission.DailyMissionTypes.
		/// </summary>
		[PersistentState(StorageType.STORAGE_CLOUD)]
		public static List<int> DailyMissionValueList = new List<int>(new int[Enum.GetValues(typeof(DailyMission.DailyMissionTypes)).Length]);

		//---------------------------------------------------------------------
		// The level being played (not saved)

		public static int OverallLevelIndex = 0;
		public static bool InLastLevelInChapter = false;
		public static bool InFinalLevelInGame = false;
		public static bool isMiniGunLevel = false;
		public static bool isGunShipLevel = false;
		/// <summary>
		/// Whether restarting the level spends energy.
		/// </summary>
		public static bool CostsEnergy = true;
		/// <summary>
		/// The summary is skipped and the main menu loaded straight away.
		/// </summary>
		public static bool SkipSummary = false;
		/// <summary>
		/// Enemies killed in the level; the summary divides the hit score by it.
		/// </summary>
		public static int TotalEnemiesKilled = 0;
		public static int TutorialTriggerCount = 0;

		//---------------------------------------------------------------------
		// Results of the last wave run (not saved)

		public static int WavesSurvived = 0;
		public static int WaveEnemyKilled = 0;
		public static int WaveSupplyDrop = 0;
		public static int WaveCashGained = 0;
		public static int WaveDiamondGained = 0;
		public static int WaveTechGained = 0;
		public static int WaveAirStrikeGained = 0;
		public static int WaveAddMarkerGained = 0;
		public static int WaveDamageBoostGained = 0;
		public static int WaveWolfPackGained = 0;
		public static int WavePiercingGained = 0;
		public static bool WaveSuccsessfulBailOut = false;

		//---------------------------------------------------------------------
		/// <summary>
		/// Experience needed to go from PlayerLevel to the next level: 100 per level.
		/// </summary>
		public static int ExperienceForNextLevel
		{
			get { return PlayerLevel * 100; }
		}

		public static void AddCash(int amount)
		{
			CashCurrency += amount;
		}

		public static void UseCash(int amount)
		{
			CashCurrency -= amount;
		}

		public static void AddRubies(int amount)
		{
			RubyCurrency += amount;
		}

		public static void UseRubies(int amount)
		{
			RubyCurrency -= amount;
		}

		public static void AddEnergy(int amount)
		{
			EnergyCurrency += amount;
		}

		public static void UseEnergy(int amount)
		{
			EnergyCurrency -= amount;
		}

		public static void AddScore(float score)
		{
			TotalScore += (long)score;
		}

		public static void AddStars(int amount)
		{
			StarsCollected += amount;
		}

		/// <summary>
		/// Adds the experience reward plus the tech bonus (TechModifiers.xpMultiplier), the same
		/// figure the summary shows, and raises PlayerLevel as often as the experience fills a
		/// level. Example: level 1 with 90 XP and a reward of 30 goes to level 2 with 20 XP.
		/// </summary>
		public static void HandleLevelUp(int expReward)
		{
			PlayerExperience += expReward + (int)(expReward * TechModifiers.xpMultiplier[TechXpMultiplier]);
			while (PlayerExperience >= ExperienceForNextLevel)
			{
				PlayerExperience -= ExperienceForNextLevel;
				PlayerLevel++;
				Debug.Log("PlayerStats: Level up, now level " + PlayerLevel);
			}
		}

		/// <summary>
		/// The stored star record of the scene, 0 when it was never won.
		/// </summary>
		public static int GetProgressForScene(string sceneName)
		{
			return GetSceneValue(SceneProgressData, sceneName, 0);
		}

		public static void SetProgressForScene(string sceneName, int progressBits)
		{
			SceneProgressData = SetSceneValue(SceneProgressData, sceneName, progressBits);
		}

		/// <summary>
		/// The bit mask of keys found in the scene, -1 when nothing is stored.
		/// </summary>
		public static int GetKeyProgressForScene(string sceneName)
		{
			return GetSceneValue(SceneKeyProgressData, sceneName, -1);
		}

		public static void SetKeyProgressForScene(string sceneName, int keyBits)
		{
			SceneKeyProgressData = SetSceneValue(SceneKeyProgressData, sceneName, keyBits);
		}

		// Entries are "name:value" separated by ';'. The value follows the last ':' so a scene
		// name may itself hold one.
		private static int GetSceneValue(string data, string sceneName, int missingValue)
		{
			if (!string.IsNullOrEmpty(data))
			{
				string[] entries = data.Split(';');
				for (int i = 0; i < entries.Length; i++)
				{
					int split = entries[i].LastIndexOf(':');
					if (split >= 0 && entries[i].Substring(0, split) == sceneName)
					{
						return int.Parse(entries[i].Substring(split + 1), CultureInfo.InvariantCulture);
					}
				}
			}
			return missingValue;
		}

		private static string SetSceneValue(string data, string sceneName, int value)
		{
			List<string> entries = new List<string>();
			if (!string.IsNullOrEmpty(data))
			{
				string[] oldEntries = data.Split(';');
				for (int i = 0; i < oldEntries.Length; i++)
				{
					int split = oldEntries[i].LastIndexOf(':');
					if (split >= 0 && oldEntries[i].Substring(0, split) != sceneName)
					{
						entries.Add(oldEntries[i]);
					}
				}
			}
			entries.Add(sceneName + ":" + value.ToString(CultureInfo.InvariantCulture));
			return string.Join(";", entries.ToArray());
		}
	}
}
