using UnityEngine;

namespace tactical.gamemode.sniper
{
	/// <summary>
	/// Controller of a sniper mission (scene child "_SniperGameMode"): the state of the
	/// mission, the player's health and the summary flag.
	/// </summary>
	public class SniperGameMode : MonoBehaviour
	{
		public enum GameStates
		{
			PLAYING,
			WON
		}

		public static GameStates GameState = GameStates.PLAYING;

		/// <summary>
		/// True while the mission summary is up; the scene is then reloaded without its black
		/// screen.
		/// </summary>
		public static bool IsInSummary = false;

		/// <summary>
		/// Set from SniperSceneParameters when the level starts.
		/// </summary>
		public static float PlayerHealth = 100f;
	}
}
