/*
 * Builds and runs the end-of-mission summary. When the scene starts, it freezes time, switches off
 * gameplay objects and extra cameras, and reads the static results left in SniperGamePlayer and
 * GamePlayerStats. From these it fills objective rows, secret-key markers, a body-part score, star
 * progress and experience and cash rewards, and picks a victory, defeat or wave layout. Start
 * writes progress, stars, rewards and chapter changes back into GamePlayerStats and clears the
 * per-run lists it reads, so it must run once per mission. Update animates effects and the
 * experience bar in unscaled time, and the button handlers fade to black before reloading the
 * mission, opening the chest scene or returning to the main menu.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using tactical.sound;
using tactical.misc;
using tactical.gamemode;
using tactical.gamemode.sniper;
using tactical.objectivesystem;
using tactical.markersystem;
using System;
using tactical.objects.vehicles.drone;
using tactical.menu.pinch;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

namespace tactical.menu.sniper
{
    /// <summary>
    /// MonoBehaviour for the summary scene. Its serialized fields are wired in the scene, and every
    /// Text, panel and array here is dereferenced without a null check except where a check is
    /// written.
    /// </summary>
    public class SummaryScreen : MonoBehaviour
    {
        [Header("")]
        [SerializeField] GameObject objectiveSummary;
        [SerializeField] Text expGainedText;
        [SerializeField] Text cashGainedText;
        [SerializeField] Text expWaveGainedText;
        [SerializeField] Text headScoreText;
        [SerializeField] Text bodyScoreText;
        [SerializeField] Text legScoreText;
        [SerializeField] Text armScoreText;
        [SerializeField] Text totalScoreText;
        [SerializeField] Text headCalcScoreText;
        [SerializeField] Text bodyCalcScoreText;
        [SerializeField] Text legCalcScoreText;
        [SerializeField] Text armCalcScoreText;
        [SerializeField] Text shots25Text;
        [SerializeField] Text shots40Text;
        [SerializeField] Text shots105Text;
        [SerializeField] Text waveCashGainedText;
        [SerializeField] Text waveDiamondGainedText;
        [SerializeField] Text waveTechGainedText;
        [SerializeField] GameObject waveAirStrikeGainedObject;
        [SerializeField] GameObject waveAddMarkerGainedObject;
        [SerializeField] GameObject waveDamageBoostGainedObject;
        [SerializeField] GameObject waveWolfPackGainedObject;
        [SerializeField] GameObject wavePiercingGainedObject;
        [SerializeField] Text waveAirStrikeGainedText;
        [SerializeField] Text waveAddMarkerGainedText;
        [SerializeField] Text waveDamageBoostGainedText;
        [SerializeField] Text waveWolfPackGainedText;
        [SerializeField] Text wavePiercingGainedText;
        [SerializeField] Button watchAdButton;
        [SerializeField] ParticleSystem[] extraCashEffect;
        [SerializeField] ParticleSystem[] watchedEnergyAdEffect;
        [SerializeField] Text currentLevelText;
        [SerializeField] Text newLevelText;
        [SerializeField] Slider currentExpBar;
        [SerializeField] Slider newExpBar;
        [SerializeField] Text keysFoundText;
        /// <summary>
        /// Points awarded per hit on each body part. They are multiplied by the hit counters to
        /// build the level score and the per-part score texts.
        /// </summary>
        [Header("Bodypart values: ")]
        [SerializeField]
        int headValue = 1000;
        [SerializeField]
        int bodyValue = 500;
        [SerializeField]
        int legValue = 100;
        [SerializeField]
        int armValue = 100;

        /// <summary>
        /// Reward tuning. Experience and cash grow with chapter and level index, and replays of an
        /// already completed level pay only the given fraction of the first-win amount.
        /// </summary>
        [Header("Rewards: ")]
        [SerializeField]
        float xpChapterValue = 10f;
        [SerializeField]
        float xpLevelValue = 1f;
        [SerializeField]
        float xpPercentageAfterFirstWin = 0.2f;
        [SerializeField]
        float cashChapterValue = 100f;
        /// <summary>
        /// Per-level cash bonus. It has no inline default, so it stays 0 unless set in the
        /// inspector, and then only the chapter term contributes to cash.
        /// </summary>
        [SerializeField]
        float cashLevelValue;
        [SerializeField]
        float cashPercentageAfterFirstWin = 0.25f;

        [Header("Mission Texts:")]
        [SerializeField] Text enemiesKilledText;
        [SerializeField] Text friendlyKilledText;
        [SerializeField] Text shotsFiredText;

        [Header("Wave Info: ")]

        [SerializeField] Text ExpEarnedText;
        [SerializeField] Text waveCompletedText;
        [SerializeField] Text supplyDropText;
        [SerializeField] Text EnemyKilledText;
        [SerializeField] Text ExpearnedText;
        [SerializeField] Text ResultText;
        [SerializeField] Text WaveText;
        [SerializeField] Text SupplyText;
        [SerializeField] Text EnemyText;

        /// <summary>
        /// Secret sprites are indexed directly by the IDs in SniperGamePlayer.SecretIDs, so every
        /// ID must be a valid index into this array.
        /// </summary>
        [SerializeField] Image starsAwarded;
        [SerializeField] Image[] secretSprites;
        [SerializeField] Sprite[] starsSprites;
        [SerializeField] MeshRenderer[] secretMeshes;
        /// <summary>
        /// Set by the energy purchase or energy ad handlers; once true, Update keeps advancing both
        /// energy effects every frame.
        /// </summary>
        bool simulateEnergyEffect;

        /// <summary>
        /// Found in Start and used only on a non-wave win to play the star rank animation.
        /// </summary>
        LevelRankAnimationDistributer levelRankAnimation;
        public GameObject victoryScreen;
        public GameObject defeatScreen;
        public GameObject waveScreen;
        public GameObject returningToMissionPanel;
        /// <summary>
        /// Objects hidden when the summary is skipped and the game goes straight back to the menu.
        /// </summary>
        public GameObject[] gameObjectsToHideWhenSkippingSummary;
        public GameObject sniperScreen;
        public GameObject gunshipScreen;
        public GameObject waveScreenpanel;
        [SerializeField] private GameObject WaveBailedPanel;
        [SerializeField] private GameObject WaveDefeatedPanel;
        [SerializeField] private GameObject summaryRootGameObject;
        [SerializeField] private GameObject SummaryText;

        [SerializeField] GameObject headShotPanel;
        [SerializeField] GameObject torsoShotPanel;
        [SerializeField] GameObject legShotPanel;
        [SerializeField] GameObject armShotPanel;
        [SerializeField] Camera mainCamera;
        [SerializeField] Menu popUpBuyEnergyMenu;
        [SerializeField] Menu loadingScreen;

        [SerializeField] GameObject genericDiamondStore;

        /// <summary>
        /// Cash paid for this win, remembered so WatchedAd can pay a 25% bonus on top. It stays 0
        /// when no cash was paid here.
        /// </summary>
        private int cashRewardGained;
        /// <summary>
        /// Music object looked up by name in Start and destroyed before reloading a mission or
        /// after a loss.
        /// </summary>
        private GameObject soundObject;
        /// <summary>
        /// Handle of the async main-menu load, polled by LoadWait to drive the loading slider.
        /// </summary>
        AsyncOperation async;

        /// <summary>
        /// Guards OnContinueButtonPressed so repeated clicks start only one fade and one scene
        /// load.
        /// </summary>
        bool continuePressed;

        [SerializeField] ParticleSystem backgroundDefeatEffect;
        [SerializeField] ParticleSystem[] backgroundVictoryEffect;
        /// <summary>
        /// Everything is done in one pass: freeze the game, fill every label, update persistent
        /// progress and rewards, choose the layout, and optionally skip straight to the main menu.
        /// </summary>
        void Start()
        {
            // The summary is a menu, so pause state is cleared and the cursor is freed and shown
            // even if gameplay had it locked.
            PauseGame.paused = false;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;

            // Players who have not finished the menu tutorial never see the ad button.
            if (!MenuTutorial.TutorialDoneStatic())
            {
                watchAdButton.gameObject.SetActive(false);
            }

            // Gameplay-scene systems may still be loaded. Each optional one is switched off only
            // if it exists, so the summary works whichever of them are present.
            levelRankAnimation = FindObjectOfType<LevelRankAnimationDistributer>();
            MusicController musicController = FindObjectOfType<MusicController>();
            if (musicController)
            {
                musicController.FadeOutMusic(true);
            }

            SecretDroneController secretDrone = FindObjectOfType<SecretDroneController>();
            if (secretDrone)
            {
                secretDrone.gameObject.SetActive(false);
            }

            FullscreenFader.FadeOut(1);

            PauseGame pauseGame = FindObjectOfType<PauseGame>();
            if (pauseGame)
            {
                pauseGame.gameObject.SetActive(false);
            }


            ObjectiveSystem objSystem = FindObjectOfType<ObjectiveSystem>();
            if (objSystem)
            {
                objSystem.gameObject.SetActive(false);
            }

            MarkerSystem markerSystem = FindObjectOfType<MarkerSystem>();
            if (markerSystem)
            {
                markerSystem.gameObject.SetActive(false);
            }

            // Time is frozen for the whole summary. For this reason Update drives particles and
            // the experience bar with unscaled delta time, and every exit path sets the scale back
            // to 1.
            Camera[] cams = FindObjectsOfType<Camera>();

            TimeScaleManager.SetTimeScale(0);

            // Every camera except the serialized main camera is disabled, matching by hash code,
            // so only the summary camera renders.
            foreach (Camera c in cams)
            {
                if (c.GetHashCode() != mainCamera.GetHashCode())
                {
                    c.enabled = false;
                }
            }

            // Localized labels followed by the raw counters from the run.
            enemiesKilledText.text = LanguageManager.Instance.GetTextValue("M184") + " " + SniperGamePlayer.EnemiesKilled;
            friendlyKilledText.text = LanguageManager.Instance.GetTextValue("M185") + " " + SniperGamePlayer.FriendlyKilled;
            shotsFiredText.text = LanguageManager.Instance.GetTextValue("M186") + " " + SniperGamePlayer.ShotsFired;

            // Shot counts per calibre. The labels are fixed English strings, unlike the localized
            // mission texts above.
            shots25Text.text = "SHOTS FIRED 25 MM: " + SniperGamePlayer.ShotsFired25;
            shots40Text.text = "SHOTS FIRED 40 MM: " + SniperGamePlayer.ShotsFired40;
            shots105Text.text = "SHOTS FIRED 105 MM: " + SniperGamePlayer.ShotsFired105;

            // Found by object name at runtime, so the scene must contain an object called
            // MissionTimeText with a Text component. The time is shown with three decimals.
            Text timeText = GameObject.Find("MissionTimeText").GetComponent<Text>();
            timeText.text = "MISSION TIME: " + string.Format("{0:F3}", SniperGamePlayer.GameTime);

            // Counted before the win check, so a mission ending within 15 seconds raises this
            // achievement counter whether it was won or lost.
            if (tactical.gamemode.sniper.SniperGamePlayer.GameTime <= 15)
            {
                AchivementPollingStation.instance.IncreaseAchivemenCounter(eAchivementType.FinishInLessThen15Seconds);
            }
            // Reset here and set again to true below only when a won level had no stored progress.
            MenuManager.finishedLevelForFirstTime = false;
            soundObject = GameObject.Find("SummaryAndChestMusic");
            if (!SniperGamePlayer.WonLevel)
            {
                // Streak tracking only runs after the menu tutorial and with an enabled pinch
                // system. A loss adds one to the lose streak and zeroes the win streak; a win does
                // the reverse below.
                if (MenuTutorial.TutorialDoneStatic() && PinchSystem.Instance && PinchSystem.Instance.enabled)
                {
                    PinchTypeNumber pinch = PinchSystem.Instance.GetPinch<PinchTypeNumber>(PinchTypeNumber.Kind.LoseStreak);
                    if (pinch != null) pinch.NumCurrent++;

                    pinch = PinchSystem.Instance.GetPinch<PinchTypeNumber>(PinchTypeNumber.Kind.WinStreak);
                    if (pinch != null) pinch.NumCurrent = 0;
                }

                // A failure reason, when present, is shown uppercased in the object named
                // MissionFailureReasonText.
                if (tactical.gamemode.sniper.SniperGamePlayer.FailureReason != null)
                {
                    Text objText = GameObject.Find("MissionFailureReasonText").GetComponent<Text>();
                    objText.text = tactical.gamemode.sniper.SniperGamePlayer.FailureReason.ToUpper();
                }
            }
            else
            {
                if (MenuTutorial.TutorialDoneStatic() && PinchSystem.Instance && PinchSystem.Instance.enabled)
                {
                    PinchTypeNumber pinch = PinchSystem.Instance.GetPinch<PinchTypeNumber>(PinchTypeNumber.Kind.WinStreak);
                    if (pinch != null) pinch.NumCurrent++;

                    pinch = PinchSystem.Instance.GetPinch<PinchTypeNumber>(PinchTypeNumber.Kind.LoseStreak);
                    if (pinch != null) pinch.NumCurrent = 0;
                }
            }

            // Starts true and turns false on the first incomplete objective; it later decides the
            // objectives-completed star.
            GameObject objective = null;
            bool completedAllObjective = true;
            SortedList objectiveInfoList = SniperGamePlayer.ObjectiveInfo;
            for (int i = 0; i < objectiveInfoList.Count; i++)
            {
                SummaryScreenInfo objectiveInfo = (SummaryScreenInfo)objectiveInfoList.GetByIndex(i);
                // One row prefab from Resources is created under the objective list for each
                // entry, in the sorted order of the list.
                objective = (GameObject)Instantiate(Resources.Load("Menu/MissionSummaryObjectiveRow"), Vector3.zero, Quaternion.identity, objectiveSummary.transform);
                objective.transform.localPosition = Vector3.zero;

                Text txt = objective.GetComponentInChildren<Text>();

                // Incomplete objectives get a fully transparent image and grey rich-text
                // colouring; completed ones keep the plain text.
                if (!objectiveInfo.isCompleted)
                {
                    completedAllObjective = false;
                    SetImageAlpha(objective.GetComponentInChildren<Image>(), 0f);
                    txt.text = "<color=#C6C6C6FF>" + objectiveInfo.objectiveText;
                    txt.text += "</Color>";
                }
                else
                {
                    txt.text = objectiveInfo.objectiveText;
                }
            }
            // Cleared after use so the next mission starts with an empty objective list.
            SniperGamePlayer.ObjectiveInfo.Clear();
            BitArray flagBitArray;
            // Stored key flags for the last played scene; bit i marks key i as found. A value of
            // -1 means nothing is stored, and then a 24-bit array of zero bytes makes every key
            // read as not found.
            System.Int32 storedKeys = GamePlayerStats.GetKeyProgressForScene(PlayerPrefs.GetString("LastSniperScene"));
            if (storedKeys != -1)
            {
                flagBitArray = new BitArray(System.BitConverter.GetBytes(storedKeys));
            }
            else
            {
                flagBitArray = new BitArray(new byte[3]);
            }
            int keysFoundCount = 0;
            // Found keys show at full opacity and missing ones at quarter opacity. The count is
            // shown out of a fixed total of 3 and must reach exactly 3 for the keys star.
            for (int i = 0; i < secretMeshes.Length; i++)
            {
                if (flagBitArray.Get(i) == true)
                {
                    secretMeshes[i].material.color = new Color(1f, 1f, 1f, 1f);
                    keysFoundCount++;
                }
                else
                {
                    secretMeshes[i].material.color = new Color(1f, 1f, 1f, 0.25f);
                }
            }
            keysFoundText.text = keysFoundCount.ToString() + "/3";

            // Secrets picked up during this run are made fully opaque while keeping their colour.
            for (int i = 0; i < SniperGamePlayer.SecretIDs.Count; i++)
            {

                secretSprites[(SniperGamePlayer.SecretIDs[i])].color = new Color(secretSprites[(SniperGamePlayer.SecretIDs[i])].color.r, secretSprites[(SniperGamePlayer.SecretIDs[i])].color.g, secretSprites[(SniperGamePlayer.SecretIDs[i])].color.b, 1);
            }

            // Divisor for the score, forced to at least 1 so the division below never divides by
            // zero.
            float totalKilled = 1;
            if (GamePlayerStats.TotalEnemiesKilled > 0)
            {
                totalKilled = GamePlayerStats.TotalEnemiesKilled;
            }
            // Average hit points per kill. For example, 2 head hits and 1 body hit with 3 total
            // kills gives (2*1000 + 1*500) / 3 = 833.33, stored as 833 further down.
            float levelScore = (((SniperGamePlayer.bodypartHitCounter.headCounter) * headValue + (SniperGamePlayer.bodypartHitCounter.bodyCounter) * bodyValue + (SniperGamePlayer.bodypartHitCounter.legCounter) * legValue + (SniperGamePlayer.bodypartHitCounter.armCounter) * armValue)) / totalKilled;
            // A zero or negative result, for example a run with no counted hits, falls back to a
            // fixed score of 500.
            if (levelScore <= 0)
            {
                levelScore = 500;
            }
            // Levels that are neither sniper nor wave levels get a fixed score of 1000, and the
            // body-part breakdown panels are hidden because they do not apply.
            if (!SniperGamePlayer.IsInSniperLevel && !SniperGamePlayer.IsInWaveLevel)
            {
                levelScore = 1000;
                headShotPanel.SetActive(false);
                torsoShotPanel.SetActive(false);
                legShotPanel.SetActive(false);
                armShotPanel.SetActive(false);
            }
            levelScore = (int)levelScore;
            // Each part shows its product and the multiplication that produced it, for example "2
            // * 1000" and 2000.
            headScoreText.text = ((SniperGamePlayer.bodypartHitCounter.headCounter) * headValue).ToString();
            headCalcScoreText.text = SniperGamePlayer.bodypartHitCounter.headCounter.ToString() + " * " + headValue.ToString();
            bodyScoreText.text = ((SniperGamePlayer.bodypartHitCounter.bodyCounter) * bodyValue).ToString();
            bodyCalcScoreText.text = SniperGamePlayer.bodypartHitCounter.bodyCounter.ToString() + " * " + bodyValue.ToString();
            legScoreText.text = ((SniperGamePlayer.bodypartHitCounter.legCounter) * legValue).ToString();
            legCalcScoreText.text = SniperGamePlayer.bodypartHitCounter.legCounter.ToString() + " * " + legValue.ToString();
            armScoreText.text = ((SniperGamePlayer.bodypartHitCounter.armCounter) * armValue).ToString();
            armCalcScoreText.text = SniperGamePlayer.bodypartHitCounter.armCounter.ToString() + " * " + armValue.ToString();

            totalScoreText.text = ((int)levelScore).ToString();

            Debug.Log(" levelScore " + levelScore);

            //Exp reward
            currentLevelText.text = GamePlayerStats.PlayerLevel.ToString();
            newLevelText.text = (GamePlayerStats.PlayerLevel + 1).ToString();

            FullscreenFader.FadeOut(1f);

            // Reset before the win branch, which sets it again only for a first clear of a
            // chapter's last level.
            MenuManager.clearedNewChapter = false;
            if (SniperGamePlayer.WonLevel)
            {
                // Exactly one daily-mission counter is raised per win. The minigun check comes
                // first, so a level flagged as both minigun and gunship counts as minigun.
                if (GamePlayerStats.isMiniGunLevel)
                {
                    AchivementPollingStation.instance.IncreaseAchivemenCounter(eAchivementType.MiniGunMissionPlayed);
                    DailyMissionPollingStation.instance.IncreaseDailyMissionCounter(DailyMission.DailyMissionTypes.MiniGunPlayed);
                }
                else if (GamePlayerStats.isGunShipLevel)
                {
                    AchivementPollingStation.instance.IncreaseAchivemenCounter(eAchivementType.GunMissonPlayed);
                    DailyMissionPollingStation.instance.IncreaseDailyMissionCounter(DailyMission.DailyMissionTypes.GunShipPlayed);
                }
                else
                {
                    DailyMissionPollingStation.instance.IncreaseDailyMissionCounter(DailyMission.DailyMissionTypes.MissionsPlayed);
                }
                for (int i = 0; i < backgroundVictoryEffect.Length; i++)
                {
                    if (backgroundVictoryEffect[i] != null)
                    {
                        backgroundVictoryEffect[i].gameObject.SetActive(true);
                    }
                }

                // Analytics event for a completed level, tagged with the overall level index.
                string eventName = "level_complete";
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("level_index", GamePlayerStats.OverallLevelIndex);
                Analytics.CustomEvent(eventName, eventData);
                GamePlayerStats.AddScore(levelScore);

                victoryScreen.SetActive(true);
                defeatScreen.SetActive(false);
                waveScreen.SetActive(false);
                SummaryText.SetActive(true);

                string sceneKey = PlayerPrefs.GetString("LastSniperScene");

                // Every stored win record includes the objective-found bit (bit 16), so a stored
                // value of 0 means this scene has no earlier recorded win, which marks a first
                // clear.
                int prevBits = GamePlayerStats.GetProgressForScene(sceneKey);
                
                if (prevBits == 0)
                {
                    MenuManager.finishedLevelForFirstTime = true;
                    MenuManager.lastSceneName = sceneKey;

                    //Pinch mission clear
                    if (PinchSystem.Instance && PinchSystem.Instance.enabled)
                    {
                        // The pinch mission index is the run of digits at the start of the scene
                        // key; for example, a key starting with "12" gives 12. A key with no
                        // leading digits fails TryParse and skips this pinch.
                        string leadingNumberInSceneKey = Regex.Match(sceneKey, @"^\d+").Value;
                        int pinchMissionIndex;
                        if (int.TryParse(leadingNumberInSceneKey, out pinchMissionIndex))
                        {
                            PinchTypeLevelClear pinch = PinchSystem.Instance.GetPinch<PinchTypeLevelClear>(pinchMissionIndex);
                            if (pinch)
                            {
                                pinch.Cleared = true;
                            }
                        }
                    }

                    if(GamePlayerStats.InLastLevelInChapter)
                    {
                        //Pinch mission -cleared chapter
                        if (PinchSystem.Instance && PinchSystem.Instance.enabled)
                        {
                            // The chapter pinch is looked up with the cleared-chapter count before
                            // it is incremented, so the first chapter cleared uses index 0.
                            PinchTypeChapterClear pinch = PinchSystem.Instance.GetPinch<PinchTypeChapterClear>(GamePlayerStats.ClearedChapters - 1);
                            if (pinch) pinch.Cleared = true;
                        }

                        GamePlayerStats.ClearedChapters += 1;
                        Debug.Log("We have progressed to a new chapter! " + GamePlayerStats.ClearedChapters);
                    }
                }
                else
                {
                    MenuManager.finishedLevelForFirstTime = false;
                }

                // Winning always earns the first star. The other two need all objectives completed
                // and all three keys found.
                int starObjectiveFound = 1;
                int starObjectiveCompleted = completedAllObjective ? 1 : 0;
                int starKeysFound = (keysFoundCount == 3) ? 1 : 0;

                // Stars are packed one per byte: found in bits 16-23, objectives completed in bits
                // 8-15 and keys in bits 0-7. A win with all objectives but not all keys gives
                // 0x10100.
                int bits = 0;
                bits |= (starObjectiveFound << 16);
                bits |= (starObjectiveCompleted << 8);
                bits |= (starKeysFound);

                //summary screen
                int storedObjectiveFound = ((prevBits >> 16) & 0xff);
                int storedObjectiveCompleted = ((prevBits >> 8) & 0xff);
                int storedKeysFound = ((prevBits >> 0) & 0xff);

                // Merges the new stars with the stored record so a star once earned is never lost.
                // Stored 0x10001 plus a run scoring 0x10100 gives 0x10101.
                int computedBest = 0;
                computedBest |= (starObjectiveFound << 16);
                computedBest |= ((storedObjectiveCompleted == 0) ? (starObjectiveCompleted << 8) : (storedObjectiveCompleted << 8));
                computedBest |= ((storedKeysFound == 0) ? (starKeysFound) : (storedKeysFound));

                if(!SniperGamePlayer.IsInWaveLevel)
                {
                    // The rank animation receives both the merged record and this run's stars, and
                    // shows one icon for each star earned in this run.
                    levelRankAnimation.Init(computedBest, bits);
                }

                GamePlayerStats.SetProgressForScene(sceneKey, computedBest);

                // Stars are added to the total only where the stored record had none, so replays
                // never pay the same star twice. Adding 0 occurs when this run also missed that
                // star.
                if (storedObjectiveFound == 0)
                {
                    GamePlayerStats.AddStars(starObjectiveFound);
                }
                if (storedObjectiveCompleted == 0)
                {
                    GamePlayerStats.AddStars(starObjectiveCompleted);
                }
                if (storedKeysFound == 0)
                {
                    GamePlayerStats.AddStars(starKeysFound);
                }

                // Read before any experience is granted, so both bars below are scaled by the
                // requirement that held when the summary opened.
                long expNeeded = GamePlayerStats.ExperienceForNextLevel;

                // With the defaults, chapter 2 and level 5 give 2*10 + 5*1 = 25 XP on a first
                // clear, and a replay gives (int)(25 * 0.2) = 5.
                int xpReward = (int)(GamePlayerStats.ChapterIndex * xpChapterValue + GamePlayerStats.LevelIndex * xpLevelValue);

                if (MenuManager.finishedLevelForFirstTime)
                {
                    SniperGamePlayer.ExpReward = xpReward;
                    if (GamePlayerStats.InLastLevelInChapter)
                    {
                        MenuManager.clearedNewChapter = true;
                    }
                }
                else
                {
                    SniperGamePlayer.ExpReward = (int)(xpReward * xpPercentageAfterFirstWin);
                }

                // With the defaults, chapter 2 gives 2*100 = 200 cash on a first clear, since the
                // per-level value is 0, and a replay gives (int)(200 * 0.25) = 50.
                int cashReward = (int)(GamePlayerStats.ChapterIndex * cashChapterValue + GamePlayerStats.LevelIndex * cashLevelValue);

                if (MenuManager.finishedLevelForFirstTime)
                {
                    SniperGamePlayer.CashReward = cashReward;
                }
                else
                {
                    SniperGamePlayer.CashReward = (int)(cashReward * cashPercentageAfterFirstWin);
                }

                // Displayed experience includes the tech bonus. With an ExpReward of 50 and a
                // multiplier of 0.2, this gives 50 + 10 = 60. HandleLevelUp below is passed the
                // base ExpReward, not this value.
                int fixedExpReward = SniperGamePlayer.ExpReward + (int)(SniperGamePlayer.ExpReward * TechModifiers.xpMultiplier[GamePlayerStats.TechXpMultiplier]);

                // Experience and cash are granted here only for non-wave levels that are not
                // skipping the summary. Otherwise only the wave experience label is filled.
                if ((!SniperGamePlayer.IsInWaveLevel) && (!GamePlayerStats.SkipSummary))
                {
                    GamePlayerStats.HandleLevelUp(SniperGamePlayer.ExpReward);
                    expGainedText.text = (fixedExpReward).ToString().ToUpper();


                    int cashEarned = SniperGamePlayer.CashReward;
                    GamePlayerStats.AddCash(cashEarned);
                    cashRewardGained = cashEarned;
                    cashGainedText.text = cashEarned.ToString().ToUpper();
                }
                else
                {
                    expWaveGainedText.text = (fixedExpReward).ToString().ToUpper();
                }


                // The current bar starts where experience stood before the displayed gain, and
                // Update grows it toward the new bar. With 1000 needed, 600 now and a gain of 150,
                // it goes from 0.45 to 0.6.
                currentExpBar.value = (float)(GamePlayerStats.PlayerExperience - fixedExpReward) / (float)expNeeded;
                newExpBar.value = (float)(GamePlayerStats.PlayerExperience) / (float)expNeeded;
                currentLevelText.text = GamePlayerStats.PlayerLevel.ToString();
                newLevelText.text = (GamePlayerStats.PlayerLevel + 1).ToString();

                // The chapter index advances after rewards are computed, so this win is still paid
                // at the old chapter. The final level in the game and wave levels never advance
                // it.
                if (GamePlayerStats.InLastLevelInChapter && (!SniperGamePlayer.IsInWaveLevel) && !GamePlayerStats.InFinalLevelInGame)
                {
                    GamePlayerStats.ChapterIndex++;
                    AchivementPollingStation.instance.IncreaseAchivemenCounter(eAchivementType.ChapterFinished);
                }
            }
            else
            {

                // On defeat both bars show the same value, so Update has nothing to animate, and
                // the wave experience label reads 0.
                victoryScreen.SetActive(false);
                defeatScreen.SetActive(true);
                waveScreen.SetActive(false);
                SummaryText.SetActive(true);

                currentExpBar.value = (float)(GamePlayerStats.PlayerExperience) / (float)(GamePlayerStats.ExperienceForNextLevel);
                newExpBar.value = currentExpBar.value;
                currentLevelText.text = GamePlayerStats.PlayerLevel.ToString();
                newLevelText.text = (GamePlayerStats.PlayerLevel + 1).ToString();

                expWaveGainedText.text = "0";

                backgroundDefeatEffect.gameObject.SetActive(true);
            }

            // Wave levels override whatever victory or defeat layout was chosen above and show
            // wave-specific counters. Experience is computed again from SniperGamePlayer.ExpReward
            // whatever the outcome.
            if (SniperGamePlayer.IsInWaveLevel)
            {
                victoryScreen.SetActive(false);
                defeatScreen.SetActive(false);
                waveScreen.SetActive(true);
                SummaryText.SetActive(false);
                sniperScreen.SetActive(false);
                gunshipScreen.SetActive(false);
                waveScreenpanel.SetActive(true);
               
                waveAirStrikeGainedObject.SetActive(true);
                waveAirStrikeGainedText.text = (GamePlayerStats.WaveAirStrikeGained).ToString();
                waveAddMarkerGainedObject.SetActive(true);
                waveAddMarkerGainedText.text = (GamePlayerStats.WaveAddMarkerGained).ToString();
                waveDamageBoostGainedObject.SetActive(true);
                waveDamageBoostGainedText.text = (GamePlayerStats.WaveDamageBoostGained).ToString();
                waveWolfPackGainedObject.SetActive(true);
                waveWolfPackGainedText.text = (GamePlayerStats.WaveWolfPackGained).ToString();
                wavePiercingGainedObject.SetActive(true);
                wavePiercingGainedText.text = (GamePlayerStats.WavePiercingGained).ToString();
                int fixedExpReward = SniperGamePlayer.ExpReward + (int)(SniperGamePlayer.ExpReward * TechModifiers.xpMultiplier[GamePlayerStats.TechXpMultiplier]);

                waveCashGainedText.text = GamePlayerStats.WaveCashGained.ToString();
                waveDiamondGainedText.text = GamePlayerStats.WaveDiamondGained.ToString();
                waveTechGainedText.text = GamePlayerStats.WaveTechGained.ToString();
                waveCompletedText.text = GamePlayerStats.WavesSurvived.ToString();
                EnemyKilledText.text = GamePlayerStats.WaveEnemyKilled.ToString();
                supplyDropText.text = GamePlayerStats.WaveSupplyDrop.ToString();
                ExpEarnedText.text = fixedExpReward.ToString().ToUpper();
                WaveText.text = LanguageManager.Instance.GetTextValue("M291");
                SupplyText.text = LanguageManager.Instance.GetTextValue("M292");
                EnemyText.text = LanguageManager.Instance.GetTextValue("M293");
                // The result text and panel depend on whether the player bailed out successfully
                // or was defeated.
                if (GamePlayerStats.WaveSuccsessfulBailOut)
                {
                    ResultText.text = LanguageManager.Instance.GetTextValue("M289");
                    WaveBailedPanel.SetActive(true);
                }
                else
                {
                    ResultText.text = LanguageManager.Instance.GetTextValue("M288");
                    WaveDefeatedPanel.SetActive(true);
                }

            }
            else if (SniperGamePlayer.IsInSniperLevel)
            {
                // Non-wave levels show either the sniper or the gunship breakdown, and any level
                // that is not a sniper level counts as gunship here.
                sniperScreen.SetActive(true);
                gunshipScreen.SetActive(false);
                waveScreenpanel.SetActive(false);
                SummaryText.SetActive(true);
            }
            else
            {
                sniperScreen.SetActive(false);
                gunshipScreen.SetActive(true);
                waveScreenpanel.SetActive(false);
                SummaryText.SetActive(true);
            }
            // Per-run data is cleared so it does not carry into the next mission.
            SniperGamePlayer.SecretIDs.Clear();
            GamePlayerStats.TutorialTriggerCount = 0;

            // When the summary is skipped, every summary panel is hidden, the music is destroyed,
            // time is resumed and the main menu loads at once behind the loading screen. The time
            // scale must be 1 before LoadMainMenu because LoadWait waits in scaled time.
            if (GamePlayerStats.SkipSummary)
            {
                victoryScreen.SetActive(false);
                defeatScreen.SetActive(false);
                waveScreen.SetActive(false);
                SummaryText.SetActive(false);
                returningToMissionPanel.SetActive(true);

                GameObject go = GameObject.Find("SummaryAndChestMusic");
                if (go != null)
                {
                    Destroy(go);
                }

                for (int i = 0; i < gameObjectsToHideWhenSkippingSummary.Length; i++)
                {
                    gameObjectsToHideWhenSkippingSummary[i].SetActive(false);
                }

                TimeScaleManager.SetTimeScale(1);
                LoadMainMenu();
            }


        }
        /// <summary>
        /// Leaving this scene clears both game modes' summary flags and restores normal time, so
        /// the next scene never starts frozen.
        /// </summary>
        void OnDestroy()
        {
            SniperGameMode.IsInSummary = false;
            GunshipGameMode.IsInSummary = false;
            TimeScaleManager.SetTimeScale(1);
        }

        /// <summary>
        /// Time scale is 0 during the summary, so particles are stepped by hand with unscaled delta
        /// time, keeping child systems and not restarting.
        /// </summary>
        void Update()
        {

            if (SniperGamePlayer.WonLevel)
            {
                for (int i = 0; i < backgroundVictoryEffect.Length; i++)
                {
                    if (backgroundVictoryEffect[i] != null)
                    {
                        backgroundVictoryEffect[i].Simulate(Time.unscaledDeltaTime, true, false);
                    }
                }
            }
            else if (backgroundDefeatEffect != null)
            {
                backgroundDefeatEffect.Simulate(Time.unscaledDeltaTime, true, false);
            }

            // Both energy effects are indexed directly, so the array must hold at least two
            // systems when the effect is enabled.
            if (watchedEnergyAdEffect != null && simulateEnergyEffect)
            {
                watchedEnergyAdEffect[0].Simulate(Time.unscaledDeltaTime, true, false);
                watchedEnergyAdEffect[1].Simulate(Time.unscaledDeltaTime, true, false);
            }

            // Waits for the fade-out, then fills the current bar at 1/25 of the bar per second
            // until it meets the new bar, clamping any overshoot. A gain from 0.45 to 0.6 takes
            // about 3.75 seconds.
            if (FullscreenFader.IsFadedOut && currentExpBar.value < newExpBar.value)
            {
                currentExpBar.value = currentExpBar.value + Time.unscaledDeltaTime / 25;
                if (currentExpBar.value > newExpBar.value)
                {
                    currentExpBar.value = newExpBar.value;
                }
            }
        }

        /// <summary>
        /// Restarting needs energy only when the level costs energy, and then one unit is spent
        /// before the fade. Without energy, the buy-energy popup opens instead.
        /// </summary>
        public void OnRestartButtonPressed()
        {
            if (GamePlayerStats.EnergyCurrency > 0 || !GamePlayerStats.CostsEnergy)
            {
                if (GamePlayerStats.CostsEnergy)
                {
                    GamePlayerStats.UseEnergy(1);
                }
                FullscreenFader.FadeIn(1f, OnBlackScreenRestart);
            }
            else
            {
                popUpBuyEnergyMenu.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Time is resumed before the fade, and LoadWait's timed wait on the war-effort path
        /// depends on that.
        /// </summary>
        public void OnContinueButtonPressed()
        {
            if (!continuePressed)
            {
                Debug.Log("OnContinueButtonPressed");
                TimeScaleManager.SetTimeScale(1);

                FullscreenFader.FadeIn(1f, OnBlackScreenContinue);
                continuePressed = true;
            }
        }

        /// <summary>
        /// Reloads the mission stored under LastSniperScene and destroys the summary music.
        /// </summary>
        void OnBlackScreenRestart()
        {
            string sceneName = PlayerPrefs.GetString("LastSniperScene");
            if (sceneName != null)
            {
                SceneManager.LoadScene(sceneName);
                Destroy(soundObject);
            }
        }


        /// <summary>
        /// Picks the destination. A won level that did not come from the war-effort panel and is
        /// not skipping goes to ChestOpening; skipping goes to MainMenu; every other case goes to
        /// MainMenu too.
        /// </summary>
        void OnBlackScreenContinue()
        {
            Debug.Log("OnBlackScreenContinue");
            string nextLevel;
            if (SniperGamePlayer.WonLevel && !MenuManager.cameFromWarEffortPanel && !GamePlayerStats.SkipSummary)
            {
                nextLevel = "ChestOpening";
            }
            else if (GamePlayerStats.SkipSummary)
            {
                nextLevel = "MainMenu";
                GameObject go = GameObject.Find("SummaryAndChestMusic");
                if (go != null)
                {
                    Destroy(go);
                }
            }
            else
            {
                // Coming from the war-effort panel, the summary panels are hidden and the menu
                // loads asynchronously behind the loading screen. The empty name stops the direct
                // load at the end of this method.
                if (MenuManager.cameFromWarEffortPanel)
                {
                    if (summaryRootGameObject != null) { summaryRootGameObject.SetActive(false); }
                    if (WaveBailedPanel != null) { WaveBailedPanel.SetActive(false); }
                    if (WaveDefeatedPanel != null) { WaveDefeatedPanel.SetActive(false); }

                    ShowMenu(loadingScreen);
                    StartCoroutine("LoadWait", "MainMenu");

                    nextLevel = string.Empty;
                }
                else
                {
                    nextLevel = "MainMenu";
                }
                // Every path except ChestOpening destroys the music object found by name.
                GameObject go = GameObject.Find("SummaryAndChestMusic");
                if (go != null)
                {
                    Destroy(go);
                }
            }

            // Tells the main menu which panel to reopen, so the player returns to where they
            // launched the mission from.
            if (MenuManager.cameFromMissionPanel)
            {
                MenuManager.goDirectlyToMissionPanel = true;
                MenuManager.goDirectlyToWarEffortPanel = false;
            }
            else if (MenuManager.cameFromWarEffortPanel)
            {
                MenuManager.goDirectlyToWarEffortPanel = true;
                MenuManager.goDirectlyToMissionPanel = false;
            }

            // Direct synchronous load for every case except the war-effort path, which is already
            // loading asynchronously. The music is kept only after a win.
            if (nextLevel != null && nextLevel.Length > 0 && !MenuManager.cameFromWarEffortPanel)
            {
                SceneManager.LoadScene(nextLevel);

                if (!SniperGamePlayer.WonLevel)
                {
                    Destroy(soundObject);
                }
            }
        }

        /// <summary>
        /// Changes only the alpha and keeps the image's colour channels.
        /// </summary>
        void SetImageAlpha(Image image, float alpha)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        }

        public void PlayButtonClicked()
        {
            SoundManager.instance.PlaySound("button_click");
        }

        public void CloseEnergyStore()
        {
            popUpBuyEnergyMenu.gameObject.SetActive(false);
        }

        /// <summary>
        /// Costs 10 rubies for 5 energy and starts the energy effect. With fewer than 10 rubies,
        /// the diamond store opens instead. The popup closes in both cases.
        /// </summary>
        public void BuyEnergy()
        {
            if (GamePlayerStats.RubyCurrency >= 10)
            {
                GamePlayerStats.AddEnergy(5);
                GamePlayerStats.UseRubies(10);
                CloseEnergyStore();
                simulateEnergyEffect = true;
            }
            else
            {
                genericDiamondStore.SetActive(true);
                CloseEnergyStore();
            }
        }

        /// <summary>
        /// Pays 25% of the cash granted in Start and shows the combined total. For example, 200
        /// becomes a bonus of 50 and a label of 250. When Start granted no cash, the bonus is 0.
        /// </summary>
        public void WatchedAd()
        {
            int bonusCash = (int)(cashRewardGained * 0.25f);
            GamePlayerStats.AddCash(bonusCash);
            if (cashGainedText)
            {
                cashGainedText.text = ((int)(cashRewardGained + cashRewardGained * 0.25f)).ToString().ToUpper();
            }
        }

        /// <summary>
        /// Restarts both energy effects from time zero; Update then advances them because the flag
        /// is set.
        /// </summary>
        public void WatchedEnergyAd()
        {
            simulateEnergyEffect = true;
            watchedEnergyAdEffect[0].Simulate(0f, true, true);
            watchedEnergyAdEffect[1].Simulate(0f, true, true);
        }

        /// <summary>
        /// Opens the loading screen, then loads the main menu asynchronously through LoadWait.
        /// </summary>
        public void LoadMainMenu()
        {
            ShowMenu(loadingScreen);
            StartCoroutine("LoadWait", "MainMenu");
        }

        /// <summary>
        /// Waits a quarter second of scaled time, so the time scale must not be 0, then polls the
        /// async load each frame. Unity reports progress only up to 0.9 before activation, so
        /// dividing by 0.9 lets the slider reach full.
        /// </summary>
        private IEnumerator LoadWait(string level)
        {
            Slider slider = loadingScreen.GetComponentInChildren<Slider>();

            yield return new WaitForSeconds(0.25f);
            async = SceneManager.LoadSceneAsync(level);

            Debug.Log("!Async loading");

            //	Wait until we are done loading the scene
            while (!async.isDone)
            {
                slider.value = async.progress / 0.9f;

                yield return null;
            }
        }
        /// <summary>
        /// Opens the given menu by setting IsOpen, then calls its SetMenuItemState.
        /// </summary>
        public void ShowMenu(Menu menu)
        {
            menu.IsOpen = true;
            menu.SetMenuItemState();
        }
    }
}
