/*
 * Fades a looping AudioSource, added to the given script's GameObject, toward TargetVolume: Play
 * starts it silent, Stop only zeroes the target, and the owner's per-frame Update calls do the
 * fading.
 */
using UnityEngine;

namespace DigitalRuby.RainMaker
{
	public class LoopingAudioSource
	{
        public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
		{
			AudioSource = script.gameObject.AddComponent<AudioSource>();
			AudioSource.loop = true;
			AudioSource.clip = clip;
			AudioSource.playOnAwake = false;
			AudioSource.volume = 0.0f;
			AudioSource.Stop();
			TargetVolume = 1.0f;
		}
		public AudioSource AudioSource { get; private set; }
		public float TargetVolume { get; private set; }

		public void Play(float targetVolume)
		{
			if (!AudioSource.isPlaying)
			{
				AudioSource.volume = 0.0f;
				AudioSource.Play();
			}
			TargetVolume = targetVolume;
		}

		public void Stop()
		{
			TargetVolume = 0.0f;
		}

		public void Update()
		{
			if (AudioSource.isPlaying)
			{
				// Moves a deltaTime fraction of the gap, e.g. 1 toward 0 at 0.02 s gives 0.98.
				float vol = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
				AudioSource.volume = vol;
				if (vol == 0.0f)
				{
					AudioSource.Stop();
				}
			}
		}
	}
}
