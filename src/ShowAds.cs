/*
 * Plays Unity Ads video placements and turns a finished view into an in-game reward. Each public
 * Show method that takes a placement name returns at once while clickedAd is set, sends a
 * "Watched_Add" analytics event, remembers the screen or mode object to notify, and returns if the
 * placement isn't ready. Otherwise it sets clickedAd, turns on
 * StorageManager.DisableLoadSaveOnPauseResume and shows the placement with its own result
 * callback. Each callback turns both flags back off and, only on ShowResult.Finished, grants the
 * reward, notifies the stored object and saves, except for the chest reward, which saves nothing
 * here.
 */
using tactical.gamemode;
using tactical.menu;
using tactical.menu.chestOpening;
using tactical.persistentstorage;
using tactical.menu.sniper;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ShowAds : MonoBehaviour
{
    public string zoneId;
	private ChestHandler chestHandler;
    private WaveGameMode waveGameMode;
    private SummaryScreen summaryScreen;
    private MenuManager menuManager;
    private PauseGame pauseGame;
    /// <summary>
    /// Blocks a second ad request until a result callback arrives; ShowDefaultAd hands its
    /// result to HandleShowResult.
    /// </summary>
    private bool clickedAd;

    /// <summary>
    /// Energy added by HandleEnergyShowResult after a finished energy video.
    /// </summary>
    public int rewardEnergyQty = 1;
    /// <summary>
    /// Key count passed to ChestHandler.WatchMovie after a finished chest video.
    /// </summary>
    public int rewardKeysQty = 3;

    void Start()
    {
        // The ads SDK is initialized only on Android or iOS; other platforms skip Initialize
        // entirely.
        if ( Application.platform == RuntimePlatform.Android )
        {
            Advertisement.Initialize ("YOUR_ANDROID_GAME_ID");
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Advertisement.Initialize ("YOUR_IOS_GAME_ID");
        }

		// Looked up once here, so the chest callback rewards whatever ChestHandler existed at
		// Start; the test in that callback covers a scene without one.
		chestHandler = FindObjectOfType<ChestHandler>();
    }

    /// <summary>
    /// Shows the default placement; unlike the named placements it sends no analytics event, leaves
    /// DisableLoadSaveOnPauseResume alone and its callback grants nothing.
    /// </summary>
    public void ShowDefaultAd()
    {
        if (clickedAd) {
            return;
        }
        if (!Advertisement.IsReady())
        {
            Debug.Log("Ads not ready for default zone");
            return;
        }

        // Set only after the readiness check, so a not-ready return still lets a later request
        // through; only a result callback clears it.
        clickedAd = true;
        Advertisement.Show(new ShowOptions { resultCallback = HandleShowResult });
    }

    public void ShowEnergyAd() {
        if (clickedAd) {
            return;
        }

        // The event is sent before the readiness check below, so it is recorded even when the
        // placement isn't ready and nothing is shown.
        string eventName = "Watched_Add";
        var parameter = new Dictionary<string, object>();
        parameter.Add("energyVideo", 1);
        Analytics.CustomEvent(eventName, parameter);

        // Both are looked up on every request; the callback rewards through whichever one exists,
        // preferring the summary screen.
        summaryScreen = FindObjectOfType<SummaryScreen>();
        pauseGame = FindObjectOfType<PauseGame>();
        if (!Advertisement.IsReady("energyVideo")) {
            Debug.Log(string.Format("Ads not ready for zone '{0}'", ("energyVideo")));
            return;
        }

        clickedAd = true;
        var options = new ShowOptions { resultCallback = HandleEnergyShowResult } ;
        // Stays true from here until HandleEnergyShowResult runs, covering the whole time the ad
        // is on screen.
        StorageManager.DisableLoadSaveOnPauseResume = true;
        Advertisement.Show("energyVideo", options);
    }

    public void ShowChestOpeningAd() {
        if(clickedAd) {
            return;
        }
        
        string eventName = "Watched_Add";
        var parameter = new Dictionary<string, object>();
        parameter.Add("chestVideo", 1);
        Analytics.CustomEvent(eventName, parameter);

        if (!Advertisement.IsReady("chestVideo")) {
            Debug.Log(string.Format("Ads not ready for zone '{0}'", ("chestVideo")));
            return;
        }

        clickedAd = true;
        var options = new ShowOptions { resultCallback = HandleChestOpeningShowResult} ;
        StorageManager.DisableLoadSaveOnPauseResume = true;
        Advertisement.Show("chestVideo", options);
    }

    public void ShowBailOutAd(WaveGameMode waveMode) {
        if(clickedAd) {
            return;
        }
        
        string eventName = "Watched_Add";
        var parameter = new Dictionary<string, object>();
        parameter.Add("bailoutVideo", 1);
        Analytics.CustomEvent(eventName, parameter);

        // Stored before the readiness check; the callback reports every outcome to this wave mode.
        waveGameMode = waveMode;

        if (!Advertisement.IsReady("bailoutVideo")) {
            Debug.Log(string.Format("Ads not ready for zone '{0}'", ("bailoutVideo")));
            return;
        }

        clickedAd = true;
        var options = new ShowOptions { resultCallback = HandleBailOutShowResult} ;
        StorageManager.DisableLoadSaveOnPauseResume = true;
        Advertisement.Show("bailoutVideo", options);
    }

    public void ShowSummaryAd(SummaryScreen summary) {
        if(clickedAd) {
            return;
        }
        
        string eventName = "Watched_Add";
        var parameter = new Dictionary<string, object>();
        parameter.Add("summaryVideo", 1);
        Analytics.CustomEvent(eventName, parameter);

        summaryScreen = summary;

        if (!Advertisement.IsReady("summaryVideo")) {
            Debug.Log(string.Format("Ads not ready for zone '{0}'", ("summaryVideo")));
            return;
        }

        clickedAd = true;
        var options = new ShowOptions { resultCallback = HandleSummaryShowResult} ;
        StorageManager.DisableLoadSaveOnPauseResume = true;
        Advertisement.Show("summaryVideo", options);
    }

    public void ShowFreeDiamondAd(MenuManager menu) {
        if(clickedAd) {
            return;
        }
        
        string eventName = "Watched_Add";
        var parameter = new Dictionary<string, object>();
        parameter.Add("freeDiamondVideo", 1);
        Analytics.CustomEvent(eventName, parameter);

        // Kept for the callback, which plays the diamond effect on this menu after a finished
        // view.
        menuManager = menu;

        if (!Advertisement.IsReady("freeDiamondVideo")) {
            Debug.Log(string.Format("Ads not ready for zone '{0}'", ("freeDiamondVideo")));
            return;
        }

        clickedAd = true;
        var options = new ShowOptions { resultCallback = HandleFreeDiamondShowResult} ;
        StorageManager.DisableLoadSaveOnPauseResume = true;
        Advertisement.Show("freeDiamondVideo", options);
    }

    private void HandleEnergyShowResult (ShowResult result)
    {
        // Both flags are cleared before the switch, so any result, including Skipped or Failed,
        // restores storage load/save and lets a new ad be requested.
        StorageManager.DisableLoadSaveOnPauseResume = false;
        clickedAd = false;
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded " + rewardEnergyQty + " credits.");
                GamePlayerStats.AddEnergy(rewardEnergyQty);
                // A summary screen found at request time takes precedence; the pause menu effect
                // plays only when there is none.
                if (summaryScreen != null)  {
                    summaryScreen.WatchedEnergyAd();
                } else if (pauseGame != null) {
                    pauseGame.PlayEnergyEffect();
                }
                // Saves straight after AddEnergy so the granted energy is persisted.
                StorageManager.SaveData2(true);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    private void HandleChestOpeningShowResult(ShowResult result) {
        StorageManager.DisableLoadSaveOnPauseResume = false;
        clickedAd = false;
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded " + rewardKeysQty + " credits.");
                // Unity's object test, so a destroyed or missing ChestHandler gets no keys.
                if(chestHandler) {
                    chestHandler.WatchMovie(rewardKeysQty);
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    private void HandleBailOutShowResult(ShowResult result) {
        StorageManager.DisableLoadSaveOnPauseResume = false;
        clickedAd = false;
        switch (result) {
            case ShowResult.Finished:
                if(waveGameMode) {
                    waveGameMode.ShownWholeAd();
                }
                StorageManager.SaveData2(true);
                break;
            // Skipped and Failed both call AdCancelled, so the wave mode hears back on every
            // result and not only on a finished one.
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                if(waveGameMode) {
                    waveGameMode.AdCancelled();
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                if(waveGameMode) {
                    waveGameMode.AdCancelled();
                }
                break;
        }
    }

    private void HandleSummaryShowResult(ShowResult result) {
        StorageManager.DisableLoadSaveOnPauseResume = false;
        clickedAd = false;
        switch (result) {
            case ShowResult.Finished:
                if(summaryScreen != null) {
                    summaryScreen.WatchedAd();
                }
                StorageManager.SaveData2(true);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }
    
    private void HandleFreeDiamondShowResult(ShowResult result) {
        StorageManager.DisableLoadSaveOnPauseResume = false;
        clickedAd = false;

        switch (result) {
            case ShowResult.Finished:
                // A finished view grants one ruby to the player and plays the effect on the menu
                // passed to ShowFreeDiamondAd.
                GamePlayerStats.AddRubies(1);
                menuManager.PlayFreeDiamondEffect();
                StorageManager.SaveData2(true);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    private void HandleShowResult (ShowResult result)
    {
        // Only clickedAd is reset, since ShowDefaultAd never set the storage flag.
        clickedAd = false;
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded " + 1 + " credits.");
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }
}
