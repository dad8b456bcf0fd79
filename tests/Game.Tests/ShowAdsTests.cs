/*
 * Drives the rewarded-ad component through each result the ad service can report and checks every
 * reward path: energy with the pause menu's effect and a save, chest keys, and a wave bail-out.
 * Each test starts from a fresh Android mission scene built in the constructor. After each request
 * it steps two frames so the result callback runs. From a request until its result, loading and
 * saving on pause and resume is held off, and a second request is refused while one ad is still
 * out.
 */
using System.IO;
using tactical.gamemode;
using tactical.menu;
using tactical.menu.chestOpening;
using tactical.persistentstorage;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
	public class ShowAdsTests : TestHost
	{
		private readonly ShowAds ads;
		private readonly ParticleSystem energyEffect;
		private readonly WaveGameMode wave;

		// A mission scene on Android: storage, the pause menu with its energy effect, a wave mode, a chest handler and the ads.
		public ShowAdsTests()
		{
			ResetStatics(typeof(StorageManager), typeof(LocalDataHandler), typeof(CloudDataHandler));
			EngineHost.SetPlatform(RuntimePlatform.Android);
			new GameObject("Storage").AddComponent<StorageManager>();
			PauseGame pause = new GameObject("Pause").AddComponent<PauseGame>();
			energyEffect = new GameObject("EnergyEffect").AddComponent<ParticleSystem>();
			// The effect starts stopped, so isPlaying shows whether a finished ad started it.
			energyEffect.Stop();
			EngineHost.SetField(pause, "energyEffect", new[] { energyEffect });
			wave = new GameObject("Wave").AddComponent<WaveGameMode>();
			new GameObject("Chest").AddComponent<ChestHandler>();
			ads = new GameObject("Ads").AddComponent<ShowAds>();
			// One frame is stepped so the new components have started before the first request.
			Steps(1);
		}

		/// <summary>
		/// True once a save file for the signed-in player exists under the test data path.
		/// </summary>
		private bool Saved { get { return File.Exists(Path.Combine(DataPath, NPBinding.GameServices.LocalUser.Identifier + ".dat")); } }

		[Fact]
		public void FinishedEnergyAdGivesEnergyPlaysTheEffectAndSaves()
		{
			int energy = GamePlayerStats.EnergyCurrency;
			// No result is set here, so the ad reports a finished view.
			ads.ShowEnergyAd();
			Assert.True(StorageManager.DisableLoadSaveOnPauseResume);
			Steps(2);
			Assert.Equal(energy + 1, GamePlayerStats.EnergyCurrency);
			Assert.True(energyEffect.isPlaying);
			Assert.True(Saved);
			Assert.False(StorageManager.DisableLoadSaveOnPauseResume);
			Assert.Contains("Analytics: custom event Watched_Add {energyVideo=1}", Log.ToString());
		}

		[Theory]
		[InlineData(ShowResult.Skipped, "Video was skipped.")]
		[InlineData(ShowResult.Failed, "Video failed to show.")]
		public void SkippedOrFailedAdGivesNothingAndReleasesTheAds(ShowResult result, string message)
		{
			int energy = GamePlayerStats.EnergyCurrency;
			Advertisement.SetNextResult(result);
			ads.ShowEnergyAd();
			Steps(2);
			Assert.Contains(message, Log.ToString());
			Assert.Equal(energy, GamePlayerStats.EnergyCurrency);
			Assert.False(energyEffect.isPlaying);
			Assert.False(Saved);
			Assert.False(StorageManager.DisableLoadSaveOnPauseResume);

			// The chest ad still succeeds afterwards, which shows that the skipped or failed ad
			// released the ad slot; its log line reports three keys from a start of zero.
			ads.ShowChestOpeningAd();
			Steps(2);
			Assert.Contains("ChestHandler: Got 3 keys from video, now 3", Log.ToString());
		}

		[Theory]
		[InlineData(ShowResult.Finished, true)]
		[InlineData(ShowResult.Failed, false)]
		public void BailOutAdGrantsOrCancelsTheBailOut(ShowResult result, bool granted)
		{
			// The flag starts opposite to the expected outcome, so the assertion proves the ad
			// changed it.
			GamePlayerStats.WaveSuccsessfulBailOut = !granted;
			Advertisement.SetNextResult(result);
			ads.ShowBailOutAd(wave);
			Steps(2);
			Assert.Equal(granted, GamePlayerStats.WaveSuccsessfulBailOut);
			Assert.Contains(granted ? "WaveGameMode: Bail out granted" : "WaveGameMode: Bail out cancelled", Log.ToString());
			// Only a granted bail-out writes the save file.
			Assert.Equal(granted, Saved);
		}

		[Fact]
		public void SecondRequestIsRefusedWhileAnAdIsOut()
		{
			ads.ShowEnergyAd();
			ads.ShowChestOpeningAd();
			Steps(2);
			// Neither the chest ad's analytics event nor its key reward appears, because the
			// energy ad was still out when the chest ad was requested.
			Assert.DoesNotContain("chestVideo", Log.ToString());
			Assert.DoesNotContain("ChestHandler: Got", Log.ToString());
		}

		[Fact]
		public void DefaultAdHandsOnItsResultSoTheNextAdIsShown()
		{
			// The default ad gives no reward, but its result must still release the slot, as the
			// energy reward after it shows.
			ads.ShowDefaultAd();
			Steps(2);
			int energy = GamePlayerStats.EnergyCurrency;
			ads.ShowEnergyAd();
			Steps(2);
			Assert.Equal(energy + 1, GamePlayerStats.EnergyCurrency);
		}
	}
}
