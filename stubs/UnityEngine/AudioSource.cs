// Stands in for the Unity engine: UnityEngine.AudioSource, silent, but it plays for the length of its clip.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		float startTime;
		float pausedAt = -1f;
		bool playing;

		// True from Play until the clip's length has passed in game time.
		public bool isPlaying
		{
			get { return playing && pausedAt < 0f && Time.time >= startTime && clip != null && Time.time < startTime + clip.length; }
		}

		public void Play()
		{
			startTime = pausedAt >= 0f ? Time.time - pausedAt : Time.time;
			pausedAt = -1f;
			playing = true;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			startTime += delay;
		}

		public void Pause()
		{
			if (isPlaying)
				pausedAt = Time.time - startTime;
		}

		public void Stop()
		{
			playing = false;
			pausedAt = -1f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}
}
