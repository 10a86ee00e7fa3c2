// Stand-in for the Unity Ads wrapper (rewarded video, outside ad network, not available here): once a game id is set an ad is ready; showing prints it and completes.
using System;
using System.Collections;

public class GUnityADSManager : GSingletonMono<GUnityADSManager>
{
	public string aosGameID;
	public bool enableTestMode;

	public bool IsReady(string placementID)
	{
		return !string.IsNullOrEmpty(aosGameID);
	}

	public void Show(string placementID, int rewardQty, Action<bool, int> cb)
	{
		bool shown = IsReady(placementID);
		if (shown)
			UnityEngine.Debug.Log("[UnityAds] ad shown");
		StartCoroutine(_Finish(!shown, rewardQty, cb));
	}

	// The ad finishes a frame later.
	IEnumerator _Finish(bool error, int rewardQty, Action<bool, int> cb)
	{
		yield return null;
		if (null != cb) cb(error, rewardQty);
	}
}
