// Stand-in for UnityEngine.AudioSource (Unity engine API): holds its volume and whether it is playing; sounds nothing.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private float m_Volume = 1f;
		private bool playing;

		// 0..1; values outside are clamped.
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp(value, 0f, 1f); } }

		// True from Play until Stop (no clip runs out here).
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
