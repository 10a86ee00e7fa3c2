/*
 * Base input receiver: it registers with GInputManager while enabled and gets virtual press, drag,
 * click and zoom handlers. On release after a drag, it sends one more drag scaled down by how long
 * ago the last drag came.
 */
using System.Collections.Generic;
using UnityEngine;

public class GInput : MonoBehaviour
{
	protected float				m_fPressedTime = 0.0f;
	/// <summary>
	/// Divisor factor for the drag sent on release; larger values shrink it more.
	/// </summary>
	protected float				m_fUnPressSmooth = 10.0f;

	protected bool				m_IsPressed = false;
	public bool					checkNGUIEvent = true;

	protected Vector3			m_vPressPos = Vector3.zero;

	protected Vector2			m_ptDrag = Vector2.zero;

	//-----------------------------------------------------------------------------
	public virtual void OnEnable()
	{
		GSingletonMono<GInputManager>.Inst.Add(this);
	}
	//-----------------------------------------------------------------------------
	public virtual void OnDisable()
	{
		// The manager may already be destroyed during teardown, so removal happens only when it is
		// still valid.
		if(GSingletonMono<GInputManager>.IsValid())
			GSingletonMono<GInputManager>.Inst.Remove(this);
	}
	//-----------------------------------------------------------------------------
	public virtual void OnPressMulti(Vector3 pos, int nCount)
	{
	}
	//-----------------------------------------------------------------------------
	public virtual void OnPress(Vector3 pos)
	{
		m_vPressPos = pos;
		m_ptDrag.x = 0; m_ptDrag.y = 0;

		m_IsPressed = true;
	}
	//-----------------------------------------------------------------------------
	public virtual void OnUnPress(Vector3 pos)
	{
		m_IsPressed = false;
		// A nonzero time means OnDrag ran since the last release.
		if (0.0001f < m_fPressedTime)
		{
			float fDelta = Time.time - m_fPressedTime;
			Vector2 ptDrag = m_ptDrag;
			fDelta = Mathf.Max(Time.deltaTime,fDelta);
			// The last delta is divided by elapsed time × smoothing. With a drag of (20,0), 0.1 s
			// × 10 gives (20,0) and 0.5 s × 10 gives (4,0). Elapsed time is at least one frame.
			float fSubtraction = fDelta * m_fUnPressSmooth;
			ptDrag.x /= fSubtraction;
			ptDrag.y /= fSubtraction;
			// This virtual call also stamps m_fPressedTime, which is then cleared right after.
			OnDrag(m_vPressPos,ptDrag);

			m_fPressedTime = 0.0f;
		}
	}
	//-----------------------------------------------------------------------------
	public virtual void OnClick(Vector3 pos)
	{
	}
	//-----------------------------------------------------------------------------
	public virtual void OnDbClick(Vector3 pos)
	{
	}
	//-----------------------------------------------------------------------------
	public virtual void OnZoom(Vector3 center, float delta)
	{
	}
	//-----------------------------------------------------------------------------
	public virtual void OnDrag(Vector3 pos, Vector2 delta)
	{
		m_fPressedTime = Time.time;

		m_vPressPos = pos;
		m_ptDrag = delta;
	}

	//-----------------------------------------------------------------------------
	protected void _SendMessage(GameObject go)
	{
		// Forwards to the GInputEventMessage on go; objects without one are ignored.
		if (null == go) return;

		GInputEventMessage stMessage = go.GetComponent<GInputEventMessage>();
		if (null != stMessage)
			stMessage.OnEventMessage(go);
	}

}
