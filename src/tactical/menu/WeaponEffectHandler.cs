using UnityEngine;

namespace tactical.menu
{
	/// <summary>
	/// Watches the store's buy and upgrade effects. Each time one of them starts playing the
	/// handler is occupied for effectTime seconds, and the store takes no input meanwhile.
	/// </summary>
	public class WeaponEffectHandler : MonoBehaviour
	{
		[SerializeField] private ParticleSystem[] effects = new ParticleSystem[0];
		[SerializeField] private float effectTime = 1f;

		private bool[] wasPlaying;
		private float occupiedTimer;

		public bool IsOccupied
		{
			get { return occupiedTimer > 0f; }
		}

		void Awake()
		{
			wasPlaying = new bool[effects.Length];
		}

		void Update()
		{
			if (occupiedTimer > 0f)
			{
				occupiedTimer -= Time.deltaTime;
			}

			for (int i = 0; i < effects.Length; i++)
			{
				bool playing = effects[i].IsAlive();
				if (playing && !wasPlaying[i])
				{
					occupiedTimer = effectTime;
				}
				wasPlaying[i] = playing;
			}
		}
	}
}
