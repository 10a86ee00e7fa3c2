/*
 * Shows a sliding popup with either the connected or disconnected state of Facebook. The tween
 * plays forward on each Show. When it ends away from zero, the popup waits two seconds and plays
 * in reverse; when it returns to zero, the popup hides.
 */
using UnityEngine;

public class LJUIFaceBookLog : GUIBase 
{
	public GameObject		goLogin;
	public GameObject		goLogout;

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		// Drops any pending reverse left from an earlier show.
		CancelInvoke();
		
		m_tweenPosition.tweenFactor = 0.0f;	
		m_tweenPosition.PlayForward();

		if(IsShow) 
		{
			if(GSingletonMono<GFaceBookManager>.Inst.connected)
			{
				goLogin.SetActive(true);
				goLogout.SetActive(false);
			}
			else
			{
				goLogin.SetActive(false);
				goLogout.SetActive(true);
			}
		}
	}

	public void OnEndTweenPosition()
	{
		if(Mathf.Approximately(m_tweenPosition.tweenFactor, 0.0f))
		{
			Show(false);
		}
		else
		{
			Invoke("InvokeFunc", 2.0f);
		}
	}

	public void InvokeFunc()
	{
		m_tweenPosition.PlayReverse();
	}

	public void OnClickClose()
	{
		Show(false);
	}

}
