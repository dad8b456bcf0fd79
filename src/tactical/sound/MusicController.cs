using UnityEngine;

namespace tactical.sound
{
	/// <summary>
	/// Plays the level music. FadeOutMusic(true) fades it out, from full volume in fadeDuration
	/// seconds of unscaled time (the summary freezes game time), and stops it.
	/// </summary>
	public class MusicController : MonoBehaviour
	{
		[SerializeField]
		private AudioSource music;
		[SerializeField]
		private float fadeDuration = 1f;

		private bool fadingOut;

		public void FadeOutMusic(bool fadeOut)
		{
			fadingOut = fadeOut;
		}

		void Update()
		{
			if (fadingOut)
			{
				music.volume = music.volume - Time.unscaledDeltaTime / fadeDuration;
				if (music.volume <= 0f)
				{
					music.volume = 0f;
					music.Stop();
					fadingOut = false;
				}
			}
		}
	}
}
