// Stand-in for NGUI's NGUITools, UIRoot and UICamera (outside code not available here): activation, parent lookup, the list of roots and the event camera state.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public class UICamera : MonoBehaviour
{
	static Camera mCamera;
	// The object of the touch or click in progress; the player's taps are not on a widget, so it stays null.
	public static GameObject selectedObject;
	// The camera that sent the last event; the main camera when no UI camera is in the scene.
	public static Camera currentCamera { get { return mCamera != null ? mCamera : Camera.main; } set { mCamera = value; } }
	void Awake() { mCamera = GetComponent<Camera>(); }
}
