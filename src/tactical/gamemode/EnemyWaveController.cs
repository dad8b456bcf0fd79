using UnityEngine;

namespace tactical.gamemode
{
	/// <summary>
	/// Spawns the enemy waves of a wave level. A scene holding one and no objective is a wave
	/// level (SceneCommon turns on the wave HUD).
	/// </summary>
	public class EnemyWaveController : MonoBehaviour
	{
	}
}
