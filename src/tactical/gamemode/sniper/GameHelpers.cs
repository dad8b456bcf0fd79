using UnityEngine;

namespace tactical.gamemode.sniper
{
	/// <summary>
	/// Flags of the level being played (scene child "_GameHelpers"), set by the level and the
	/// input code and read by the HUD.
	/// </summary>
	public class GameHelpers : MonoBehaviour
	{
		/// <summary>
		/// The level is played with the minigun instead of a sniper rifle.
		/// </summary>
		public static bool IsMinigunLevel = false;

		/// <summary>
		/// A single finger is dragging (looking around).
		/// </summary>
		public static bool TouchIsMoving = false;

		/// <summary>
		/// A HUD button was pressed during the last frame.
		/// </summary>
		public static bool ButtonPressedLastFrame = false;

		/// <summary>
		/// A two-finger pinch zoom is in progress.
		/// </summary>
		public static bool IsZooming = false;
	}
}
