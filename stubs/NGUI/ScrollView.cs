// Stand-in for NGUI's UIPanel, UIScrollView, SpringPanel, UICenterOnChild and UICenterOnClick (outside code not available here): the panel's position and clip offset move as NGUI moves them.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector2 clipOffset;
	public Vector4 baseClipRegion;
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public UIProgressBar horizontalScrollBar;
	UIPanel mPanel;
	bool mStartSet;
	Vector3 mStartPos;
	Vector2 mStartClip;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	void Awake() { mStartSet = true; mStartPos = transform.localPosition; mStartClip = panel.clipOffset; }

	// Back to where the content started (NGUI: drag amount 0), scroll bar at 0.
	public void ResetPosition()
	{
		if (!mStartSet) Awake();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPos;
		panel.clipOffset = mStartClip;
		if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
	}
}

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		// NGUI's spring: a Lerp by strength/1000 for every millisecond of real time.
		double ms = System.Math.Round(Mathf.Min(Time.unscaledDeltaTime, 1f) * 1000f);
		float f = 1f - (float)System.Math.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, f);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
		if (done && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	GameObject mCentered;
	UIScrollView mScrollView;

	public GameObject centeredObject { get { return mCentered; } }

	// As NGUI: centres on the nearest child when it starts (after UIGrid's layout) and whenever it is enabled again.
	void Start() { Recenter(); }
	void OnEnable() { if (mScrollView != null) Recenter(); }

	// Springs to the active child nearest to the centre of the panel's clip region.
	public void Recenter()
	{
		mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView == null) return;
		UIPanel p = mScrollView.panel;
		Vector3 centre = p.transform.TransformPoint(new Vector3(p.baseClipRegion.x + p.clipOffset.x, p.baseClipRegion.y + p.clipOffset.y, 0f));
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			float d = (t.position - centre).sqrMagnitude;
			if (!t.gameObject.activeInHierarchy || d >= min) continue;
			min = d;
			closest = t;
		}
		if (closest != null) CenterOn(closest);
	}

	// Springs the scroll view so that the target sits at the centre of the panel's clip region.
	public void CenterOn(Transform target)
	{
		mCentered = target.gameObject;
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		UIPanel p = sv.panel;
		Transform pt = p.transform;
		Vector3 off = pt.InverseTransformPoint(target.position) - new Vector3(p.baseClipRegion.x + p.clipOffset.x, p.baseClipRegion.y + p.clipOffset.y, 0f);
		if (sv.movement == UIScrollView.Movement.Horizontal) off.y = 0f;
		if (sv.movement == UIScrollView.Movement.Vertical) off.x = 0f;
		off.z = 0f;
		SpringPanel.Begin(p.gameObject, pt.localPosition - off, springStrength);
	}
}

public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		if (center != null && center.enabled) center.CenterOn(transform);
	}
}
