// Stand-in for Unity's Behaviour (engine not available here): a component that can be enabled, calling OnEnable/OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awake && !m_destroyed && gameObject.activeInHierarchy) EngineLoop.Message(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
	}
}
