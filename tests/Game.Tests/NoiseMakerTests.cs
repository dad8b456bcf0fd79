/*
 * A NoiseMaker with fixed spans of 1 s quiet and 2 s active is stepped in quarter-second frames,
 * for both a repeating and a one-shot maker. The test checks its light and particles, the
 * EnvironmentNoise count, and the sound object placed under SoundManager.
 */
using tactical.misc;
using tactical.sound;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NoiseMakerTests : TestHost
	{
		// Quiet for 1 s, active for 2 s, in quarter-second frames.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void NoiseMakerAlternatesQuietAndActiveSpans(bool oneShot)
		{
			EnvironmentNoise environment = new GameObject("_EnvironmentNoise").AddComponent<EnvironmentNoise>();
			SoundManager sounds = new GameObject("_SoundManager").AddComponent<SoundManager>();
			GameObject go = new GameObject("Generator");
			go.transform.position = new Vector3(4, 0, 2);
			go.SetActive(false);
			ParticleSystem particles = go.AddComponent<ParticleSystem>();
			// Stopped here so that particles.isPlaying shows only what the maker starts.
			particles.Stop();
			Light light = go.AddComponent<Light>();
			go.AddComponent<Animator>();
			NoiseMaker maker = go.AddComponent<NoiseMaker>();
			EngineHost.SetField(maker, "oneShot", oneShot);
			EngineHost.SetField(maker, "soundName", "generator_hum");
			EngineHost.SetField(maker, "minTimeBetweenSounds", 1f);
			EngineHost.SetField(maker, "maxTimeBetweenSounds", 1f);
			EngineHost.SetField(maker, "minTimeSoundIsPlayed", 2f);
			EngineHost.SetField(maker, "maxTimeSoundIsPlayed", 2f);
			go.SetActive(true);

			// At 0.75 s the maker is still inside the quiet span.
			Steps(3, 0.25f);
			Assert.False(light.enabled || particles.isPlaying);
			Assert.Equal(0, environment.NoiseCount);
			Assert.Null(sounds.transform.Find("generator_hum"));

			// At 1.25 s the active span has started (it began at 1 s), with a sound named after
			// soundName at the maker's position.
			Steps(2, 0.25f);
			Assert.True(light.enabled && particles.isPlaying);
			Assert.Equal(1, environment.NoiseCount);
			Transform sound = sounds.transform.Find("generator_hum");
			Assert.True(sound.GetComponent<AudioSource>().isPlaying);
			Assert.Equal(new Vector3(4, 0, 2), sound.position);

			Steps(7, 0.25f); // the active span ends at 3 s
			Assert.False(light.enabled || particles.isPlaying);
			Assert.Equal(0, environment.NoiseCount);
			// A one-shot maker ends up disabled after its span; a repeating one stays enabled and
			// runs a new 1 s quiet span.
			Assert.Equal(!oneShot, maker.enabled);

			Steps(4, 0.25f); // at 4 s a repeating maker starts again
			Assert.Equal(!oneShot, light.enabled);
			Assert.Equal(oneShot ? 0 : 1, environment.NoiseCount);
		}
	}
}
