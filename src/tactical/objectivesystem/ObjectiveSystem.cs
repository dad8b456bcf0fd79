using UnityEngine;

namespace tactical.objectivesystem
{
	/// <summary>
	/// Manages the mission objectives (scene child "_ObjectiveSystem"); switched off when the
	/// summary opens.
	/// </summary>
	public class ObjectiveSystem : MonoBehaviour
	{
	}
}
