using UnityEngine;

namespace tactical.markersystem
{
	/// <summary>
	/// Marks targets for the player (scene child "_MarkerSystem"). The add-markers boost turns
	/// on AutoEnable so markers are placed automatically.
	/// </summary>
	public class MarkerSystem : MonoBehaviour
	{
		public static bool AutoEnable = false;
	}
}
