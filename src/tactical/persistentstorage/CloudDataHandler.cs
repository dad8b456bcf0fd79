/*
 * Wraps the Native Plugins cloud key-value store in static methods and keeps the sync state in
 * static flags shared by every instance. An enabled instance has to exist: its OnEnable reads the
 * permanent opt-out flag from PlayerPrefs and subscribes to the plugin's change and sync events.
 * Callers then use Initialize and Synchronize, and OnSynchronizeCompleted sets InitialSyncDone,
 * HasCloudData and TimeStamp from the "DataAvailable" and "Timestamp" keys. OnKeyValueStoreChanged
 * keeps the last array of changed keys, and ClearAllCloudData later removes those keys. The typed
 * Get/Set helpers store values in the plugin's own types: long as a string, int as long, float as
 * double.
 */
using UnityEngine; 							// Debug, MonoBehaviour
using System;								// DateTime
using VoxelBusters.NativePlugins;			// CloudServices
using System.Collections;					// IList
using System.Collections.Generic; 			// List<T>

namespace tactical.persistentstorage 
{

	/// <summary>
	/// All state is static, so every instance reads and writes the same flags. Each enabled
	/// instance adds its own pair of event handlers.
	/// </summary>
	public class CloudDataHandler  : MonoBehaviour
	{

		/// <summary>
		/// Cleared by Reset and by Synchronize(true). OnSynchronizeCompleted sets it after both
		/// success and failure, so it means the first sync has finished, not that it succeeded.
		/// </summary>
		static bool initialSyncDone = false;			// Set to true when a sync is done
		static bool hasCloudData = false;				// If true, we have loaded available data in the cloud (that might not be the same as the one in this session)
		/// <summary>
		/// Set by a failed sync, by DisablePermanently, or in OnEnable when the PlayerPrefs key
		/// exists. Cleared by Reset. The Get/Set helpers in this class do not consult it.
		/// </summary>
		static bool cloudSaveDisabled = false;			// If true, no saving/loading from cloud storage is made for this session
		/// <summary>
		/// Loaded in OnEnable and set by DisablePermanently. Reset leaves it untouched, so it
		/// survives a change of user.
		/// </summary>
		static bool cloudSavePermanentlyDisabled = false; // If true, always disable cloud save
		/// <summary>
		/// Holds the key array from the last external-change event. It is replaced rather than
		/// merged, and it stays null until the first such event.
		/// </summary>
		static string[] allCloudKeysArray; 				// All keys we will get if everything goes as expected
		/// <summary>
		/// Raised by Synchronize and lowered by OnSynchronizeCompleted for either outcome.
		/// </summary>
		static bool syncInProgress = false;				// Is a synchronize with the cloud in progress?
		
		/// <summary>
		/// Gets a value indicating whether initial synchronize is done or not.
		/// </summary>
		/// <value><c>true</c> if initial sync done; otherwise, <c>false</c>.</value>
		public static bool InitialSyncDone
		{
			get { 
				return initialSyncDone; 
			}
		}
		
		/// <summary>
		/// Gets or sets the timestamp from cloud data.
		/// </summary>
		/// <value>The time stamp.</value>
		public static System.DateTime TimeStamp 
		{
			// Written only after a successful sync that finds DataAvailable set to "Yes".
			// Otherwise it keeps its previous value, which is DateTime.MinValue before any
			// assignment.
			get;
			set;
		}

		/// <summary>
		/// If true, there is data available in the cloud that could be loaded.
		/// </summary>
		/// <value><c>true</c> if has cloud data; otherwise, <c>false</c>.</value>
		public static bool HasCloudData
		{
			get {
				return hasCloudData;
			}
			set {
				hasCloudData = value;
			}
		}
				
		/// <summary>
		/// Gets or sets a value indicating whether cloud storage is disabled for this session.
		/// </summary>
		/// <value><c>true</c> if cloud save disabled; otherwise, <c>false</c>.</value>
		public static bool CloudSaveDisabled
		{
			get {
				return cloudSaveDisabled;
			}
			set {
				cloudSaveDisabled = value;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether cloud save have been permanently disabled or not.
		/// </summary>
		/// <value><c>true</c> if cloud save permanently disabled; otherwise, <c>false</c>.</value>
		public static bool CloudSavePermanentlyDisabled
		{
			get { 
				return cloudSavePermanentlyDisabled; 
			}
		}

		/// <summary>
		/// Gets a value indicating whether there is any synchronization ongoing. 
		/// </summary>
		/// <value><c>true</c> if sync in progress; otherwise, <c>false</c>.</value>
		public static bool SyncInProgress
		{
			get { 
				return syncInProgress; 
			}
		}


		/// <summary>
		/// Resets parts of this instance. Call this function when a new user logs in.
		/// </summary>
		public static void Reset()
		{
			// Clears the session flags for a new user. It leaves cloudSavePermanentlyDisabled,
			// TimeStamp and allCloudKeysArray as they are.
			initialSyncDone = false;			
			hasCloudData = false;				
			cloudSaveDisabled = false;			
			syncInProgress = false;				
		}
		
						
		/// <summary>
		/// Disables cloud save permanently.
		/// </summary>
		public static void DisablePermanently()
		{
			// Set variables and persist this in storage
			cloudSavePermanentlyDisabled = true;
			cloudSaveDisabled = true;
			// The stored value 1 is never read back, because OnEnable only checks whether the key
			// exists.
			PlayerPrefs.SetInt("CloudSavePermanentlyDisabled", 1);
		}

		
		/// <summary>
		/// This function is called when the object becomes enabled and active.
		/// </summary>
		/// <remarks>
		/// Register synchronize handler and load permanently disabled flag
		/// </remarks>
		void OnEnable ()
		{
			// Named constant used to compare HasKey's result against true.
			const bool keyExists = true;

			// Get the flag that indicates that cloud save is permanently disabled
			cloudSavePermanentlyDisabled = (PlayerPrefs.HasKey("CloudSavePermanentlyDisabled") == keyExists); 
			// The permanent opt-out also sets the session flag, so once DisablePermanently has run
			// on this device, cloudSaveDisabled is true from the start of every later session.
			if(cloudSavePermanentlyDisabled)
			{
				Debug.Log("LoadSave: Cloud save is permanently disabled");
				cloudSaveDisabled = true;
			}
			
			// Register to a number of cloud callbacks
			CloudServices.KeyValueStoreDidChangeExternallyEvent += OnKeyValueStoreChanged;
			// The handlers are instance methods. OnDisable removes these same delegates, so
			// disabling and re-enabling the component does not leave duplicate handlers behind.
			CloudServices.KeyValueStoreDidSynchroniseEvent += OnSynchronizeCompleted;
		}

		/// <summary>
		/// This function is called when the behaviour becomes disabled. This is also called when the object is destroyed and
		/// can be used for any cleanup code.
		/// </summary>
		void OnDisable ()
		{
			// Unregister to cloud events
			CloudServices.KeyValueStoreDidChangeExternallyEvent  -= OnKeyValueStoreChanged;
			CloudServices.KeyValueStoreDidSynchroniseEvent  -= OnSynchronizeCompleted;		
		}

		
		/// <summary>
		/// Clears all cloud data for current player.
		/// </summary>
		public static void ClearAllCloudData()
		{			
			Debug.Log("LoadSave: Clear all cloud-data for " + NPBinding.GameServices.LocalUser.Name);
			
			// Clear all known keys (could have been changed)
			if(allCloudKeysArray != null)
			{
				// Removes only the keys reported by the most recent change event. Keys that were
				// never reported that way stay in the store.
				for(int i = 0; i < allCloudKeysArray.Length; i++) 
				{
					NPBinding.CloudServices.RemoveKey(allCloudKeysArray[i]);
				}
			}
			
			// Remove the special key "DataAvailable"
			NPBinding.CloudServices.RemoveKey("DataAvailable");
			
			// Do the actual synchronization to cloud
			NPBinding.CloudServices.Synchronise();
		}
		
		
		/// <summary>
		/// Initialize the cloud store.
		/// </summary>
		public static void Initialize()
		{
			Debug.Log("LoadSave: Initialize cloud for " + NPBinding.GameServices.LocalUser.Name);
			// Run this before Synchronize. The plugin reports its results later through the events
			// subscribed in OnEnable.
			NPBinding.CloudServices.Initialise();
		}
		
		
		/// <summary>
		/// Synchronize the cloud storage.
		/// </summary>
		/// <param name="initialSync">If set to <c>true</c>, this is the first synchronization.</param>
		public static void Synchronize(bool initialSync = false)
		{
			Debug.Log("LoadSave: Start cloud synchronize for " + NPBinding.GameServices.LocalUser.Name);		
			// Only an initial sync lowers initialSyncDone, so InitialSyncDone stays true while
			// later syncs run.
			if(initialSync)
			{
				initialSyncDone = false;
			}
			syncInProgress = true;
			// Asynchronous: the result arrives through OnSynchronizeCompleted, which clears
			// syncInProgress again.
			NPBinding.CloudServices.Synchronise();
		}
		
		
		/// <summary>
		/// Called back when a synchronization is completed
		/// </summary>
		/// <param name="success">If set to <c>true</c> it the  synchronization was successfull.</param>
		void OnSynchronizeCompleted(bool success)
		{
			// Cleared first, so the flag drops on both the failure path and the success path.
			syncInProgress = false;
			if(!success)
			{
				Debug.Log("LoadSave: Cloud synchronize failed for " + NPBinding.GameServices.LocalUser.Name);
				
				// A failed sync still counts as the initial sync being finished, but it turns
				// cloud save off for the rest of the session, until Reset is called.
				initialSyncDone = true;
				hasCloudData = false;
				cloudSaveDisabled = true;
				
				return;
			}
						
			// Check if we have any available data
			string dataAvailable = GetString("DataAvailable");
			// Only the exact string "Yes" counts as data. A missing key (null) or any other text
			// means there is nothing to load.
			if((dataAvailable != null) && (dataAvailable.Equals("Yes")))
			{
				// Yes, we have data to load. Get timestamp
				hasCloudData = true;	
				// GetLong parses the stored text, and the result is used as DateTime ticks. For
				// example, "600" gives a time 600 ticks after DateTime.MinValue.
				TimeStamp = new System.DateTime(GetLong("Timestamp"));
				Debug.Log("LoadSave: Cloud synchronize done for " + NPBinding.GameServices.LocalUser.Name  + ", timestamp: " + TimeStamp.ToString());	
			}
			else
			{
				// No data available
				hasCloudData = false;	
				Debug.Log("LoadSave: Cloud synchronize done for " + NPBinding.GameServices.LocalUser.Name + ", no data");	
			}
			initialSyncDone = true;  // Always end up here even if nothing is found in cloud
		}
		
		
		/// <summary>
		/// Called when any cloud value has changed due to synchronization.
		/// </summary>
		/// <param name="reason">Reason for change.</param>
		/// <param name="changedKeys">List of changed keys.</param>
		void OnKeyValueStoreChanged(eCloudDataStoreValueChangeReason reason, string[] changedKeys)
		{
			Debug.Log("LoadSave: OnKeyValyeStoreChanged(), changedKeys=" + changedKeys.Length  + " for " + NPBinding.GameServices.LocalUser.Name); 
			// Replaces the previous array, so only this event's keys are remembered for
			// ClearAllCloudData.
			allCloudKeysArray = changedKeys;
		}


		/// <summary>
		/// Helper function to get a bool value from cloud store.
		/// </summary>
		/// <returns>The bool.</returns>
		/// <param name="key">Key.</param>
		public static bool GetBool(string key)
		{
			return NPBinding.CloudServices.GetBool(key);
		}
		
		/// <summary>
		/// Helper function to get a int value from cloud store.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="key">Key.</param>
		public static int GetInt(string key)
		{
			// The cast is unchecked by default, so a stored 2147483648 comes back as -2147483648.
			return (int)NPBinding.CloudServices.GetLong(key);	// Int is seem to be casted to long in Native Plugins and need this conversion
		}

		/// <summary>
		/// Helper function to get a long value from cloud store. Uses conversion via string.
		/// </summary>
		/// <returns>The long.</returns>
		/// <param name="key">Key.</param>
		public static long GetLong(string key)
		{
			// Pairs with SetLong, which writes the number as text. Convert.ToInt64 returns 0 for a
			// null string, so a missing key reads as 0, while non-numeric text throws
			// FormatException.
			return System.Convert.ToInt64(NPBinding.CloudServices.GetString(key));
		}

		/// <summary>
		/// Helper function to get a float value from cloud store.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="key">Key.</param>
		public static float GetFloat(string key)
		{
			// Narrowing from double to float can lose precision, for example in the low digits of
			// 0.1.
			return (float)NPBinding.CloudServices.GetDouble(key);
		}
		
		/// <summary>
		/// Helper function to get a double value from cloud store.
		/// </summary>
		/// <returns>The double.</returns>
		/// <param name="key">Key.</param>
		public static double GetDouble(string key)
		{
			return NPBinding.CloudServices.GetDouble(key);
		}
		
		/// <summary>
		/// Helper function to get a string value from cloud store.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="key">Key.</param>
		public static string GetString(string key)
		{
			return NPBinding.CloudServices.GetString(key);
		}

		/// <summary>
		/// Helper function to get a list of sbytes from cloud store.
		/// </summary>
		/// <returns>The list of sbyte.</returns>
		/// <param name="key">Key.</param>
		public static List<sbyte> GetListSByte(string key)
		{
			// No native list-support in Native Plugins. Have to do some casting/conversion
			IList listValue = NPBinding.CloudServices.GetList(key);
			List<sbyte> list = new List<sbyte>();
			for(int i = 0; i < listValue.Count; i++)
			{
				// Convert.ToSByte throws OverflowException for any element outside -128..127.
				list.Add(System.Convert.ToSByte(listValue[i]));
			}
			return list;
		}
				
		/// <summary>
		/// Helper function to get a list of int32 from cloud store.
		/// </summary>
		/// <returns>The list of int32.</returns>
		/// <param name="key">Key.</param>
		public static List<int> GetListInt32(string key)
		{
			// No native list-support in Native Plugins. Have to do some casting/conversion
			IList listValue = NPBinding.CloudServices.GetList(key);
			List<int> list = new List<int>();
			for(int i = 0; i < listValue.Count; i++)
			{
				// Convert.ToInt32 rounds fractional numbers and throws OverflowException outside
				// the int range.
				list.Add(System.Convert.ToInt32(listValue[i]));
			}
			return list;
		}
				
		/// <summary>
		/// Helper function to get a list of single float from cloud store.
		/// </summary>
		/// <returns>The list of single.</returns>
		/// <param name="key">Key.</param>
		public static List<float> GetListSingle(string key)
		{
			// No native list-support in Native Plugins. Have to do some casting/conversion
			IList listValue = NPBinding.CloudServices.GetList(key);
			List<float> list = new List<float>();
			for(int i = 0; i < listValue.Count; i++)
			{
				// Each element is narrowed to float, whatever numeric type the plugin returned.
				list.Add(System.Convert.ToSingle(listValue[i]));
			}
			return list;
		}
				


		/// <summary>
		/// Helper function to set bool value in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetBool(string key, bool value)
		{
			NPBinding.CloudServices.SetBool(key, value);
		}
		
		/// <summary>
		/// Helper function to set int value in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetInt(string key, int value)
		{
			// Widened to long so that GetInt can read it back with the plugin's long getter.
			NPBinding.CloudServices.SetLong(key, value);	// Int is seem to be casted to long in Native Plugins and need this conversion
		}
		
		/// <summary>
		/// Helper function to set long value in cloud store. Use conversion via string.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetLong(string key, long value)
		{
			// Stored as text, so only GetLong, which parses the string, reads it back correctly.
			// GetInt uses the plugin's long getter instead.
			NPBinding.CloudServices.SetString(key, value.ToString());
		}

		/// <summary>
		/// Helper function to set float value in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetFloat(string key, float value)
		{
			// Widened to double. GetFloat narrows it back to float.
			NPBinding.CloudServices.SetDouble(key, value);		// Floats are seem to be casted to double and need this conversion
		}
		
		/// <summary>
		/// Helper function to set double value in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetDouble(string key, double value)
		{
			NPBinding.CloudServices.SetDouble(key, value);
		}
		
		/// <summary>
		/// Helper function to set string value in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetString(string key, string value)
		{
			NPBinding.CloudServices.SetString(key, value);
		}

		/// <summary>
		/// Helper function to set list of sbytes in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetListSByte(string key, List<sbyte> value)
		{
			// The list is passed to the plugin as it is. GetListSByte converts each element back
			// when reading.
			NPBinding.CloudServices.SetList(key, value);
		}
		
		/// <summary>
		/// Helper function to set list of int32 in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetListInt32(string key, List<int> value)
		{
			NPBinding.CloudServices.SetList(key, value);
		}

		/// <summary>
		/// Helper function to set list of single float in cloud store.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetListSingle(string key, List<float> value)
		{
			NPBinding.CloudServices.SetList(key, value);
		}	
	}
}
