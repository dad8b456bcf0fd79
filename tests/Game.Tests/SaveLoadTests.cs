/*
 * Checks that player progress survives restarts of the game. Each test loads through the progress
 * scene, changes GamePlayerStats, saves, and then calls Restart. Restart resets the statics, so
 * only the files in DataPath carry anything into the next Load. The local .dat copy and the cloud
 * JSON copy are reconciled by timestamp. Other tests damage the save file or make the cloud sync
 * never answer, and expect an error toast with saving switched off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using SmartLocalization;
using tactical.gamemode;
using tactical.misc.message;
using tactical.persistentstorage;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Game.Tests
{
	public class SaveLoadTests : TestHost
	{
		public SaveLoadTests()
		{
			// Registers the scenes before any test body loads one by name through LoadFirstScene.
			Scenes.RegisterAll();
		}

		/// <summary>
		/// The local save is named after the signed-in user's identifier, so its path is only valid
		/// once GameServices has a local user.
		/// </summary>
		private string UserFile { get { return Path.Combine(DataPath, NPBinding.GameServices.LocalUser.Identifier + ".dat"); } }
		/// <summary>
		/// The cloud copy is a JSON object whose keys the tests edit directly, for example
		/// Timestamp (a ticks string) and PSCashCurrency.
		/// </summary>
		private string CloudFile { get { return Path.Combine(DataPath, "cloud_" + NPBinding.GameServices.LocalUser.Identifier + ".json"); } }

		// A new start of the game: only the files are left, statics as a new process has them.
		private static void Restart(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
		{
			EngineHost.Reset();
			ResetStatics(typeof(GamePlayerStats), typeof(StorageManager), typeof(LocalDataHandler), typeof(CloudDataHandler));
			// The platform is set after the reset. Cloud tests pass Android; the default is a
			// Linux player.
			EngineHost.SetPlatform(platform);
		}

		// Runs the scene that loads the save (or the whole start, as the example does) until loading is over.
		private static void Load(string scene = "ProgressLoadScene")
		{
			EngineHost.LoadFirstScene(scene);
			EngineHost.Step();
			// Waits up to 600 frames for StorageManager to exist and finish loading; the assert
			// below fails the test instead of letting it run on a half-loaded state.
			for (int i = 0; i < 600 && (StorageManager.Instance == null || StorageManager.LoadInProgress); i++)
				EngineHost.Step();
			Assert.False(StorageManager.LoadInProgress);
		}

		private static void StartGame()
		{
			// The first line of the SceneData text asset names the start scene; Trim drops a
			// trailing carriage return.
			Load(Resources.Load<TextAsset>("SceneData").text.Split('\n')[0].Trim());
			Steps(60);
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		}

		private static string Text(string key) { return LanguageManager.Instance.GetTextValue(key); }

		private static string[] ToastMessages()
		{
			// Distinct makes repeated toasts with the same text count once, so the tests can
			// compare against one-element arrays.
			return UnityEngine.Object.FindObjectsOfType<ErrorToast>().Select(t => t.MessageText).Distinct().ToArray();
		}

		private void SaveCash(int cash)
		{
			GamePlayerStats.CashCurrency = cash;
			StorageManager.SaveData2(true);
			// Two frames let the save finish before the files are read.
			Steps(2);
		}

		[Fact]
		public void ProgressSavedInOneRunComesBackInTheNext()
		{
			StartGame();
			Assert.True(File.Exists(Path.Combine(DataPath, "default.dat")));
			Assert.True(File.Exists(UserFile));

			GamePlayerStats.weaponLevels[2] = 4;
			GamePlayerStats.WeaponSelectedID = 2;
			GamePlayerStats.AchivementValueList[1] = 9;
			SaveCash(1250);

			Restart();
			// After the restart, cash is back at its initial 500, so the 1250 below can only have
			// come from the files.
			Assert.Equal(500, GamePlayerStats.CashCurrency);
			StartGame();
			Assert.Equal(1250, GamePlayerStats.CashCurrency);
			// Only index 2 was changed; index 0 keeps its starting level of 1.
			Assert.Equal(new[] { 1, 0, 4, 0, 0, 0 }, GamePlayerStats.weaponLevels);
			Assert.Equal(2, GamePlayerStats.WeaponSelectedID);
			Assert.Equal(9, GamePlayerStats.AchivementValueList[1]);
			// Local and cloud were written by the same save, so their timestamps match.
			Assert.Contains("LoadSave: Local and cloud data have the same timestamp", Log.ToString());
			Assert.DoesNotContain("Storage: No data found", Log.ToString());
		}

		/// <summary>
		/// Cases: cloud an hour newer means cloud cash 4321 wins; cloud an hour older means local
		/// 1250 wins and is pushed to the cloud; cloud older but local data cleared means the cloud
		/// copy is the only one, so 4321 loads.
		/// </summary>
		[Theory]
		[InlineData(1, false, 4321, "Overriding local data")]
		[InlineData(-1, false, 1250, "Overriding cloud data")]
		[InlineData(-1, true, 4321, "Overriding local data")]
		public void InitialSyncKeepsTheNewerCopyInBothPlaces(int cloudHours, bool newDevice, int cash, string log)
		{
			Load();
			SaveCash(1250);
			// Another device changes the cloud copy.
			JsonObject cloud = JsonNode.Parse(File.ReadAllText(CloudFile)).AsObject();
			// Parses the ticks string, shifts it by cloudHours, and writes it back as a ticks
			// string.
			cloud["Timestamp"] = new DateTime(long.Parse((string)cloud["Timestamp"])).AddHours(cloudHours).Ticks.ToString();
			cloud["PSCashCurrency"] = 4321;
			File.WriteAllText(CloudFile, cloud.ToJsonString());
			if (newDevice)
				LocalDataHandler.ClearAllLocalData();

			Restart();
			Load();
			Steps(2);
			Assert.Equal(cash, GamePlayerStats.CashCurrency);
			Assert.Contains("LoadSave: " + log + " with timestamp", Log.ToString());
			// Whichever copy won, the cloud file now holds the same cash.
			Assert.Equal(cash, (int)JsonNode.Parse(File.ReadAllText(CloudFile))["PSCashCurrency"]);

			// The local file holds the same: without a cloud copy it is what loads.
			File.Delete(CloudFile);
			Restart();
			Load();
			Assert.Equal(cash, GamePlayerStats.CashCurrency);
		}

		[Fact]
		public void EmptyListsAndStringsLoadBackEmpty()
		{
			string file = Path.Combine(DataPath, "empty.dat");
			LocalDataHandler.StartSaveData(file);
			LocalDataHandler.SaveDataItem("Kills", new List<int>());
			LocalDataHandler.SaveDataItem("Name", "");
			LocalDataHandler.StopSaveData();

			// Round trip through LocalDataHandler alone, with no scene or StorageManager involved.
			Assert.True(LocalDataHandler.LoadData(file));
			Assert.Empty(LocalDataHandler.GetFieldValue<List<int>>("Kills"));
			Assert.Equal("", LocalDataHandler.GetFieldValue<string>("Name"));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void UnreadableSaveFileShowsErrorAndSavingStaysOff(bool emptied)
		{
			// Loading first creates the user file that is then damaged.
			Load();
			using (FileStream file = File.Open(UserFile, FileMode.Open))
			{
				if (emptied)
					file.SetLength(0);
				else
				{
					file.Position = 5; // inside the first name's cipher text
					file.WriteByte((byte)'#');
				}
			}
			// Remembers the damaged size so a later overwrite would show up.
			long keptBytes = new FileInfo(UserFile).Length;

			Restart();
			Load();
			// Exactly one distinct toast appears, and cash falls back to the initial 500.
			Assert.Equal(new[] { Text("errorLoadingProgress") }, ToastMessages());
			Assert.Equal(500, GamePlayerStats.CashCurrency);

			SaveCash(900);
			Assert.Contains("LoadSave:SaveData2(): Save is disabled", Log.ToString());
			// The refused save leaves the damaged file at its exact size.
			Assert.Equal(keptBytes, new FileInfo(UserFile).Length);
			Steps(400);
			// Some 400 frames after the failed load, the game asks to quit.
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void CloudThatNeverAnswersAsksToRetryAndNoEndsInErrorWithSavingOff()
		{
			// Creates the save files on the default platform before restarting as Android with a
			// cloud sync that never returns.
			Load();
			Restart(RuntimePlatform.Android);
			CloudServices.NeverAnswerNextSynchronise();
			EngineHost.LoadFirstScene("ProgressLoadScene");
			// Turns on the private debug timeout flag after the scene is loaded and before any
			// further frames run.
			EngineHost.SetField(StorageManager.Instance, "dbgSimulateCloudTimeout", true);
			Steps(120);

			CustomDialog dialog = UnityEngine.Object.FindObjectOfType<CustomDialog>();
			Assert.Equal(Text("cloudTimeout"), dialog.MessageText);
			// The timeout dialog pauses the game by setting the time scale to zero.
			Assert.Equal(0f, Time.timeScale);
			dialog.OnButton2Pressed();
			Steps(2);

			// A destroyed Unity object compares equal to null, so this proves the dialog was
			// closed.
			Assert.True(dialog == null);
			Assert.Equal(new[] { Text("serverConnectError") }, ToastMessages());
			Assert.False(StorageManager.LoadInProgress);
			long size = new FileInfo(UserFile).Length;
			SaveCash(900);
			Assert.Contains("LoadSave:SaveData2(): Save is disabled", Log.ToString());
			Assert.Equal(size, new FileInfo(UserFile).Length);
		}
	}
}
