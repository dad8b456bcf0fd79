using UnityEngine;

namespace tactical.sound
{
	/// <summary>
	/// Plays the level music. FadeOutMusic(true) fades it out over fadeDuration seconds of
	/// unscaled time (the summary freezes game time) and stops it; FadeOutMusic(false) brings it
	/// back at its volume.
	/// </summary>
	public class MusicController : MonoBehaviour
	{
		[SerializeField]
		private AudioSource music;
		[SerializeField]
		private float fadeDuration = 1f;

		private float musicVolume;
		private bool fadingOut;

		void Awake()
		{
			if (!music)
			{
				music = GetComponent<AudioSource>();
			}
		}

		public void FadeOutMusic(bool fadeOut)
		{
			if (fadeOut)
			{
				if (!fadingOut)
				{
					musicVolume = music.volume;
				}
				fadingOut = true;
			}
			else
			{
				if (fadingOut)
				{
					music.volume = musicVolume;
				}
				fadingOut = false;
			}
		}

		void Update()
		{
			if (fadingOut)
			{
				music.volume = music.volume - musicVolume * Time.unscaledDeltaTime / fadeDuration;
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
