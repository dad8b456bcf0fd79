// Stand-in for UnityEngine.ParticleSystem (Unity engine API): holds playing/paused state; alive while playing or paused; no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// Unity's default play-on-awake: a new system plays until stopped.
		[SerializeField] private bool m_Playing = true;
		private bool paused;

		public bool isPlaying { get { return m_Playing; } }

		// Play, Stop, Simulate and IsAlive act on this system and the ones below it.
		public void Play()
		{
			foreach (ParticleSystem system in WithChildren(true))
			{
				system.m_Playing = true;
				system.paused = false;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem system in WithChildren(true))
			{
				system.m_Playing = false;
				system.paused = false;
			}
		}

		public bool IsAlive()
		{
			foreach (ParticleSystem system in WithChildren(true))
			{
				if (system.m_Playing || system.paused)
					return true;
			}
			return false;
		}

		// Leaves the system paused (there are no particles to advance).
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem system in WithChildren(withChildren))
			{
				system.m_Playing = false;
				system.paused = true;
			}
		}

		private ParticleSystem[] WithChildren(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}
}
