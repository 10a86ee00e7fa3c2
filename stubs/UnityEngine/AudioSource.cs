// Stand-in for Unity's AudioSource (engine not available here): settings and play state; a clip plays for its length
// (blank: 0.5 s, unscaled time as audio is) unless it loops. A null clip does not play.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, bypassEffects, playOnAwake = true, loop;
		public float volume = 1f, spread, minDistance = 1f, panStereo, spatialBlend;
		bool m_playing, m_paused;
		float m_start, m_pausedAt;

		float elapsed { get { return m_paused ? m_pausedAt : Time.unscaledTime - m_start; } }
		public bool isPlaying { get { return m_playing && !m_paused && clip != null && (loop || elapsed < clip.length); } }

		public void Play()
		{
			if (m_paused && m_playing) m_start = Time.unscaledTime - m_pausedAt;
			else m_start = Time.unscaledTime;
			m_playing = true;
			m_paused = false;
		}
		public void Stop() { m_playing = m_paused = false; }
		public void Pause() { if (!m_playing || m_paused) return; m_pausedAt = elapsed; m_paused = true; }

		void OnDisable() { Stop(); }
	}
}
