// Stand-in for the Google AdMob wrapper (interstitials, outside ad network, not available here): an interstitial is printed and closes a frame later.
using System;
using System.Collections;

public class GAdmobManager : GSingletonMono<GAdmobManager>
{
	public void ShowInterstitial(Action<bool> cb)
	{
		UnityEngine.Debug.Log("[AdMob] interstitial shown");
		StartCoroutine(_Close(cb));
	}

	IEnumerator _Close(Action<bool> cb)
	{
		yield return null;
		if (null != cb) cb(false);
	}
}
