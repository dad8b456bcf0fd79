using UnityEngine;

namespace tactical.objects.vehicles.drone
{
	/// <summary>
	/// The hidden secret drone of a level; switched off when the summary opens.
	/// </summary>
	public class SecretDroneController : MonoBehaviour
	{
	}
}
