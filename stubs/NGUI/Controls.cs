// Stand-in for NGUI's UIButtonColor, UIButton, UIToggle, UIProgressBar and UIInput (outside code not available here): they keep their state.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	State mState = State.Normal;
	public State state { get { return mState; } set { SetState(value, false); } }
	public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled { get { return enabled; } set { enabled = value; SetState(value ? State.Normal : State.Disabled, true); } }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	/// <summary>
	/// This stub ignores notify, unlike NGUI, which runs the toggle's onChange handlers when notify
	/// is true.
	/// </summary>
	public void Set(bool state, bool notify) { value = state; }
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
	string mValue = "";
	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}
