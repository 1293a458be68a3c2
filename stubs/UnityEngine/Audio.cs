// Stand-ins for UnityEngine's AudioSource and AudioClip (the Unity engine is not available here): a
// source plays for its clip's length in game time (isPlaying), looping until stopped; nothing is heard.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f, pitch = 1f, pan, panLevel = 1f, spread, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		float startedAt = float.NegativeInfinity;
		float playLength;
		/// <summary>How many times a clip was started on this source.</summary>
		public int playCount;

		public bool isPlaying => enabled && (loop && playLength > 0f && startedAt > float.NegativeInfinity || Time.time - startedAt < playLength);
		public float time
		{
			get { return isPlaying ? (Time.time - startedAt) % Mathf.Max(playLength, 1e-4f) : 0f; }
			set { }
		}

		public void Play()
		{
			if (clip == null) return;
			startedAt = Time.time;
			playLength = clip.length;
			playCount++;
		}
		public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null) return;
			playCount++;
			if (!isPlaying) { startedAt = Time.time; playLength = oneShot.length; }
		}
		public void Stop() => startedAt = float.NegativeInfinity;
	}
}
