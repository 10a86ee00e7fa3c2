// Stand-in for Unity's legacy Animation (engine not available here): a blank clip plays for a short fixed time (game time).
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		float m_end = float.NegativeInfinity;

		public bool isPlaying { get { return Time.time < m_end; } }
		public bool Play() { m_end = Time.time + Animator.BlankLength; return true; }

		void OnDisable() { m_end = float.NegativeInfinity; }
	}
}
