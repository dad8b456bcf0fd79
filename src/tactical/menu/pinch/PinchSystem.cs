using UnityEngine;
using tactical.persistentstorage;

namespace tactical.menu.pinch
{
	/// <summary>
	/// Holds the pinch triggers placed below it (streaks, level clears, chapter clears). Their
	/// state lives in the cloud store: it is loaded when the system wakes up and written by
	/// SaveToCloud, which every save calls.
	/// </summary>
	public class PinchSystem : MonoBehaviour
	{
		private static PinchSystem instance = null;

		private PinchType[] pinches;

		public static PinchSystem Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Cloud values are only read and written once the first sync is done, as for the rest
		/// of the progress.
		/// </summary>
		private static bool CloudAvailable
		{
			get { return !CloudDataHandler.CloudSaveDisabled && CloudDataHandler.InitialSyncDone; }
		}

		void Awake()
		{
			instance = this;
			pinches = GetComponentsInChildren<PinchType>(true);

			if (CloudAvailable)
			{
				foreach (PinchType pinch in pinches)
				{
					pinch.SavedState = CloudDataHandler.GetInt(pinch.CloudKey);
				}
				Debug.Log("PinchSystem: Loaded " + pinches.Length + " pinches from cloud");
			}
		}

		public void SaveToCloud()
		{
			if (!CloudAvailable)
			{
				Debug.Log("PinchSystem: Cloud not available, pinches not saved");
				return;
			}

			foreach (PinchType pinch in pinches)
			{
				CloudDataHandler.SetInt(pinch.CloudKey, pinch.SavedState);
			}
			Debug.Log("PinchSystem: Saved " + pinches.Length + " pinches to cloud");
		}

		/// <summary>
		/// The counter pinch of the given kind, or null when there is none of type T.
		/// </summary>
		public T GetPinch<T>(PinchTypeNumber.Kind kind) where T : PinchType
		{
			foreach (PinchType pinch in pinches)
			{
				PinchTypeNumber number = pinch as PinchTypeNumber;
				if (pinch is T && number != null && number.PinchKind == kind)
				{
					return (T)pinch;
				}
			}
			return null;
		}

		/// <summary>
		/// The pinch of type T tied to a mission number or chapter index, or null.
		/// </summary>
		public T GetPinch<T>(int index) where T : PinchType
		{
			foreach (PinchType pinch in pinches)
			{
				if (pinch is T && pinch.HasIndex(index))
				{
					return (T)pinch;
				}
			}
			return null;
		}
	}
}
