using System.Collections.Generic;
using UnityEngine;

namespace tactical.sound
{
	/// <summary>
	/// Plays the named sound effects (scene child "_SoundManager"). Each 2-D sound has its own
	/// AudioSource on a child object named after it, restarted on every play; a 3-D sound gets a
	/// new object of that name at its position.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		public static SoundManager instance;

		private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

		void Awake()
		{
			instance = this;
		}

		public AudioSource PlaySound(string name)
		{
			return PlaySound(name, 1f);
		}

		public AudioSource PlaySound(string name, float volume)
		{
			AudioSource source;
			if (!sources.TryGetValue(name, out source))
			{
				source = CreateSource(name);
				sources[name] = source;
			}
			source.volume = volume;
			source.Play();
			return source;
		}

		/// <summary>
		/// Plays the sound in 3-D at position. Distance roll-off and voice priority belong to
		/// the audio engine, which is not rebuilt here.
		/// </summary>
		public AudioSource PlaySound(string name, float volume, Vector3 position, float maxDistance, int priority)
		{
			AudioSource source = CreateSource(name);
			source.transform.position = position;
			source.volume = volume;
			source.Play();
			return source;
		}

		private AudioSource CreateSource(string name)
		{
			GameObject soundObject = new GameObject();
			soundObject.name = name;
			soundObject.transform.SetParent(transform);
			return soundObject.AddComponent<AudioSource>();
		}
	}
}
