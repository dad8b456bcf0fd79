using UnityEngine;

namespace tactical.objectivesystem
{
	/// <summary>
	/// Base of the mission objectives. A scene without any (and with an EnemyWaveController) is
	/// a wave level.
	/// </summary>
	public class BaseObjective : MonoBehaviour
	{
	}
}
