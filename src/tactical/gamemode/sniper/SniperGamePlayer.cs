using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tactical.gamemode.sniper
{
	/// <summary>
	/// Results of the mission being played by the sniper player (scene child
	/// "_SniperGamePlayer"), filled during the mission and shown by the summary.
	/// </summary>
	public class SniperGamePlayer : MonoBehaviour
	{
		public static bool IsInSniperLevel = false;
		public static bool IsInWaveLevel = false;
		public static bool WonLevel = false;
		/// <summary>
		/// Why the mission was lost, null when it was not.
		/// </summary>
		public static string FailureReason = null;
		/// <summary>
		/// Mission time in seconds.
		/// </summary>
		public static float GameTime = 0f;

		public static int EnemiesKilled = 0;
		public static int FriendlyKilled = 0;
		public static int ShotsFired = 0;
		public static int ShotsFired25 = 0;
		public static int ShotsFired40 = 0;
		public static int ShotsFired105 = 0;
		public static int AddMarkersUsed = 0;

		public static BodypartHitCounter bodypartHitCounter = new BodypartHitCounter();

		/// <summary>
		/// One SummaryScreenInfo per objective, in key order.
		/// </summary>
		public static SortedList ObjectiveInfo = new SortedList();

		/// <summary>
		/// Ids of the secrets found in the mission.
		/// </summary>
		public static List<int> SecretIDs = new List<int>();

		public static int ExpReward = 0;
		public static int CashReward = 0;
	}
}
