/*
 * Shows one free-item shop entry from a data record and handles taps on it. The record drives the
 * icon, name, price, currency sprite and action text, and it is redrawn whenever the record is
 * assigned or the panel is shown. A tap first checks the network, then plays an ad, opens an
 * offerwall or opens a link. It then adds the record's amount to the user's gold or cash. Ad
 * rewards arrive later through OnAdsMovieCB, which re-enables the button that was disabled during
 * playback and may swap in the next record.
 */
using UnityEngine;

public class LJUIFreeItemShopItem : GUIBase
{
	const float DEFAULT_POS_Y = 25.0f;
	const float FREEITEM_POS_Y = 9.0f;

	public UIButton uiButtonItem;
	public UISprite spriteItem;
	public UISprite spriteMoney;
	public UILabel labelName;
	public UILabel labelSub;
	public UILabel labelShowType;
	public UILabel labelPrice;

	public GameObject[] goType;

	public Collider colliderButton;

	/// <summary>
	/// The current shop record; every layout choice and reward amount is read from it.
	/// </summary>
	LJCSVFreeItemShop.S_Data m_stData;

	public LJCSVFreeItemShop.S_Data data
	{
		get{ return m_stData; }
		// Assigning redraws at once, so OnAdsMovieCB's switch to the next record updates the
		// display without another call.
		set{ m_stData = value; UpdateInfo(); }
	}

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if (IsShow)
		{
			UpdateInfo();
		}
	}

	public void UpdateInfo()
	{
		spriteItem.spriteName = m_stData.strIconName;

		labelName.text = Localization.Get(m_stData.strName);
		// A zero amount shows "?"; otherwise "N0" groups digits by the current culture, e.g. 12000
		// becomes "12,000" under en-US.
		labelPrice.text = (m_stData.nAmount == 0) ? "?" : m_stData.nAmount.ToString("N0");
		labelShowType.text = Localization.Get(m_stData.strActionText);
		
		switch (m_stData.eType)
		{
		case LJCSVFreeItemShop.E_TYPE.Donut:
			spriteMoney.spriteName = "ic_donut";
			labelSub.text = Localization.Get("free_donut");
			break;
		
		case LJCSVFreeItemShop.E_TYPE.Gold:
			labelSub.text = Localization.Get("free_chest_get");
			spriteMoney.spriteName = "ic_gold";
			break;

		case LJCSVFreeItemShop.E_TYPE.RandomBox:
			spriteMoney.spriteName = "ic_randombox";
			// Box-type entries show only the currency icon, so the price label is hidden.
			labelPrice.gameObject.SetActive(false);
			break;

		case LJCSVFreeItemShop.E_TYPE.AD:
			spriteMoney.spriteName = "ic_random_box";
			labelPrice.gameObject.SetActive(false);
			break;
		}

		// These defaults are reset before the action switch because only some cases change them:
		// Show_ad sets the height to 40, and a visited link sets the width to 160.
		labelName.height = 80;
		labelShowType.width = 80;

		switch (m_stData.eActionType)
		{
		case LJCSVFreeItemShop.E_ACTIONTYPE.Show_ad:
			labelName.cachedTransform.localPosition = new Vector3(0, 17.5f, 0);
			labelName.color = GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().colorText[0];
			labelName.height = 40;

			labelSub.cachedTransform.localPosition = new Vector3(0, -17.5f, 0);
			labelSub.gameObject.SetActive(true);

			// The flag is set true in OnAdsMovieCB after the day's first ad reward, which switches
			// this entry to the chest text and an enlarged, offset icon.
			if (GSingletonMono<LJUserManager>.Inst.todayADFirstShow)
			{
				labelSub.text = Localization.Get("free_chest_get");
				spriteMoney.cachedTransform.localPosition = new Vector3(30, 5.0f, 0);
				spriteMoney.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			}
			else
			{
				labelSub.text = Localization.Get("free_donut");
				spriteMoney.cachedTransform.localPosition = Vector3.zero;
				spriteMoney.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			break;

		case LJCSVFreeItemShop.E_ACTIONTYPE.FreeCharge:
			labelName.cachedTransform.localPosition = Vector3.zero;
			labelName.color = GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().colorText[0];

			spriteMoney.cachedTransform.localPosition = new Vector3(30, 5.0f, 0);
			spriteMoney.cachedTransform.localScale = new Vector3(2.0f, 2.0f, 2.0f);

			labelSub.gameObject.SetActive(false);
			break;

		case LJCSVFreeItemShop.E_ACTIONTYPE.URLView:
			// Once this link ID is recorded as visited, the currency, sub text and price are
			// hidden, and a centered, wider "visit" label takes their place.
			if (GSingletonMono<LJUserManager>.Inst.IsURLView(m_stData.nID))
			{
				spriteMoney.gameObject.SetActive(false);
				labelSub.gameObject.SetActive(false);
				labelPrice.gameObject.SetActive(false);
			
				labelShowType.text = Localization.Get("visit");
				labelShowType.cachedTransform.localPosition = Vector3.zero;
				labelShowType.width = 160;
			}
	
			labelName.cachedTransform.localPosition = Vector3.zero;
			labelName.color = GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().colorText[1];
			labelSub.gameObject.SetActive(false);
			break;
		}
	}

	public void OnClickItem()
	{
		// While offline, no action runs; a message box is shown instead.
		if (GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable == GNetworkUtil.getConnectivityStatus())
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
			return;
		}

		switch (data.eActionType)
		{
		case LJCSVFreeItemShop.E_ACTIONTYPE.Show_ad:
			if (GSingletonMono<LJAdsManager>.Inst.IsReady() == true)
			{
				// Show returns true when playback starts. The collider is disabled so repeat taps
				// are blocked until the callback runs, and the early return skips the reward
				// switch below because the reward comes through the callback.
				if (GSingletonMono<LJAdsManager>.Inst.Show(0, OnAdsMovieCB) == true)
				{
					colliderButton.enabled = false;
					return;
				}
			}

			// Reached when no ad is ready or playback failed to start.
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("no_ad");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
			return;

		case LJCSVFreeItemShop.E_ACTIONTYPE.FreeCharge:
			// After the offerwall opens, the break leads to the reward switch below, so the amount
			// is credited right away.
			GSingletonMono<LJAdsManager>.Inst.ShowOfferwall();
			break;

		case LJCSVFreeItemShop.E_ACTIONTYPE.URLView:
			Application.OpenURL(m_stData.strLinkURL);
			GSingletonMono<GIgawManager>.Inst.retention(m_stData.strIGAWorks);

			// A repeat visit returns before any reward, so each link ID pays out only on its first
			// visit.
			if (GSingletonMono<LJUserManager>.Inst.IsURLView(m_stData.nID))
			{
				return;
			}
			else
			{
				GSingletonMono<LJUserManager>.Inst.SetURLView(m_stData.nID, true);
			}
			break;
		}

		// Only Gold and Donut add currency here; other types get nothing on this path.
		switch (m_stData.eType)
		{
		case LJCSVFreeItemShop.E_TYPE.Gold: GSingletonMono<LJUserManager>.Inst.userInfo.nGold += m_stData.nAmount; break;
		case LJCSVFreeItemShop.E_TYPE.Donut: GSingletonMono<LJUserManager>.Inst.userInfo.nCash += m_stData.nAmount; break;
		}

		// Redraw so that, for example, a just-visited link shows its visited layout.
		UpdateInfo();
	}

	void OnAdsMovieCB(bool error, int nRewardQty)
	{
		// Re-enabled even on error, so the entry stays tappable.
		colliderButton.enabled = true;

		if (error)
		{
			return;
		}

		GSingletonMono<GIgawManager>.Inst.retention(m_stData.strIGAWorks);
	
	
		switch (m_stData.eType)
		{
		case LJCSVFreeItemShop.E_TYPE.Gold: GSingletonMono<LJUserManager>.Inst.userInfo.nGold += m_stData.nAmount; break;
		case LJCSVFreeItemShop.E_TYPE.Donut: GSingletonMono<LJUserManager>.Inst.userInfo.nCash += m_stData.nAmount; break;
		// RandomBox opens a reward panel instead of adding currency.
		case LJCSVFreeItemShop.E_TYPE.RandomBox: GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().Show(true); break;
		}

		// The first successful ad of the day sets the flag and replaces the record with the entry
		// named by nNextID. The setter redraws the entry, and the sub text is then forced to the
		// chest text.
		if (GSingletonMono<LJUserManager>.Inst.todayADFirstShow == false)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIUpgradeComplete>().ShowAD();
			GSingletonMono<LJUserManager>.Inst.todayADFirstShow = true;

			data = GSingleton<LJCSVManager>.Inst.freeItemShop.GetData(data.nNextID);
			labelSub.text = Localization.Get("free_chest_get");
		}
	}
}
