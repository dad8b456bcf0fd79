using UnityEngine;

namespace tactical.objects.weapons
{
	/// <summary>
	/// Base class of the rifles.
	/// </summary>
	public class Rifle : MonoBehaviour
	{
		/// <summary>
		/// How the scoped camera is controlled: DEFAULT zooms with the zoom knob, HITMAN with a
		/// two-finger pinch.
		/// </summary>
		public enum CameraMovementType
		{
			DEFAULT,
			HITMAN
		}
	}
}
