using UnityEngine;

namespace tactical.gamemode.sniper
{
	/// <summary>
	/// Controller of a gunship mission (scene child "_GunshipGameMode").
	/// </summary>
	public class GunshipGameMode : MonoBehaviour
	{
		/// <summary>
		/// True while the mission summary is up; the scene is then reloaded without its black
		/// screen.
		/// </summary>
		public static bool IsInSummary = false;
	}
}
