// Stand-in for the Tapjoy wrapper (offerwall and placements, outside ad network, not available here): placements are printed and close; the currency balance stays 0 (credits nothing).
using System;
using System.Collections;
using System.Collections.Generic;

public class GTapJoyManager : GSingletonMono<GTapJoyManager>
{
	List<string> m_listPlacement = new List<string>();

	public bool connected { get; private set; }
	public bool reqCurrency { get; private set; }
	public int currencyBalance { get; set; }

	// Callbacks come a frame later, as the SDK's would.
	IEnumerator _Later(Action a)
	{
		yield return null;
		a();
	}

	public void InitSDK(string sdkKey, Action<bool> cb)
	{
		StartCoroutine(_Later(() =>
		{
			connected = true;
			reqCurrency = true;
			UnityEngine.Debug.Log("[Tapjoy] connected, balance " + currencyBalance);
			if (null != cb) cb(false);
		}));
	}

	public void AddPlacement(string name)
	{
		if (!m_listPlacement.Contains(name))
			m_listPlacement.Add(name);
	}

	public void ShowPlacement(string name, Action<bool> cb)
	{
		bool shown = connected && m_listPlacement.Contains(name);
		if (shown)
			UnityEngine.Debug.Log("[Tapjoy] placement " + name + " shown");
		StartCoroutine(_Later(() => { if (null != cb) cb(!shown); }));
	}

	public void SpendCurrency(int amount)
	{
		currencyBalance -= amount;
		UnityEngine.Debug.Log("[Tapjoy] spent " + amount);
	}
}
