using UnityEngine;

namespace tactical.menu
{
	/// <summary>
	/// In-mission pause menu. paused is true while the game is paused; the summary clears it.
	/// </summary>
	public class PauseGame : MonoBehaviour
	{
		public static bool paused;

		/// <summary>
		/// Effect shown when energy was earned from an ad while paused.
		/// </summary>
		[SerializeField] private ParticleSystem[] energyEffect = new ParticleSystem[0];

		public void PlayEnergyEffect()
		{
			Debug.Log("PauseGame: Play energy effect");
			foreach (ParticleSystem effect in energyEffect)
			{
				effect.Play();
			}
		}
	}
}
