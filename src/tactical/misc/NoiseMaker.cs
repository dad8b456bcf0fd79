/*
 * Cycles an effect between quiet and active phases of random length. After a wait drawn from the
 * time-between range, it starts any Animator, ParticleSystem and Light on the object, adds noise
 * to the scene's EnvironmentNoise and keeps the named sound playing through SoundManager. It stops
 * them all after a duration drawn from the play range. A one-shot maker disables itself after its
 * first active phase, while others draw a new wait and repeat.
 */
using UnityEngine;
using tactical.sound;

namespace tactical.misc {
	public class NoiseMaker : MonoBehaviour {
		[SerializeField]
		private bool oneShot;
		[SerializeField]
		private bool alwaysPlay;
		[SerializeField]
		private float maxTimeSoundIsPlayed = 5.5f;
		[SerializeField]
		private float minTimeSoundIsPlayed = 5f;
		[SerializeField]
		private float maxTimeBetweenSounds = 3.5f;
		[SerializeField]
		private float minTimeBetweenSounds = 2.5f;
		[SerializeField]
		private string soundName;
		[SerializeField]
		private float soundVolume = 1;
		
		private float soundPlayingTimer;
		private float timeBetweenTimer;
		private ParticleSystem particleSystem;
		private Animator animator;
		private Light light;
		private EnvironmentNoise environmentNoise;
		private AudioSource audioSource;
		
		void Start () {
			environmentNoise = FindObjectOfType<EnvironmentNoise>();
			particleSystem = GetComponent<ParticleSystem>();
			animator = GetComponent<Animator>();
			light = GetComponent<Light>();
			if(light)
				light.enabled = false;
			timeBetweenTimer = Random.Range(minTimeBetweenSounds,maxTimeBetweenSounds);
			if(oneShot)
				soundPlayingTimer = Random.Range(minTimeSoundIsPlayed,maxTimeSoundIsPlayed);
		}
		
		void Update () {
			// With alwaysPlay set, no phase runs at all, so the light stays off as Start left it.
			if(alwaysPlay)
				return;
			if(timeBetweenTimer > 0)
			{
				timeBetweenTimer -= Time.deltaTime;
				
				if(timeBetweenTimer <= 0)
				{
					if(animator)
						animator.StartPlayback();
					if(particleSystem)
						particleSystem.Play();
					if(light)
						light.enabled = true;
					if(environmentNoise)
						environmentNoise.AddNoise();
					soundPlayingTimer = Random.Range(minTimeSoundIsPlayed,maxTimeSoundIsPlayed);
				}
			}
			else
			{
				soundPlayingTimer -= Time.deltaTime;
				// An empty soundName skips audio. Otherwise the sound is started again whenever no
				// source exists yet or the previous one has stopped.
				if(soundName.Length > 0)
				{
					if(audioSource)
					{
						if(!audioSource.isPlaying)
						{
							audioSource = SoundManager.instance.PlaySound(soundName, soundVolume, this.transform.position, 200f, 128);
						}
					}
					else
					{
						audioSource = SoundManager.instance.PlaySound(soundName, soundVolume, this.transform.position, 200f, 128);
					}
				}
				
				if(soundPlayingTimer <= 0)
				{
					if(animator)
						animator.StopPlayback();
					if(particleSystem)
						particleSystem.Stop();
					if(light)
						light.enabled = false;
					if(environmentNoise)
						environmentNoise.RemoveNoise();
					if(oneShot)
					{
						this.enabled = false;
					}
					else
					{
						timeBetweenTimer = Random.Range(minTimeBetweenSounds,maxTimeBetweenSounds);
					}
				}
			}
		}
	}
}
