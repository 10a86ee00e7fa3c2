// Stand-in for Unity's MonoBehaviour (engine not available here): messages by name, Invoke timers and coroutines run by EngineLoop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.s_invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineLoop.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		// As in Unity, the string form stops only coroutines started by name, and the game starts none that way.
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines() { EngineLoop.s_coroutines.ForEach(c => { if (c.owner == this) c.done = true; }); }
	}
}
