// Stand-in for Unity's Input (engine not available here): mouse and keys fed frame by frame through EngineLoop.Tap/Key/Swipe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, F1 = 282, LeftAlt = 308 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static List<Action> s_queue = new List<Action>();
		internal static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
		internal static bool s_mouseDown, s_mouseUp;
		static Vector3 s_mousePos;

		internal static void SetMouse(Vector2 p) { s_mousePos = new Vector3(p.x, p.y, 0f); }
		internal static void NextFrame()
		{
			s_keysDown.Clear(); s_keysUp.Clear();
			s_mouseDown = s_mouseUp = false;
			if (s_queue.Count == 0) return;
			Action a = s_queue[0];
			s_queue.RemoveAt(0);
			a();
		}
		internal static void Clear() { s_queue.Clear(); NextFrame(); s_mousePos = Vector3.zero; }

		public static Vector3 mousePosition { get { return s_mousePos; } }
		/// <summary>
		/// Only button 0 ever reports a press or a release, so the right and middle buttons never
		/// do.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
		/// <summary>
		/// This always gives 0, and an unknown axis name doesn't throw here as it does in Unity.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}
}
