// Stand-in for Unity's Animator (engine not available here): parameters and a current state; with no controller data a
// trigger (or a bool turned on) enters the state of that name, which ends after its clip length (blank: 0.5 s of game time);
// a bool turned off goes back to the entry state. Calls on an inactive animator are ignored, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal const float BlankLength = 0.5f;
		Dictionary<string, object> m_params = new Dictionary<string, object>();
		string m_state = "";
		float m_start;
		public int layerCount { get { return 1; } }

		static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		void Play(string stateName)
		{
			if (!isActiveAndEnabled) return;
			m_state = stateName ?? "";
			m_start = Time.time;
		}
		public void SetTrigger(string name) { Play(name); }
		public void ResetTrigger(string name) { }
		public bool IsInTransition(int layerIndex) { return false; }
		public void SetBool(string name, bool value) { if (!isActiveAndEnabled || GetBool(name) == value) return; m_params[name] = value; Play(value ? name : ""); }
		bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool b && b; }
		public void SetInteger(string name, int value) { if (isActiveAndEnabled) m_params[name] = value; }
		public void SetFloat(string name, float value) { if (isActiveAndEnabled) m_params[name] = value; }

		// The entry state "" has no clip and loops; named states play once.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_name = m_state, m_hash = m_state == "" ? 0 : StringToHash(m_state), m_length = BlankLength, m_loop = m_state == "", m_time = (Time.time - m_start) / BlankLength };
		}
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (m_state == "") return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo { m_clip = new AnimationClip { name = m_state } } };
		}

		// Leaving the active hierarchy resets the state and parameters, as Unity rebinds an animator when it comes back.
		void OnDisable() { m_state = ""; m_start = Time.time; m_params.Clear(); }
	}

	public struct AnimatorStateInfo
	{
		internal string m_name;
		internal int m_hash;
		internal float m_length, m_time;
		internal bool m_loop;
		public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
		public int shortNameHash { get { return m_hash; } }
		public float normalizedTime { get { return m_time; } }
		public float length { get { return m_length; } }
		public bool loop { get { return m_loop; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_clip;
		public AnimationClip clip { get { return m_clip; } }
	}
}
