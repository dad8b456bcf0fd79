/*
 * Persists fields marked with PersistentStateAttribute to a per-user local file, and copies fields
 * flagged for cloud storage into a cloud key-value store, choosing the newer side by timestamp.
 * Awake sets up a singleton, registers the accepted field types and scans the assembly for static
 * persistent fields; TrackObject adds instance fields, and every field becomes a TrackedField read
 * and written through reflection under the key "PS" plus its name. LoadData2 reads the local file,
 * creating it if missing, then on non-Windows platforms starts a coroutine that syncs the cloud
 * and copies the newer side over the older. SaveData2 writes every tracked field to the local file
 * and then fills the cloud store, while Update pushes to the cloud on a timer. The shared flags
 * saveDisabled, loadInProgress and saveInProgress gate these paths.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace tactical.persistentstorage
{

	/************************************************************

    Usage

    * Add [PersistentState] to all fields you want to persist

    Supported field types:
      float, int, long, string, bool
      List<int>, List<float>, List<sbyte>

    * Call TrackObject() on monobehaviour (eg. from Awake() to be sure it's available during load)
    
    Cloud:
    * Add [PersistentStateAttribute(true)] to handle a field using the
      cloud if cloud is enabled instead of locally   
    * You'll get a dialog if cloud is used for loading and loading times out
      
    */

	public class StorageManager : MonoBehaviour
	{

		/// <summary>
		/// Singleton reference assigned in Awake. The static members below (SaveData2, TrackObject,
		/// SaveInProgress and others) dereference it, so they can only be used after a
		/// StorageManager has run Awake.
		/// </summary>
		private static StorageManager instance = null;
		public static StorageManager Instance { get { return instance; } }


		public delegate void DataCreatedHandler ();
		public static event DataCreatedHandler OnDataCreated;

		/// <summary>
		/// When false, TrackObject returns without registering anything. The class-variable flag
		/// below instead decides whether Awake scans the assembly for static persistent fields.
		/// </summary>
		[HeaderAttribute("Misc")]	
		[SerializeField]
		private bool handleInstanceVariables = true;
		[SerializeField]
		private bool handleClassVariables = true;
		/// <summary>
		/// One-shot inspector toggle: Update clears it again and calls PrintTracked once.
		/// </summary>
		[SerializeField]
		private bool debugPrint = false;
		/// <summary>
		/// Enables the timed cloud push done by UpdateCloudDataPush on every Update.
		/// </summary>
		[SerializeField]
		private bool cloudAutoSync = true;
	
		/// <summary>
		/// Seconds the sync coroutines wait for the initial cloud sync before asking the player
		/// whether to retry.
		/// </summary>
		[HeaderAttribute("Cloud")]	
		[SerializeField]
		private float cloudSyncTimeout = 10.0f;
		/// <summary>
		/// Seconds of uninterrupted cloud readiness between automatic pushes of field values into
		/// the cloud store.
		/// </summary>
		[SerializeField]
		private float timeBetweenCloudDataPush = 5.0f;

		/// <summary>
		/// Each debug flag that is checked in the load, save or sync paths forces that path's
		/// failure branch even when the real operation succeeded, so the error toasts and the
		/// disabling of saves can be exercised.
		/// </summary>
		[HeaderAttribute("Debug")]	
		[SerializeField]
		private bool dbgSimulateCreateFileError1 = false;
		[SerializeField]
		private bool dbgSimulateCreateFileError2 = false;
		[SerializeField]
		private bool dbgSimulateLoadError = false;
		[SerializeField]
		private bool dbgSimulateCorrupted1 = false;
		[SerializeField]
		private bool dbgSimulateCorrupted2 = false;
		[SerializeField]
		private bool dbgSimulateSaveError1 = false;
		[SerializeField]
		private bool dbgSimulateSaveError2 = false;
		[SerializeField]
		private bool dbgSimulateSaveError3 = false;
		[SerializeField]
		private bool dbgSimulateSaveError4 = false;
		[SerializeField]
		private bool dbgSimulateCloudTimeout = false;
		[SerializeField]
		private bool dbgSimulateCloudSyncFail = false;

		/// <summary>
		/// Every registered field, static and instance alike. Its order sets the order fields are
		/// written to the local file and the round-robin order of the memory trace.
		/// </summary>
		private List<TrackedField> trackedFieldsArray;
		/// <summary>
		/// Registration compares by exact Type with Contains, so a field of any type not added in
		/// Awake (for example List&lt;long&gt;) is logged and skipped.
		/// </summary>
		private List<Type> validFieldTypesArray;

		/// <summary>
		/// Set by LoadLocalData2 when the per-user file had to be created during this run;
		/// InitialCloudSync2 then lets cloud data replace local values without comparing
		/// timestamps.
		/// </summary>
		private bool localDataJustCreated = false;
	
		/// <summary>
		/// Guards read by OnApplicationPause and UpdateCloudDataPush so a pause save, a resume load
		/// or a timed push does not start while another load or save is running.
		/// </summary>
		private bool loadInProgress = false;
		private bool saveInProgress = false;

		/// <summary>
		/// Static debug requests. While either is set SaveData2 returns early; Update then performs
		/// the clear, resets the flag and disables saving.
		/// </summary>
		public static bool DbgClearCloudData = false;
		public static bool DbgClearLocalData = false;

		/// <summary>
		/// Once true, SaveData2, PushToCloud and CopyLocalToCloud return without writing; nothing
		/// in this class sets it back to false.
		/// </summary>
		private bool saveDisabled = false;
	
		/// <summary>
		/// Countdown in seconds toward the next automatic cloud push; reset to
		/// timeBetweenCloudDataPush whenever the push is not allowed.
		/// </summary>
		private float timeLeftToCloudDataPush = 0f;
	
		private bool localDataJustOverwritten = false;
	
		/// <summary>
		/// Static so it can be set before any StorageManager exists; OnApplicationPause reads it
		/// first and skips both saving and loading while it is true.
		/// </summary>
		private static bool disableLoadSaveOnPauseResume = false;

		/// <summary>
		/// Both properties read through the singleton and therefore need a live instance.
		/// </summary>
		public static bool SaveInProgress { get { return instance.saveInProgress; } }
		public static bool LoadInProgress { get { return instance.loadInProgress; } }

		/// <summary>
		/// Any assignment, true or false, sets DbgClearLocalData, which stops SaveData2, and clears
		/// local data at once instead of waiting for the next Update.
		/// </summary>
		public static bool DbgClearLocalDataImmediately { set { DbgClearLocalData = true; LocalDataHandler.ClearAllLocalData (); } }
	
		public static bool DisableLoadSaveOnPauseResume {
			get { return disableLoadSaveOnPauseResume; }
			set { 
				disableLoadSaveOnPauseResume = value;
				Debug.Log ("LoadSave: DisableLoadSaveOnPauseResume = " + disableLoadSaveOnPauseResume);
			}
		}
	
		/// <summary>
		/// Logging counters only: the first gives each memory-trace coroutine its own index in the
		/// log, the second counts SaveData2 calls.
		/// </summary>
		private static int tempCoroutineCounter = 0;
		private static int tempSaveCounter = 0;
		private static bool memoryTraceEnabled = false;

		/// <summary>
		/// Ignored while no instance exists. Setting true starts the trace coroutine by name;
		/// setting false stops it, and the coroutine's own loop also ends because it checks this
		/// flag every frame.
		/// </summary>
		public static bool MemoryTraceEnabled {
			get { return memoryTraceEnabled; }
			set {
				if (instance == null) {
					return;
				}
				memoryTraceEnabled = value;
				if (memoryTraceEnabled) {
					instance.StartCoroutine ("MemoryTraceSaveCoroutine");
				} else {
					instance.StopCoroutine ("MemoryTraceSaveCoroutine");
				}
			}
		}
	
		/// <summary>
		/// State shared with MemoryTraceSaveCoroutine: scanning fields, counting down before a
		/// save, or waiting for the cloud sync that followed that save.
		/// </summary>
		private bool memoryTraceSaveData = false;
		private float memoryTraceSaveDataTimer = 0f;
		private bool memoryTraceWaitSaveDataDone = false;
	
		/// <summary>
		/// Compares the current in-memory value of each cloud-flagged field with the cloud store,
		/// skipping local-only fields and stopping at the first mismatch. An empty field list
		/// returns true.
		/// </summary>
		public static bool CloudAndLocalDataMatch ()
		{
			int count = instance.trackedFieldsArray.Count;
			for (int i = 0; i < count; i++) {
				if (instance.trackedFieldsArray [i].TargetStorageType == StorageType.STORAGE_LOCAL) {
					continue;
				}
				if (!instance.trackedFieldsArray [i].CloudAndLocalDataMatch ()) {
					return false;
				}
			}
			return true;
		}
	
		/// <summary>
		/// Keeps the first instance alive across scene loads and destroys later duplicates. The
		/// type list must be filled before LocateStaticFields, which checks it. On desktop the load
		/// runs here; on mobile this method does not load, and OnApplicationPause loads on resume
		/// when the account is authenticated.
		/// </summary>
		void Awake ()
		{
			if (instance != null && instance != this) {
				Destroy (gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad (gameObject);
		
			trackedFieldsArray = new List<TrackedField> ();
			validFieldTypesArray = new List<Type> ();
			validFieldTypesArray.Add (typeof(float));
			validFieldTypesArray.Add (typeof(int));
			validFieldTypesArray.Add (typeof(long));
			validFieldTypesArray.Add (typeof(string));
			validFieldTypesArray.Add (typeof(bool));
			validFieldTypesArray.Add (typeof(List<int>));
			validFieldTypesArray.Add (typeof(List<float>));
			validFieldTypesArray.Add (typeof(List<sbyte>));

			// Static fields are found once here. Fields added later through TrackObject get their
			// stored value only on a later load, since LoadDataLocal copies into the fields
			// registered at the time it runs.
			if (handleClassVariables) {
				LocateStaticFields ();
			}
		
			if (!Application.isMobilePlatform) {
				LoadData2 (true);
			}
		}
	
		/// <summary>
		/// Loads the local file, then on platforms other than Windows editor or player starts a
		/// cloud coroutine that clears loadInProgress when it ends. isInitialSync picks
		/// InitialCloudSync2, which shows the sync panel and copies fields either way, over
		/// CloudSync2, which switches scene when the cloud is newer.
		/// </summary>
		public void LoadData2 (bool isInitialSync)
		{
			loadInProgress = true;
		
			// LoadLocalData2 has already shown an error toast and disabled saving, so only the
			// load flag needs clearing.
			if (!LoadLocalData2 ()) {
				loadInProgress = false;
				return;
			}

			// Windows editor and player skip the cloud entirely, so the load ends with the local
			// data alone.
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
				if (isInitialSync) {
					StartCoroutine ("InitialCloudSync2");
				} else {
					StartCoroutine ("CloudSync2");
				}
			} else {
				loadInProgress = false;
			}
		}
	
		/// <summary>
		/// Builds the per-user file name from the persistent data path and the local user's
		/// identifier. If that file is missing it first makes sure default.dat exists, creating it
		/// from current field values, then asks LocalDataHandler to create the per-user file, and
		/// finally loads it. Any failure shows a toast, disables saving and returns false.
		/// </summary>
		private bool LoadLocalData2 ()
		{
			localDataJustCreated = false;
		
			if (!LocalDataHandler.HasData (Application.persistentDataPath + "/" + NPBinding.GameServices.LocalUser.Identifier + ".dat")) {
			
				// The user might still have an account on the old system, if so copy it
				// from the default account
				if (!LocalDataHandler.HasData (Application.persistentDataPath + "/default.dat")) {
					// default.dat is written from whatever values the tracked fields hold right
					// now, with a timestamp of 0 ticks. On failure the partial default.dat is
					// deleted so a later launch retries the creation.
					if (!CreateSaveFile () || dbgSimulateCreateFileError1) {
						LocalDataHandler.DeleteData (Application.persistentDataPath + "/default.dat");
						string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
						string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("errorCreatingSaveFile");
						string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");

						tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);
					
						saveDisabled = true;
					
						return false;
					}
				}
			
				// The file for this user is deleted on failure for the same reason, so the next
				// launch starts this step again.
				if (!LocalDataHandler.CreateSaveFileForCurrentUser () || dbgSimulateCreateFileError2) {
					string fileName = Application.persistentDataPath + "/" + NPBinding.GameServices.LocalUser.Identifier + ".dat";
					LocalDataHandler.DeleteData (fileName);
					string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
					string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("errorCreatingSaveFile");
					string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
					tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);
				
					saveDisabled = true;
				
					return false;
				}
			
				// Marks the local data as freshly created so InitialCloudSync2 prefers any
				// existing cloud data over it.
				localDataJustCreated = true;
			}
		
			// A parse or read failure leaves saving disabled, so the unreadable file is not
			// overwritten during this session.
			if (!LoadDataLocal () || dbgSimulateLoadError) {
				// This may happen if the local data have been manipulated
				// manually from outside the game
				string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
				string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("errorLoadingProgress");
				string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
				tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);
			
				loadInProgress = false;
				saveDisabled = true;
			
				return false;
			}
		
			return true;
		}
	
		/// <summary>
		/// Resume-time sync: resets and initializes the cloud handler, starts a sync and polls
		/// every 0.5 s until InitialSyncDone. After cloudSyncTimeout seconds the player can retry
		/// or give up; giving up disables saving. Once synced, the local and cloud timestamps
		/// decide the direction of the copy.
		/// </summary>
		IEnumerator CloudSync2 ()
		{
			CloudDataHandler.Reset ();
		
			CloudDataHandler.Initialize ();
		
			// Wait for the initial synchronization to finish

			DateTime syncStartTime = DateTime.Now;
		
			CloudDataHandler.Synchronize (true);

			// Timeout trace with cloudSyncTimeout = 10: the check runs every 0.5 s, so at 10.0 s
			// the elapsed time is not yet greater and the dialog first appears at about 10.5 s.
			while (!CloudDataHandler.InitialSyncDone) {
			
				if ((DateTime.Now - syncStartTime).TotalSeconds > cloudSyncTimeout || dbgSimulateCloudTimeout) {
					Debug.Log ("LoadSave: Cloud timeout, show dialog");
				
					// Query user seems we are currently offline
					string localizedCloudErrorText = SmartLocalization.LanguageManager.Instance.GetTextValue ("cloudError");
					string localizedCloudTimeoutText = SmartLocalization.LanguageManager.Instance.GetTextValue ("cloudTimeout");
					string localizedYesText = SmartLocalization.LanguageManager.Instance.GetTextValue ("yes");
					string localizedNoText = SmartLocalization.LanguageManager.Instance.GetTextValue ("no");
					tactical.misc.message.CustomDialog dialog = tactical.misc.message.MessageManager.CreateCustomDialog (localizedCloudErrorText, localizedCloudTimeoutText, localizedYesText, localizedNoText, true);

					// Waits one frame at a time until a dialog button is pressed; the sync started
					// above keeps running meanwhile.
					while (!dialog.ButtonPressed) {
						yield return null;
					}
				
					// The first button carries the "yes" label: retrying restarts the timer and
					// the sync, and the outer loop keeps polling.
					if (dialog.Button1Pressed) {
						tactical.misc.message.MessageManager.ReleaseDialog (dialog);
						syncStartTime = DateTime.Now;
						CloudDataHandler.Synchronize (true);
					} else {
						tactical.misc.message.MessageManager.ReleaseDialog (dialog);

						{
							// We are offline. Tell the player we can't start the game
							string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
							string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("serverConnectError");
							string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
							tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 3.0f, true);
						}

						// We are offline and there is no cloud save to sync from. Disable the save
						// so there wont be any difference between local save data and the cloud
						// save data once we go online again.
						saveDisabled = true;
					
						loadInProgress = false;
						yield break;
					}
				}
			
				yield return new WaitForSeconds(0.5f);
			}
		
			if (CloudDataHandler.HasCloudData) {
				Debug.Log ("LoadSave: Loaded cloud-data with timestamp: " + CloudDataHandler.TimeStamp);
			}
		
			// Checked only after the initial sync reports done; a cloud that refuses saves ends
			// the load with saving disabled.
			if (CloudDataHandler.CloudSaveDisabled || dbgSimulateCloudSyncFail) {
				// We are offline and there is no cloud save to sync from. Disable the save
				// so there wont be any difference between local save data and the cloud
				// save data once we go online again.
				string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
				string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("cloudSyncFailed");
				string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
				tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);
			
				loadInProgress = false;
				saveDisabled = true;
			
				yield break;
			}
		
			// Data is synced to cloud. Compare the local and cloud timestamps
			int timeStampCompare = DateTime.Compare (LocalDataHandler.TimeStamp, CloudDataHandler.TimeStamp);
		
			// DateTime.Compare is positive when the local timestamp is later: the in-memory values
			// of cloud fields are copied into the cloud store and a sync is started.
			if (timeStampCompare > 0) {
				// Local data is newer than cloud data, copy the local data 
				// to the cloud data and save the cloud
				//
				Debug.Log ("LoadSave: Overriding cloud data with timestamp: " + LocalDataHandler.TimeStamp);
				CopyLocalToCloud (LocalDataHandler.TimeStamp);
				CloudDataHandler.Synchronize (false);
			} else if (timeStampCompare < 0) {
				// Local data is older than cloud data, reload the progress
				
				Debug.Log ("LoadSave: Overriding local data with timestamp: " + CloudDataHandler.TimeStamp);
				
				// Unlike InitialCloudSync2, no field is copied here; the method switches to the
				// scene named ProgressLoadScene, and loadInProgress is cleared right after that
				// scene load is requested.
				UnityEngine.SceneManagement.SceneManager.LoadScene ("ProgressLoadScene");
			} else {
				Debug.Log ("LoadSave: Local and cloud data have the same timestamp");
			}
		
			// We are done loading
			loadInProgress = false;
		}
		
		/// <summary>
		/// Startup sync: waits 1 s, shows the sync panel, waits 0.5 s, then runs the same sync and
		/// timeout flow as CloudSync2. Afterwards it copies cloud to local for new local data or an
		/// older local timestamp, local to cloud for a newer one, and creates cloud data when none
		/// exists. The panel is hidden with short pauses before loadInProgress is cleared.
		/// </summary>
		private IEnumerator InitialCloudSync2 ()
		{
			yield return new WaitForSeconds (1.0f);

			tactical.menu.CloudSyncPanel.ShowPanel (true);

			yield return new WaitForSeconds (0.5f);
		
			CloudDataHandler.Reset ();

			CloudDataHandler.Initialize ();
		
			// Wait for the initial synchronization to finish
			DateTime syncStartTime = DateTime.Now;
		
			CloudDataHandler.Synchronize (true);
		
			while (!CloudDataHandler.InitialSyncDone) {
			
				if ((DateTime.Now - syncStartTime).TotalSeconds > cloudSyncTimeout || dbgSimulateCloudTimeout) {
					Debug.Log ("LoadSave: Cloud timeout, show dialog");
				
					// Query user seems we are currently offline
					string localizedCloudErrorText = SmartLocalization.LanguageManager.Instance.GetTextValue ("cloudError");			
					string localizedCloudTimeoutText = SmartLocalization.LanguageManager.Instance.GetTextValue ("cloudTimeout");
					string localizedYesText = SmartLocalization.LanguageManager.Instance.GetTextValue ("yes");
					string localizedNoText = SmartLocalization.LanguageManager.Instance.GetTextValue ("no");
					tactical.misc.message.CustomDialog dialog = tactical.misc.message.MessageManager.CreateCustomDialog (localizedCloudErrorText, localizedCloudTimeoutText, localizedYesText, localizedNoText, true);
				
					while (!dialog.ButtonPressed) {
						yield return null;
					}
				
					if (dialog.Button1Pressed) {
						tactical.misc.message.MessageManager.ReleaseDialog (dialog);
						syncStartTime = DateTime.Now;
						CloudDataHandler.Synchronize (true);
					} else {
						tactical.misc.message.MessageManager.ReleaseDialog (dialog);
					
						{
							// We are offline. Tell the player we can't start the game
							string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
							string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("serverConnectError");
							string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
							tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 3.0f, true);
						}
					
						// We are offline and there is no cloud save to sync from. Disable the save
						// so there wont be any difference between local save data and the cloud
						// save data once we go online again.
						saveDisabled = true;
					
						loadInProgress = false;
						yield break;
					}
				}
			
				yield return new WaitForSeconds(0.5f);
			}
		
			if (CloudDataHandler.HasCloudData) {
				Debug.Log ("LoadSave: Loaded cloud-data with timestamp: " + CloudDataHandler.TimeStamp);
			}
		
			if (CloudDataHandler.CloudSaveDisabled || dbgSimulateCloudSyncFail) {
				// We are offline and there is no cloud save to sync from. Disable the save
				// so there wont be any difference between local save data and the cloud
				// save data once we go online again.
				string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
				string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("cloudSyncFailed");
				string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
				tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);
			
				loadInProgress = false;
				saveDisabled = true;
			
				yield break;
			}
		
			// Data is synced to cloud. Compare the local and cloud data
			if (CloudDataHandler.HasCloudData) {
				// Cloud data exists, check if we should override our local data
				// and if we should override the cloud data instead
				if (localDataJustCreated) {
					// The local data is the default data for a new user. Copy the cloud
					// data to the local data unconditionally
				
					Debug.Log ("LoadSave: Overriding local data with timestamp: " + CloudDataHandler.TimeStamp);
				
					// The local values are only defaults for a new user, so the cloud copy wins
					// regardless of the two timestamps.
					CopyCloudToLocal (CloudDataHandler.TimeStamp);
				
					// CopyCloudToLocal changes only the in-memory fields and the local timestamp;
					// this write makes the file on disk match them.
					if (!SaveDataLocal () || dbgSimulateSaveError3) {
						string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
						string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("errorSavingProgress");
						string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
						tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);

						loadInProgress = false;
						saveDisabled = true;
									
						yield break;
					}
				} else {
					// Same rule as CloudSync2: a positive result means local is newer, a negative
					// one means the cloud is newer, zero leaves both sides as they are.
					int timeStampCompare = DateTime.Compare (LocalDataHandler.TimeStamp, CloudDataHandler.TimeStamp);
					if (timeStampCompare > 0) {
						// Local data is newer than cloud data, copy the local data 
						// to the cloud data and save the cloud
					
						Debug.Log ("LoadSave: Overriding cloud data with timestamp: " + LocalDataHandler.TimeStamp);
						CopyLocalToCloud (LocalDataHandler.TimeStamp);
						CloudDataHandler.Synchronize (false);
					} else if (timeStampCompare < 0) {
						// Local data is older than cloud data, copy the cloud data to 
						// the local data
					
						Debug.Log ("LoadSave: Overriding local data with timestamp: " + CloudDataHandler.TimeStamp);
					
						// The cloud timestamp is kept as the local one, so after the save both
						// sides compare equal on the next sync.
						CopyCloudToLocal (CloudDataHandler.TimeStamp);
					
						if (!SaveDataLocal () || dbgSimulateSaveError4) {
							string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
							string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("errorSavingProgress");
							string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
							tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);

							loadInProgress = false;
							saveDisabled = true;
										
							yield break;
						}
					} else {
						Debug.Log ("LoadSave: Local and cloud data have the same timestamp");
					}
				}
			} else {
				// No cloud data exists yet, so the local values seed it. This branch does not call
				// Synchronize, unlike the local-newer branch above.
				CopyLocalToCloud (LocalDataHandler.TimeStamp);
				Debug.Log ("LoadSave: Create cloud data with timestamp: " + LocalDataHandler.TimeStamp);
			}
		
			// The pauses keep the sync panel on screen briefly before and after it is hidden.
			yield return new WaitForSeconds (0.5f);
		
			tactical.menu.CloudSyncPanel.ShowPanel (false);

			yield return new WaitForSeconds (0.5f);
		
			loadInProgress = false;
		}
	
		/// <summary>
		/// Unity calls this with true when the app goes to the background and false when it
		/// returns: pausing saves and forces a cloud sync, resuming reloads when the account is
		/// authenticated. A pause or resume arriving while a load or save is running is dropped,
		/// not queued.
		/// </summary>
		void OnApplicationPause (bool isBeingPaused)
		{
			Debug.Log ("LoadSave: StorageManager:OnApplicationPause(" + isBeingPaused + ")");

			if (disableLoadSaveOnPauseResume) {
				Debug.Log ("LoadSave: StorageManager:OnApplicationPause - load/save is disabled");
				return;
			}

			// Windows editor and player return here, so there pausing neither saves nor loads.
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
				// Windows should not save/load data when pausing/resuming game
				return;
			}
		
			if (saveInProgress || loadInProgress) {
				if (saveInProgress) {
					Debug.Log ("LoadSave: Save already in progress");
				} else {
					Debug.Log ("LoadSave: Load already in progress");
				}
				return;
			}

			if (isBeingPaused) {
			
				SaveData2 (true);
			
			} else {
				if (storeandaccount.AccountManager.IsAuthenticated) {
					LoadData2 (false);
				}
			}
		}
	
		/// <summary>
		/// Saves only when running in the Windows editor; every other platform returns without
		/// saving here.
		/// </summary>
		void OnApplicationQuit ()
		{
			Debug.Log ("LoadSave: StorageManager:OnApplicationQuit()");
		
			if (Application.platform != RuntimePlatform.WindowsEditor) {
				return;
			}
		
			SaveData2 (false);
		}
	
		void LoadAll ()
		{
			// Do nothing
		}
	
		/// <summary>
		/// Static save entry point. After the debug, disabled and corrupted checks it stamps the
		/// local data with the current time, writes all tracked fields to the local file and,
		/// outside Windows, copies cloud fields into the cloud store, syncing immediately when
		/// forceCloudSync is true. saveInProgress is cleared on every path that set it.
		/// </summary>
		public static void SaveData2 (bool forceCloudSync)
		{
			tempSaveCounter++;
			Debug.Log ("LoadSave: Save counter = " + tempSaveCounter);
		
			Debug.Log ("LoadSave: SaveData()");
		
			// The clear requests are checked before the instance is touched; both block saving
			// until Update has performed the clear.
			if (DbgClearLocalData) {
				Debug.Log ("LoadSave: Save is disabled because we're clearing local-data");
				return;
			}
		
			if (DbgClearCloudData) {
				Debug.Log ("LoadSave: Save is disabled because we're clearing cloud-data");
				return;
			}
		
			if (instance.saveDisabled) {
				Debug.Log ("LoadSave:SaveData2(): Save is disabled");
				return;
			}
		
			// A corrupted local file disables saving for the rest of the session instead of being
			// overwritten.
			if (LocalDataHandler.DataIsCorrupted || instance.dbgSimulateCorrupted1) {
				// Something is wrong with the local data, save game is disabled for this session
				// Tell the player to restart the game
				string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
				string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("saveDataIsCorrupted");
				string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
				tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);
			
				instance.saveDisabled = true;
			
				return;
			}
		
			instance.saveInProgress = true;
		
			// Set before both writes so the local file and the cloud copy carry the same timestamp
			// and later compare as equal.
			LocalDataHandler.TimeStamp = DateTime.Now;
		
			// The pinch system's own cloud save runs only when its instance exists and is enabled.
			if (tactical.menu.pinch.PinchSystem.Instance && tactical.menu.pinch.PinchSystem.Instance.enabled) {
				tactical.menu.pinch.PinchSystem.Instance.SaveToCloud ();
			}
		
			// A failed local write ends the save before the cloud is touched, so the cloud does
			// not receive a timestamp the local file lacks.
			if (!SaveDataLocal () || instance.dbgSimulateSaveError1) {
				string errorTitle = SmartLocalization.LanguageManager.Instance.GetTextValue ("error");
				string errorMessage = SmartLocalization.LanguageManager.Instance.GetTextValue ("errorSavingProgress");
				string errorExit = SmartLocalization.LanguageManager.Instance.GetTextValue ("applicationWillExit");
				tactical.misc.message.MessageManager.CreateErrorToast (errorTitle, errorMessage, errorExit, 4.0f, true);
			
				instance.saveInProgress = false;
				instance.saveDisabled = true;
			
				return;
			}
		
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
				// The cloud copy is skipped while the cloud is disabled, not yet synced or busy;
				// the local file is already written, and the timed push or a later save updates
				// the cloud store.
				if (!CloudDataHandler.CloudSaveDisabled && CloudDataHandler.InitialSyncDone && !CloudDataHandler.SyncInProgress) {
					instance.CopyLocalToCloud (LocalDataHandler.TimeStamp);
					if (forceCloudSync) {
						CloudDataHandler.Synchronize (false);
					}
				} else {
					Debug.Log ("LoadSave: Ignoring cloud save, disabled");
				}
			}

			instance.saveInProgress = false;
		}

		// Will NOT save data to local storage
		public static void PushToCloud (bool immediateSync)
		{
			// Returns without doing anything unless the cloud is enabled, initially synced and
			// idle, and saving is allowed.
			if (CloudDataHandler.CloudSaveDisabled || !CloudDataHandler.InitialSyncDone || CloudDataHandler.SyncInProgress) {
				return;
			}
			
			if (instance.saveDisabled) {
				return;
			}
			
			// Stamps the cloud with the current time, so until the next SaveData2 the cloud
			// timestamp is later than the one stored in the local file.
			instance.CopyLocalToCloud (System.DateTime.Now);
			
			if (immediateSync) {
				CloudDataHandler.Synchronize (false);
			}
		}

		/// <summary>
		/// Copies the in-memory values, not the file contents, of cloud-flagged fields into the
		/// cloud store, together with the timestamp and a data-present marker. With three tracked
		/// fields of which two are cloud-flagged, two keys are written and the log reports 2
		/// fields.
		/// </summary>
		void CopyLocalToCloud (DateTime timestamp)
		{
			if (saveDisabled) {
				Debug.Log ("LoadSave: Trying to save but save is disabled");
				return;
			}
			
			// The timestamp is kept both as the handler's property and as a tick count under the
			// "Timestamp" key.
			CloudDataHandler.TimeStamp = timestamp;
			CloudDataHandler.SetLong ("Timestamp", timestamp.Ticks);

			Debug.Log ("LoadSave: Overriding cloud data for " + NPBinding.GameServices.LocalUser.Name + " with timestamp: " + timestamp);
		
			CloudDataHandler.SetString ("DataAvailable", "Yes");

			int fieldsCopied = 0;
			for (int i = 0; i < instance.trackedFieldsArray.Count; i++) {
				TrackedField trackedField = instance.trackedFieldsArray [i];
				if (trackedField.TargetStorageType == StorageType.STORAGE_CLOUD) {					
					trackedField.SaveToCloudData ();
					fieldsCopied++;
				}
			}
		
			Debug.Log ("LoadSave: Pushed " + fieldsCopied + " field(s) to cloud for " + NPBinding.GameServices.LocalUser.Name);
		}
	
		/// <summary>
		/// Sets the local timestamp and overwrites the in-memory values of cloud-flagged fields
		/// from the cloud store; local-only fields keep their values. Nothing is written to disk
		/// here, so callers follow with SaveDataLocal.
		/// </summary>
		void CopyCloudToLocal (DateTime timestamp)
		{
			Debug.Log ("LoadSave: Overriding local data with timestamp: " + CloudDataHandler.TimeStamp);

			LocalDataHandler.TimeStamp = timestamp;
			
			int fieldsCopied = 0;
			for (int i = 0; i < instance.trackedFieldsArray.Count; i++) {
				TrackedField trackedField = instance.trackedFieldsArray [i];
				if (trackedField.TargetStorageType == StorageType.STORAGE_CLOUD) {
					trackedField.CopyFromCloudData ();
					fieldsCopied++;
				}
			}
			
			localDataJustOverwritten = true;
			
			Debug.Log ("LoadSave: Loaded " + fieldsCopied + " field(s) from cloud");
		}
	
		/// <summary>
		/// Linear search by field name only. Two classes that each declare a persistent field named
		/// the same would collide, and since the name also forms the storage key "PS" plus name,
		/// the second one is rejected.
		/// </summary>
		private bool IsTrackingFieldWithName (string name)
		{
			for (int i = 0; i < trackedFieldsArray.Count; i++) {
				if (trackedFieldsArray [i].Name == name) {
					return true;
				}
			}
			return false;
		}
	
		/// <summary>
		/// Scans every type in the assembly that contains StorageManager for public and non-public
		/// static fields carrying PersistentStateAttribute. Static fields need no owner object, so
		/// TargetObject stays null, and reflection reads and writes them with a null target.
		/// </summary>
		void LocateStaticFields ()
		{
			Assembly assembly = Assembly.GetAssembly (this.GetType ());
			Type[] typesInAssembly = assembly.GetTypes ();
		
			foreach (Type type in typesInAssembly) {
				FieldInfo[] fieldInfos = type.GetFields (BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic);
			
				foreach (FieldInfo fieldInfo in fieldInfos) {
					if (Attribute.IsDefined (fieldInfo, typeof(PersistentStateAttribute))) {
						// Duplicate names and unsupported types are logged and skipped;
						// registration goes on with the other fields.
						if (IsTrackingFieldWithName (fieldInfo.Name)) {
							Debug.LogError ("Storage: Already tracking field with name: " + fieldInfo.Name);
							continue;
						}
						if (!validFieldTypesArray.Contains (fieldInfo.FieldType)) {
							Debug.LogError ("Storage: Field of type " + fieldInfo.FieldType + " is not supported");
							continue;
						}
					
						// Check flag for cloud or not
						bool useCloudStorage = ((PersistentStateAttribute)Attribute.GetCustomAttribute (fieldInfo, typeof(PersistentStateAttribute))).UseCloudStorage;
						// Fields without the cloud flag keep TargetStorageType at its default
						// value.
						TrackedField trackedField = new TrackedField ();
						trackedField.TargetFieldInfo = fieldInfo;
						trackedField.TargetObject = null;
						trackedField.TargetOwnerType = type;
						if (useCloudStorage) {
							trackedField.TargetStorageType = StorageType.STORAGE_CLOUD;
						}
						instance.trackedFieldsArray.Add (trackedField);
					}
				}
			}
		}
	
		/// <summary>
		/// Registers persistent fields of one object. Because the binding flags include Static, a
		/// static field already found by the assembly scan is reported as a duplicate and skipped;
		/// a second object of the same class is skipped the same way, so only the first registered
		/// object of a class is persisted. The tracked field keeps a reference to the object.
		/// </summary>
		public static void TrackObject (UnityEngine.Object objectToTrack)
		{
			if (!instance.handleInstanceVariables) {
				return;
			}
		
			FieldInfo[] fieldInfos = objectToTrack.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
			foreach (FieldInfo fieldInfo in fieldInfos) {
				if (Attribute.IsDefined (fieldInfo, typeof(PersistentStateAttribute))) {
					if (instance.IsTrackingFieldWithName (fieldInfo.Name)) {
						Debug.LogError ("Storage: Already tracking field with name: " + fieldInfo.Name);
						continue;
					}
					if (!instance.validFieldTypesArray.Contains (fieldInfo.FieldType)) {
						Debug.LogError ("Storage: Field of type " + fieldInfo.FieldType + " is not supported");
						continue;
					}

					// Check flag for cloud or not
					bool useCloudStorage = ((PersistentStateAttribute)Attribute.GetCustomAttribute (fieldInfo, typeof(PersistentStateAttribute))).UseCloudStorage;

					TrackedField trackedField = new TrackedField ();
					trackedField.TargetFieldInfo = fieldInfo;
					trackedField.TargetObject = objectToTrack;
					trackedField.TargetOwnerType = objectToTrack.GetType ();

					if (useCloudStorage) {
						trackedField.TargetStorageType = StorageType.STORAGE_CLOUD;
					}

					instance.trackedFieldsArray.Add (trackedField);
				}
			}
		}
	
		/// <summary>
		/// Counts down with scaled frame time and resets the counter whenever the cloud is not
		/// ready or a load or save is running, so a push needs timeBetweenCloudDataPush seconds of
		/// uninterrupted readiness; with 5 s at 60 fps that is about 300 frames. The push only
		/// fills the cloud store and starts no sync.
		/// </summary>
		void UpdateCloudDataPush ()
		{
			if (!CloudDataHandler.InitialSyncDone || CloudDataHandler.CloudSaveDisabled) {
				timeLeftToCloudDataPush = timeBetweenCloudDataPush;
				return;
			}
		
			if (loadInProgress || saveInProgress) {
				timeLeftToCloudDataPush = timeBetweenCloudDataPush;
				return;
			}
		
			timeLeftToCloudDataPush -= Time.deltaTime;
		
			if (timeLeftToCloudDataPush <= 0.0f) {
				CopyLocalToCloud (DateTime.Now);
				timeLeftToCloudDataPush = timeBetweenCloudDataPush;
			}
		}
	
		/// <summary>
		/// Checks ten tracked fields per frame in round-robin order. When a full pass found a cloud
		/// mismatch it waits 0.33 s of unscaled time, then waits until no cloud sync is running,
		/// calls SaveData2(true), and waits for the resulting sync to end before scanning again.
		/// </summary>
		IEnumerator MemoryTraceSaveCoroutine ()
		{
			int myIndex = tempCoroutineCounter;
			tempCoroutineCounter++;
			Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): - Starting coroutine -");
		
			int numVariablesEachFrame = 10;
			int currentVariableIndex = 0;
		
			bool mismatchFoundLastLoop = false;
		
			while (memoryTraceEnabled) {
			
				if (memoryTraceSaveData) {
				
					memoryTraceSaveDataTimer -= Time.unscaledDeltaTime;
					if (memoryTraceSaveDataTimer <= 0.0f) {
						Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): Waiting for cloud sync in progress");
						if (!CloudDataHandler.SyncInProgress) {
						
							Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): Saving");
						
							SaveData2 (true);
							memoryTraceSaveData = false;
							memoryTraceWaitSaveDataDone = true;
						}
					} else {
						Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): Done waiting for 'static' timer");
					}
				
				} else if (memoryTraceWaitSaveDataDone) {
				
					if (!CloudDataHandler.SyncInProgress) {
						Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): Cloud sync is done");
						memoryTraceWaitSaveDataDone = false;
					} else {
						Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): Waiting for cloud sync to finish");
					}
				
				} else {
					// With 25 fields the third frame checks indices 20 to 24, wraps, and checks 0
					// to 4 in the same frame; a mismatch found after the wrap counts toward the
					// next pass.
					for (int i = 0; i < numVariablesEachFrame; i++) {
					
						if (trackedFieldsArray [currentVariableIndex].TargetStorageType == StorageType.STORAGE_CLOUD) {
							if (!trackedFieldsArray [currentVariableIndex].CloudAndLocalDataMatch ()) {
								mismatchFoundLastLoop = true;
							}
						}
					
						currentVariableIndex++;
						if (currentVariableIndex >= trackedFieldsArray.Count) {
							currentVariableIndex = 0;
						
							// The decision is made only when the index wraps, so a mismatch
							// triggers at most one save per full pass.
							if (mismatchFoundLastLoop) {
								Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): Starting new trace save");
							
								mismatchFoundLastLoop = false;
								memoryTraceSaveData = true;
								memoryTraceSaveDataTimer = 0.33f;
							}
						}
					}
				}
			
				yield return null;
			}

			Debug.Log ("LoadSave: MemoryTraceSave(" + myIndex + "): - Stopping coroutine -");
		}

		/// <summary>
		/// Runs the timed cloud push first, then any pending debug clear, then a requested debug
		/// print.
		/// </summary>
		void Update ()
		{
			if (cloudAutoSync) {
				UpdateCloudDataPush ();
			}
		
			// Clearing also disables saving, so the cleared store is not refilled from memory
			// during this session.
			if (DbgClearCloudData) {
				DbgClearCloudData = false;
				saveDisabled = true;
				CloudDataHandler.ClearAllCloudData ();
			}
		
			if (DbgClearLocalData) {
				DbgClearLocalData = false;
				saveDisabled = true;
				LocalDataHandler.ClearAllLocalData ();
			}
		
			if (debugPrint) {
				debugPrint = false;
				PrintTracked ();
			}
		}
	
		/// <summary>
		/// Logs name, value, type, owning type, field attributes and storage target for each
		/// tracked field; List&lt;int&gt; values are printed as "&lt;array&gt;" and other values
		/// through ToString.
		/// </summary>
		public void PrintTracked ()
		{
			Debug.Log ("---- PRINTING TRACKED VARIABLES ----");
			for (int i = 0; i < trackedFieldsArray.Count; i++) {
				TrackedField trackedField = trackedFieldsArray [i];
				string name = trackedField.TargetFieldInfo.Name;
				string value = string.Empty;
				if (trackedField.TargetFieldInfo.FieldType == typeof(List<int>)) {
					value = "<array>";
				} else {
					value = trackedField.TargetFieldInfo.GetValue (trackedField.TargetObject).ToString ();
				}
				string type = trackedField.TargetFieldInfo.FieldType.ToString ();
				string owner = trackedField.TargetOwnerType.Name;
				string attributes = trackedField.TargetFieldInfo.Attributes.ToString ();
				string storage = "Local storage";
				if (trackedField.TargetStorageType == StorageType.STORAGE_CLOUD) {
					storage = "Cloud storage";
				}
				Debug.Log ("  Name: " + name + ",  Value: " + value + ",  Type: " + type + ",  Owner: " + owner + ",  Attributes: " + attributes + ",  Storage: " + storage);
			}
			Debug.Log ("---- DONE PRINTING TRACKED VARIABLES ----");
		}
	
	
		// -----------------------------------------------------------------
		// Base Handling Functions
		// -----------------------------------------------------------------

		// Creates the default save file from the current values of all tracked fields
		private static bool CreateSaveFile ()
		{
			Debug.Log ("LoadSave: Create default save-file");
			// Writes default.dat through LocalDataHandler's start/stop write session; each failure
			// below calls StopSaveData to close that session before returning false.
			if (!LocalDataHandler.StartSaveData (Application.persistentDataPath + "/default.dat")) {
				Debug.Log ("LoadSave: Unable to open local filestream for default save-file");
				return false;
			}
		
			// Save starting values for each tracked field into local data
			for (int i = 0; i < instance.trackedFieldsArray.Count; i++) {
				TrackedField trackedField = instance.trackedFieldsArray [i];
				if (!trackedField.SaveToLocalData ()) {
					Debug.Log ("LoadSave: Unable to save local data for default save-file");
					LocalDataHandler.StopSaveData ();
					return false;
				}
			}
		
			// Save a time-stamp for the local data. This will be compared to the time-stamp on the
			// cloud data in order to determine which is newer
		
			if (!LocalDataHandler.SaveDataItem ("Timestamp", 0)) {
				// Storing 0 ticks makes the default timestamp the smallest DateTime, so any real
				// save compares as newer.
				Debug.Log ("LoadSave: Unable to save local timestamp for default save-file");
				LocalDataHandler.StopSaveData ();
				return false;
			}
		
			// Close down the filestream
		
			if (!LocalDataHandler.StopSaveData ()) {
				Debug.Log ("LoadSave: Unable to close local filestream for default save-file");
				return false;
			}
		
			Debug.Log ("LoadSave: Default save-file created");

			return true;
		}
	
		/// <summary>
		/// Writes every tracked field, then the "Timestamp" tick count, to the per-user file and
		/// closes it. It uses LocalDataHandler.TimeStamp as it stands, so callers set it first:
		/// SaveData2 sets the current time, CopyCloudToLocal sets the cloud's timestamp.
		/// </summary>
		private static bool SaveDataLocal ()
		{
			Debug.Log ("LoadSave: Start saving local data");
			if (!LocalDataHandler.StartSaveData (Application.persistentDataPath + "/" + NPBinding.GameServices.LocalUser.Identifier + ".dat")) {
				Debug.Log ("LoadSave: Unable to open local filestream");
				return false;
			}
		
			// Save values for each tracked field into local data
			int trackedFieldCount = instance.trackedFieldsArray.Count;
			// The first field that fails to write ends the save; fields before it may already be
			// in the write session.
			for (int i = 0; i < trackedFieldCount; i++) {
				TrackedField trackedField = instance.trackedFieldsArray [i];
				if (!trackedField.SaveToLocalData ()) {
					Debug.Log ("LoadSave: Unable to save local data (" + trackedField.Name + ", " + trackedField.Value + ")");
					LocalDataHandler.StopSaveData ();
					return false;
				}
			}
		
			// Save a time-stamp for the local data. This will be compared to the time-stamp on the
			// cloud data in order to determine which is newer
		
			if (!LocalDataHandler.SaveDataItem ("Timestamp", LocalDataHandler.TimeStamp.Ticks)) {
				Debug.Log ("LoadSave: Unable to save local timestamp");
				LocalDataHandler.StopSaveData ();
				return false;
			}
		
			// Close down the filestream
		
			if (!LocalDataHandler.StopSaveData ()) {
				Debug.Log ("LoadSave: Unable to close local filestream");
				return false;
			}
		
			Debug.Log ("LoadSave: Local data saved with timestamp: " + LocalDataHandler.TimeStamp);

			return true;
		}
	
		private static bool LoadDataLocal ()
		{
			Debug.Log ("LoadSave: Start loading local data");
		
			// Open up the saved data
			if (!LocalDataHandler.LoadData (Application.persistentDataPath + "/" + NPBinding.GameServices.LocalUser.Identifier + ".dat")) {
				// Opening the file is the only step here that can fail; fields missing from the
				// file are logged by CopyFromLocalData and keep their current values.
				Debug.Log ("LoadSave: Unable to load local data");
				return false;
			}
		
			// Load values for each tracked field
		
			for (int i = 0; i < instance.trackedFieldsArray.Count; i++) {
				TrackedField trackedField = instance.trackedFieldsArray [i];
				trackedField.CopyFromLocalData ();
			}
		
			// Load a time-stamp for the local data. This will be compared to the time-stamp on the
			// cloud server in order to determine which is newer
		
			long savedTimestamp = LocalDataHandler.GetFieldValue<long> ("Timestamp");
			// The tick count becomes a DateTime; 0 gives the smallest DateTime, and a tick count
			// outside the DateTime range makes the constructor throw.
			LocalDataHandler.TimeStamp = new DateTime (savedTimestamp);
		
			Debug.Log ("LoadSave: Local data loaded with timestamp: " + LocalDataHandler.TimeStamp);

			return true;
		}
	
		// -----------------------------------------------------------------
		// Tracked Field
		// -----------------------------------------------------------------
	
		private class TrackedField
		{
		
			/// <summary>
			/// Reflection handle of the field, the object that owns it (null for static fields),
			/// the owning type used when printing, and the store it is mirrored to.
			/// </summary>
			public FieldInfo TargetFieldInfo;
			public UnityEngine.Object TargetObject;
			public Type TargetOwnerType;
			public StorageType TargetStorageType;
		
			/// <summary>
			/// Static scratch values shared by every TrackedField and used only inside
			/// CloudAndLocalDataMatch; they hold the values of the last comparison.
			/// </summary>
			private static bool localBoolValueTemp = false;
			private static bool cloudBoolValueTemp = false;
		
			private static int localIntValueTemp = 0;
			private static int cloudIntValueTemp = 0;

			private static long localLongValueTemp = 0;
			private static long cloudLongValueTemp = 0;

			private static float localFloatValueTemp = 0.0f;
			private static float cloudFloatValueTemp = 0.0f;
		
			private static double localDoubleValueTemp = 0.0;
			private static double cloudDoubleValueTemp = 0.0;

			private static string localStringValueTemp = string.Empty;
			private static string cloudStringValueTemp = string.Empty;

			private static List<int> localIntListValueTemp = null;
			private static List<int> cloudIntListValueTemp = null;

			private static List<float> localFloatListValueTemp = null;
			private static List<float> cloudFloatListValueTemp = null;

			private static List<sbyte> localSByteListValueTemp = null;
			private static List<sbyte> cloudSByteListValueTemp = null;
		
			/// <summary>
			/// The field name is also the storage key suffix: both stores use "PS" plus this name,
			/// so renaming a persisted field makes its saved value unreachable under the new key.
			/// </summary>
			public string Name {				
				get { return TargetFieldInfo.Name; }
			}
		
			/// <summary>
			/// Reads the field through reflection; value types come back boxed, and the typed
			/// branches below unbox them by cast.
			/// </summary>
			public object Value {
				get { return TargetFieldInfo.GetValue (TargetObject); }
			}

			/// <summary>
			/// Compares the field's current in-memory value, not the local file, with the cloud
			/// store, choosing a branch by exact field type. Scalars use == or !=, so floats must
			/// match exactly; lists compare counts first, then elements, and stop at the first
			/// difference. A type with no branch returns true.
			/// </summary>
			public bool CloudAndLocalDataMatch ()
			{
				if (TargetFieldInfo.FieldType == typeof(bool)) {
					localBoolValueTemp = (bool)Value;
					cloudBoolValueTemp = CloudDataHandler.GetBool ("PS" + Name);
					if (localBoolValueTemp != cloudBoolValueTemp) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud (" + localBoolValueTemp + " / " + cloudBoolValueTemp + ")");
					}
					return localBoolValueTemp == cloudBoolValueTemp;
				} else if (TargetFieldInfo.FieldType == typeof(int)) {
					localIntValueTemp = (int)Value;
					cloudIntValueTemp = CloudDataHandler.GetInt ("PS" + Name);
					if (localIntValueTemp != cloudIntValueTemp) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud (" + localIntValueTemp + " / " + cloudIntValueTemp + ")");
					}
					return localIntValueTemp == cloudIntValueTemp;
				} else if (TargetFieldInfo.FieldType == typeof(long)) {
					localLongValueTemp = (long)Value;
					cloudLongValueTemp = CloudDataHandler.GetLong ("PS" + Name);
					if (localLongValueTemp != cloudLongValueTemp) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud (" + localLongValueTemp + " / " + cloudLongValueTemp + ")");
					}
					return localLongValueTemp == cloudLongValueTemp;
				} else if (TargetFieldInfo.FieldType == typeof(float)) {
					localFloatValueTemp = (float)Value;
					cloudFloatValueTemp = CloudDataHandler.GetFloat ("PS" + Name);
					if (localFloatValueTemp != cloudFloatValueTemp) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud (" + localFloatValueTemp + " / " + cloudFloatValueTemp + ")");
					}
					return localFloatValueTemp == cloudFloatValueTemp;
				} else if (TargetFieldInfo.FieldType == typeof(double)) {
					localDoubleValueTemp = (double)Value;
					cloudDoubleValueTemp = CloudDataHandler.GetDouble ("PS" + Name);
					if (localDoubleValueTemp != cloudDoubleValueTemp) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud (" + localDoubleValueTemp + " / " + cloudDoubleValueTemp + ")");
					}
					return localDoubleValueTemp == cloudDoubleValueTemp;
				} else if (TargetFieldInfo.FieldType == typeof(string)) {
					localStringValueTemp = (string)Value;
					cloudStringValueTemp = CloudDataHandler.GetString ("PS" + Name);
					// A null string on either side counts as a mismatch unless both are null.
					if (!string.Equals (localStringValueTemp, cloudStringValueTemp)) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud (" + localStringValueTemp + " / " + cloudStringValueTemp + ")");
					}
					return string.Equals (localStringValueTemp, cloudStringValueTemp);
				} else if (TargetFieldInfo.FieldType == typeof(List<int>)) {
					// Example: local [1, 2, 3] against cloud [1, 2] fails on size; against [1, 5,
					// 3] it fails at index 1.
					localIntListValueTemp = (List<int>)Value;
					cloudIntListValueTemp = CloudDataHandler.GetListInt32 ("PS" + Name);
					if (localIntListValueTemp.Count != cloudIntListValueTemp.Count) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud size (" + localIntListValueTemp.Count + " / " + cloudIntListValueTemp.Count + ")");
						return false;
					}
					for (int i = 0; i < localIntListValueTemp.Count; i++) {
						if (localIntListValueTemp [i] != cloudIntListValueTemp [i]) {
							Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud at index " + i + " (" + localIntListValueTemp [i] + " / " + cloudIntListValueTemp [i] + ")");
							return false;
						}
					}
					return true;
				} else if (TargetFieldInfo.FieldType == typeof(List<float>)) {
					localFloatListValueTemp = (List<float>)Value;
					cloudFloatListValueTemp = CloudDataHandler.GetListSingle ("PS" + Name);
					if (localFloatListValueTemp.Count != cloudFloatListValueTemp.Count) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud size (" + localFloatListValueTemp.Count + " / " + cloudFloatListValueTemp.Count + ")");
						return false;
					}
					for (int i = 0; i < localFloatListValueTemp.Count; i++) {
						if (localFloatListValueTemp [i] != cloudFloatListValueTemp [i]) {
							Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud at index " + i + " (" + localFloatListValueTemp [i] + " / " + cloudFloatListValueTemp [i] + ")");
							return false;
						}
					}
					return true;
				} else if (TargetFieldInfo.FieldType == typeof(List<sbyte>)) {
					localSByteListValueTemp = (List<sbyte>)Value;
					cloudSByteListValueTemp = CloudDataHandler.GetListSByte ("PS" + Name);
					if (localSByteListValueTemp.Count != cloudSByteListValueTemp.Count) {
						Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud size (" + localSByteListValueTemp.Count + " / " + cloudSByteListValueTemp.Count + ")");
						return false;
					}
					for (int i = 0; i < localSByteListValueTemp.Count; i++) {
						if (localSByteListValueTemp [i] != cloudSByteListValueTemp [i]) {
							Debug.Log ("LoadSave: Data mismatch " + Name + " local / cloud at index " + i + " (" + localSByteListValueTemp [i] + " / " + cloudSByteListValueTemp [i] + ")");
							return false;
						}
					}
					return true;
				}
			
				return true;
			}
		
			public void CopyFromLocalData ()
			{
				// Check that the field is present in the local data
			
				if (!LocalDataHandler.HasField ("PS" + Name)) {
					// A field missing from the file, for example one added after the file was
					// written, keeps its current in-memory value.
					Debug.LogError ("Storage: No data found for field: " + Name);
					return;
				}
			
				// Perform the right cast when reading the local data
			
				if (TargetFieldInfo.FieldType == typeof(bool)) {
					// Reads from the data opened by LocalDataHandler.LoadData, so this is
					// meaningful only after LoadDataLocal has opened the file; the generic
					// argument matches the field's exact type.
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<bool> ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(int)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<int> ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(long)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<long> ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(float)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<float> ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(double)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<double> ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(string)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<string> ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(List<int>)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<List<int>> ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(List<float>)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<List<float>> ("PS" + Name));				
				} else if (TargetFieldInfo.FieldType == typeof(List<sbyte>)) {
					TargetFieldInfo.SetValue (TargetObject, LocalDataHandler.GetFieldValue<List<sbyte>> ("PS" + Name));				
				}
			}
		
			/// <summary>
			/// Unlike the local read, there is no presence check; each field receives whatever the
			/// cloud handler returns for its key. A field type with no branch is left unchanged.
			/// </summary>
			public void CopyFromCloudData ()
			{
				// Perform the right cast when reading the cloud data
				if (TargetFieldInfo.FieldType == typeof(bool)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetBool ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(int)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetInt ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(long)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetLong ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(float)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetFloat ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(double)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetDouble ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(string)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetString ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(List<int>)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetListInt32 ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(List<float>)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetListSingle ("PS" + Name));
				} else if (TargetFieldInfo.FieldType == typeof(List<sbyte>)) {
					TargetFieldInfo.SetValue (TargetObject, CloudDataHandler.GetListSByte ("PS" + Name));
				}
			}
		
			/// <summary>
			/// Passes the boxed value through one untyped call and leaves the typing to
			/// LocalDataHandler; its result lets SaveDataLocal stop at the first failing field.
			/// </summary>
			public bool SaveToLocalData ()
			{
				return LocalDataHandler.SaveDataItem ("PS" + Name, Value);
			}
		
			/// <summary>
			/// Casts the boxed value to the field's exact type and calls the matching typed setter
			/// under "PS" plus the field name; a field type with no branch writes nothing.
			/// </summary>
			public void SaveToCloudData ()
			{
				// Perform the right cast when writing the cloud data
			
				if (TargetFieldInfo.FieldType == typeof(bool)) {
					CloudDataHandler.SetBool ("PS" + Name, (bool)Value);
				} else if (TargetFieldInfo.FieldType == typeof(int)) {
					CloudDataHandler.SetInt ("PS" + Name, (int)Value);
				} else if (TargetFieldInfo.FieldType == typeof(long)) {
					CloudDataHandler.SetLong ("PS" + Name, (long)Value);
				} else if (TargetFieldInfo.FieldType == typeof(float)) {
					CloudDataHandler.SetFloat ("PS" + Name, (float)Value);
				} else if (TargetFieldInfo.FieldType == typeof(double)) {
					CloudDataHandler.SetDouble ("PS" + Name, (double)Value);
				} else if (TargetFieldInfo.FieldType == typeof(string)) {
					CloudDataHandler.SetString ("PS" + Name, (string)Value);
				} else if (TargetFieldInfo.FieldType == typeof(List<int>)) {
					CloudDataHandler.SetListInt32 ("PS" + Name, (List<int>)Value);
				} else if (TargetFieldInfo.FieldType == typeof(List<float>)) {
					CloudDataHandler.SetListSingle ("PS" + Name, (List<float>)Value);
				} else if (TargetFieldInfo.FieldType == typeof(List<sbyte>)) {
					CloudDataHandler.SetListSByte ("PS" + Name, (List<sbyte>)Value);
				}
			}
		}
	}
}
