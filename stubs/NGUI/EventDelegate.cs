// Stand-in for NGUI's EventDelegate (outside code not available here): a callback or a target's method found by name (any access level) and called.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; target = call.Target as MonoBehaviour; }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public void Set(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; mCallback = null; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// Only a method taking no arguments is found here; NGUI's EventDelegate can also call
			// methods whose parameters are set on the delegate.
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			if (m.ReturnType == typeof(void)) ((System.Action)m.CreateDelegate(typeof(System.Action), target))();
			else m.Invoke(target, null);
			return true;
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}
