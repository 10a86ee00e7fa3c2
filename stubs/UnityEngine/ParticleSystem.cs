// Stand-in for Unity's ParticleSystem (engine not available here): play state and time; a blank system plays its
// short duration (0.5 s of game time, after startDelay) and stops unless it loops.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle { }

		public bool loop, playOnAwake = true;
		public float startDelay;
		internal float duration = Animator.BlankLength;
		bool m_playing;
		float m_start;

		float elapsed { get { return Time.time - m_start; } }
		public bool isPlaying { get { return m_playing && (loop || elapsed < startDelay + duration); } }
		public float time
		{
			get { float t = Mathf.Max(0f, elapsed - startDelay); return loop ? Mathf.Repeat(t, duration) : Mathf.Min(t, duration); }
			set { m_start = Time.time - startDelay - value; }
		}
		public void Play(bool withChildren = true) { if (!isPlaying) m_start = Time.time; m_playing = true; }
		public void Clear(bool withChildren = true) { }
		public void Simulate(float t, bool withChildren = true, bool restart = true) { if (restart) m_start = Time.time - startDelay; m_start -= t; }
		public int GetParticles(Particle[] particles) { return isPlaying && particles.Length > 0 ? 1 : 0; }
	}

	public class ParticleSystemRenderer : Renderer { }
}
