// Stand-in for the Unity engine: AudioSource and AudioListener. They hold their values; no sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public float minDistance { get; set; } = 1f;

		// Playing lasts the clip's length (forever when looping); a paused or stopped source is not playing.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || clip == null) return false;
				return loop || Time.time - m_StartTime < clip.length;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.time;
		}

		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
