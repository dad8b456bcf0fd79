using UnityEngine;

namespace tactical.misc
{
	/// <summary>
	/// Busy spinner overlay shown while the game waits for a backend answer (the store's product
	/// list). One per scene; the static calls show and hide it.
	/// </summary>
	public class SpinWait : MonoBehaviour
	{
		[SerializeField] private GameObject spinner = null;

		private static SpinWait instance = null;

		void Awake()
		{
			instance = this;
			spinner.SetActive(false);
		}

		public static void StartSpin()
		{
			instance.spinner.SetActive(true);
		}

		public static void StopSpin()
		{
			instance.spinner.SetActive(false);
		}
	}
}
