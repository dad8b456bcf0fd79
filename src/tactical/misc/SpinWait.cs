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
		[SerializeField] private float degreesPerSecond = 360f;

		private static SpinWait instance = null;

		void Awake()
		{
			instance = this;
			spinner.SetActive(false);
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		void Update()
		{
			// Unscaled, so the spinner also turns while the game is paused.
			spinner.transform.Rotate(new Vector3(0f, 0f, -degreesPerSecond * Time.unscaledDeltaTime));
		}

		public static void StartSpin()
		{
			SetSpinning(true);
		}

		public static void StopSpin()
		{
			SetSpinning(false);
		}

		private static void SetSpinning(bool spinning)
		{
			if (instance == null)
			{
				Debug.Log("SpinWait: No spinner in scene");
				return;
			}
			instance.spinner.SetActive(spinning);
		}
	}
}
