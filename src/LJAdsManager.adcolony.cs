/*
 * Rotates rewarded videos among Vungle, AdColony and Unity Ads, with Init configuring the SDKs
 * first. Show uses the current network or the next ready one, sets isShow and turns off the level
 * check. The completion path waits for end of frame, restores that state, advances to the next
 * network and either retries on error or hands the reward quantity to the caller. The Tapjoy
 * offerwall shares that completion path.
 */
using UnityEngine;
using System.Collections;

public class LJAdsManager : GSingletonMono< LJAdsManager >
{
	// vungle
	const string VUNGLE_SDK_KEY_IOS = "YOUR_VUNGLE_IOS_APP_ID";
	const string VUNGLE_SDK_KEY_AOS = "YOUR_VUNGLE_ANDROID_APP_ID";


	// tapjoy
	const string TAPJOY_SDK_KEY = "YOUR_TAPJOY_SDK_KEY";
	const string TAPJOY_FREEITEM = "Free_Item";
	public const string TAPJOY_NOTICE = "Notice";


	// adcolony
	const string ADCOLONY_SDK_KEY = "YOUR_ADCOLONY_APP_ID";
	const string ADCOLONY_ZONE_KEY = "Ad Zone #1.";
	const string ADCOLONY_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";


	// unity ads
	const string UNITY_ADS_ID = "YOUR_UNITY_ADS_GAME_ID";
	const string UNITY_ADS_ZONE_ID = "rewardedVideo";


	public delegate void funcShowAd(bool error, int nRewardQty);
	public enum E_TYPE { Revive = 1 }

	/// <summary>
	/// Number of rotated networks; m_nSel modulo this picks Vungle (0), AdColony (1) or Unity Ads
	/// (2).
	/// </summary>
	const int MAX_COUNT = 3;

	funcShowAd m_onShowAdCB;
	int m_nSel;
	int m_nRewardQty;

	public bool isShow { get; set; }

	public void Init()
	{
		GSingletonMono<GVungleManager>.Inst.Init(VUNGLE_SDK_KEY_AOS, VUNGLE_SDK_KEY_IOS, string.Empty);
		GSingletonMono<GAdColonyManager>.Inst.AddZone(ADCOLONY_ZONE_KEY, ADCOLONY_ZONE_ID, GAdColonyManager.ADCVideoZoneType.Interstitial);
		GSingletonMono<GAdColonyManager>.Inst.Init(ADCOLONY_SDK_KEY);

		GSingletonMono<GUnityADSManager>.Inst.aosGameID = UNITY_ADS_ID;
		GSingletonMono<GUnityADSManager>.Inst.enableTestMode = false;

		if(!GSingletonMono<GTapJoyManager>.Inst.connected)
			GSingletonMono<GTapJoyManager>.Inst.InitSDK(TAPJOY_SDK_KEY, OnTapJoyInitSDKCB);
		
		GSingletonMono<GAdmobManager>.Inst.enabled = true;
	}

	public bool Show(int nRewardQty, funcShowAd onShowAd)
	{
		if(isShow)
			return false;

		m_onShowAdCB = onShowAd;
		m_nRewardQty = nRewardQty;

		// Falls back to the first ready network from m_nSel onward, e.g. m_nSel 4 with AdColony
		// not ready but Unity Ads ready gives 5, which maps to case 2.
		int nSel = m_nSel;
		if(!_IsReady(m_nSel))
		{
			nSel = _FindSelReady();
		}

		if(nSel == -1)
			return false;

		m_nSel = nSel;
		isShow = true;

		// Turned back on in OnShowAdComplete once the ad ends.
		GLVLCheckManager.Inst.check = false;

		switch(m_nSel % MAX_COUNT)
		{
		case 0:
			GSingletonMono<GVungleManager>.Inst.Show(OnShowAdCB);
			break;

		case 1:
			GSingletonMono<GAdColonyManager>.Inst.Show(ADCOLONY_ZONE_KEY, OnShowAdCB, false, false);
			break;

		case 2:
			GSingletonMono<GUnityADSManager>.Inst.Show(UNITY_ADS_ZONE_ID, m_nRewardQty, OnShowUnityAdCB);
			break;
		}

		return true;
	}

	public void ShowOfferwall()
	{
		m_onShowAdCB = null;		// 강제로 킬수가 있으니까..
		GSingletonMono<GTapJoyManager>.Inst.ShowPlacement(TAPJOY_FREEITEM, OnShowAdCB);
	}

	public bool IsReady()
	{
		if(_FindSelReady() == -1)
			return false;

		return true;
	}

	bool _IsReady()
	{
		return _IsReady(m_nSel);
	}

	bool _IsReady(int nSel)
	{
		switch(nSel % MAX_COUNT)
		{
		case 0:
			return GSingletonMono<GVungleManager>.Inst.IsReady();

		case 1:
			return GSingletonMono<GAdColonyManager>.Inst.IsReady(ADCOLONY_ZONE_KEY);

		case 2:
			return GSingletonMono<GUnityADSManager>.Inst.IsReady(UNITY_ADS_ZONE_ID);
		}
		return false;
	}

	int _FindSelReady()
	{
		int nSel = -1;
		for(int i = 0; i < MAX_COUNT; ++i)
		{
			// Yields the unwrapped m_nSel + i rather than a 0 to 2 index; callers reduce it with %
			// MAX_COUNT.
			if(_IsReady((m_nSel + i) % MAX_COUNT))
			{
				nSel = m_nSel + i;
				break;
			}
		}

		return nSel;
	}

	void OnTapJoyInitSDKCB(bool error)
	{
		if (error)
			return;

		GSingletonMono<GTapJoyManager>.Inst.AddPlacement(TAPJOY_FREEITEM);
		GSingletonMono<GTapJoyManager>.Inst.AddPlacement(TAPJOY_NOTICE);
	}

	void OnShowAdCB(bool error)
	{
		StartCoroutine(OnShowAdComplete(error));
	}

	void OnShowUnityAdCB(bool error, int rewardQty)
	{
		OnShowAdCB(error);
	}

	void OnShowAdmobRewardCB(bool error, int rewardQty)
	{
		OnShowAdCB(error);
	}

	IEnumerator OnShowAdComplete(bool error)
	{
		// Waits until end of frame before restoring game state and calling back.
		yield return new WaitForEndOfFrame();

		GLVLCheckManager.Inst.check = true;

		isShow = false;
		// Advancing here makes the next Show start from the following network.
		m_nSel++;

		// A failed ad retries Show with the same callback from the next network; a successful one
		// invokes the callback with error false and clears it so it fires once.
		if(error && m_onShowAdCB != null)
			Show(m_nRewardQty, m_onShowAdCB);
		else if (m_onShowAdCB != null)
		{
			m_onShowAdCB(false, m_nRewardQty);
			m_onShowAdCB = null;
		}
	}
}
