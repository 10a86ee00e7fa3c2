// Stand-in for the AdColony SDK (outside ad network, not available here): configured zones always have a video; showing one prints it, starts and finishes a frame apart.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<AdColonyAd> OnVideoFinishedWithInfo;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action<bool, string> OnAdAvailabilityChange;

	static List<string> s_listZone = new List<string>();
	static Host s_host;

	// The SDK's own object, kept across scene loads, runs the video's frames.
	class Host : MonoBehaviour { }

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		s_listZone.AddRange(zoneIds);
		UnityEngine.Debug.Log("[AdColony] configured " + zoneIds.Length + " zone(s)");
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return s_listZone.Contains(zoneId);
	}

	public static bool ShowVideoAd(string zoneId)
	{
		return _Play(zoneId);
	}

	public static void OfferV4VC(bool popup, string zoneId)
	{
		_Play(zoneId);
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		return _Play(zoneId);
	}

	public static void NotifyIAPComplete(string productId, string transactionId, string currency, double price, int quantity)
	{
		UnityEngine.Debug.Log("[AdColony] purchase noted: " + productId);
	}

	static bool _Play(string zoneId)
	{
		if (!IsVideoAvailable(zoneId))
			return false;
		if (null == s_host)
		{
			GameObject go = new GameObject("AdColony");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_host = go.AddComponent<Host>();
		}
		s_host.StartCoroutine(_Video());
		return true;
	}

	// One finish event only, so the wrapper's callback runs once.
	static IEnumerator _Video()
	{
		yield return null;
		UnityEngine.Debug.Log("[AdColony] ad shown");
		if (null != OnVideoStarted) OnVideoStarted();
		yield return null;
		if (null != OnVideoFinished) OnVideoFinished(true);
	}
}

public class AdColonyAd
{
	public bool iapEnabled;
}
