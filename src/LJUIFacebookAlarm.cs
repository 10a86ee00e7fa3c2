/*
 * Shows a confirmation popup that stores a login callback; OK shows the wait indicator, starts the
 * Facebook login with that callback and closes the popup.
 */
using UnityEngine;

public class LJUIFacebookAlarm : GUIBase 
{
	GFaceBookManager.func m_callback;

	public void Show(GFaceBookManager.func _callback)
	{
		m_callback = _callback;

		Show(true);
	}

	public void OnClickOK()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(true);

		// The stored callback is what later hides the wait indicator.
		GSingletonMono<GFaceBookManager>.Inst.Login(m_callback, true);

		Show(false);
	}

	public void OnClickCancel()
	{
		Show(false);
	}
}
