// Stand-in for the Vungle wrapper (video ads, outside ad network, not available here): after Init an ad is ready; showing prints it and completes.
using System;
using System.Collections;

public class GVungleManager : GSingletonMono<GVungleManager>
{
	bool m_IsInit;

	public void Init(string androidAppID, string iosAppID, string windowsAppID)
	{
		m_IsInit = true;
	}

	public bool IsReady()
	{
		return m_IsInit;
	}

	public void Show(Action<bool> cb)
	{
		bool shown = IsReady();
		if (shown)
			UnityEngine.Debug.Log("[Vungle] ad shown");
		StartCoroutine(_Finish(!shown, cb));
	}

	// The ad finishes a frame later.
	IEnumerator _Finish(bool error, Action<bool> cb)
	{
		yield return null;
		if (null != cb) cb(error);
	}
}
