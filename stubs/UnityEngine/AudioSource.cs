// Stand-in for UnityEngine.AudioSource: holds clip, volume and loop; a one-shot play lasts the clip's length
// in unscaled time (audio ignores timeScale).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || Time.realtimeSinceStartup - startedAt >= clip.length))
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			playing = clip != null;
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop() { playing = false; }

		// Nothing is heard headless and a one-shot leaves nothing behind to query, so there is nothing to keep.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
