/*
 * Fills one shop entry from a shop data record and runs its purchase flow. Assigning data or
 * showing the entry calls UpdateInfo. UpdateInfo writes the icon, amount, bonus and price. For
 * entries with a product id, it also enables or disables the button, based on the check manager's
 * flag and on whether the billing manager returns the product. A click checks connectivity, shows
 * the wait popup and starts a purchase. The billing callback is deferred through a coroutine to
 * BillingBuy, which hides the wait popup and, on success, credits the user.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

//#################################################
// LJUIShopItem
//#################################################
public class LJUIShopItem						: GUIBase
{
	//=============================================
	// public Constant variables
	//=============================================
	private const float				DEFAULT_POS_Y		= 25f;
	private const float				FREEITEM_POS_Y		= 9f;

	//=============================================
	// public variables
	//=============================================
	public UIButton					uiButton;
	public UISprite					spriteItem;
	public UILabel					labelValue;
	public UILabel					labelBonus;
	public UILabel					labelPrice;
	public GameObject[]				goType;	//0:gold, 1:diamond
	public BoxCollider				boxCollider;

	//=============================================
	// private variables
	//=============================================
	LJCSVShop.S_Data				m_stData;

	//=============================================
	// properties
	//=============================================
	/// <summary>Property = LJCSVShop.S_Data</summary>	 
	/// <param name="LJCSVShop.S_Data">LJCSVShop.S_Data</param>	 
	public LJCSVShop.S_Data data
	{
		get{ return m_stData; }
		// Setting the record refreshes the widgets at once, so assigning data to an entry that is
		// already shown needs no extra call.
		set{ m_stData = value; UpdateInfo(); }
	}

	//=============================================
	// public GUIBase implementation
	//=============================================
	public override void	Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if (IsShow)
		{
			UpdateInfo();
		}
	}

	//=============================================
	// public event
	//=============================================
	/// <summary>UpdateInfo</summary>
	public void UpdateInfo()
	{
		spriteItem.spriteName = m_stData.strIconName;
		// N0 groups thousands with no decimals in the current culture, e.g. 12000 becomes
		// "12,000".
		labelValue.text = m_stData.nAmount.ToString("N0");
		labelBonus.text = string.Format("Bonus + {0} %", m_stData.nBonus);

		// 과금
		if (!string.IsNullOrEmpty(m_stData.strProduct))
		{
			// When the flag is off, every product entry is made unclickable with an empty price,
			// and the billing manager is not asked.
			if (!GLVLCheckManager.Inst.isEnabled) // 불량
			{
				boxCollider.enabled = false;
				uiButton.SetState(UIButtonColor.State.Disabled, true);

				/// show empty
				labelPrice.text = string.Empty;
			}
			else // 정상
			{
				BillingProduct localProduct = GSingletonMono<GVBBillingManager>.Inst.GetProduct(m_stData.strProduct);

				// 상적 본 경우 - Google Play에 등록 했어도 Android Native에서 볼 수 없으면 비활성화
				if (null != localProduct)
				{
					boxCollider.enabled = true;
					uiButton.SetState(UIButtonColor.State.Normal, true);

					if (!string.IsNullOrEmpty(localProduct.LocalizedPrice))
					{
						labelPrice.text = localProduct.LocalizedPrice;
					}
					else
					{
						// Fallback when the store gives no localized text: an fPrice of 0.99 shows
						// as "$0.99".
						labelPrice.text = "$" + m_stData.fPrice.ToString();
					}
				}
				else
				{
					boxCollider.enabled = false;
					uiButton.SetState(UIButtonColor.State.Disabled, true);

					/// show empty
					labelPrice.text = string.Empty;
				}
			}
		}
		else
		{
			// Entries without a product id only get a price label; the collider and button keep
			// whatever state an earlier UpdateInfo left them in.
			labelPrice.text = "$" + m_stData.fPrice.ToString();
		}
	}

	/// <summary>OnClilckBuy</summary>
	public void OnClilckBuy()
	{
		// network disconnect
		if (GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable == GNetworkUtil.getConnectivityStatus())
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type				= LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text	= Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text	= Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
		}
		else
		{
			// Entries without a product id do nothing on click.
			if (!string.IsNullOrEmpty(m_stData.strProduct))
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(true, E_SHOW_TYPE.Hide);
				// When Buy returns false, the wait popup is closed right away and the failure box
				// is shown instead.
				if (!GSingletonMono<GVBBillingManager>.Inst.Buy(m_stData.strProduct, OnBillingBuyCB))
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(false, E_SHOW_TYPE.Hide);
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type						= LJUIMessageBox.E_TYPE.OK;
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text		= Localization.Get("messagebox");
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text		= Localization.Get("Billing_Buy_Failed");
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
				}
			}
		}
	}

	private void OnBillingBuyCB(GVBBillingManager.E_BILLING_RESULT eResult, BillingTransaction billing)
	{
		StartCoroutine(OnBillingComplete(eResult));
	}

	/// <summary>
	/// Waits one fixed update before granting, and reads m_stData at that point, so the record held
	/// when the coroutine runs is what gets credited.
	/// </summary>
	private IEnumerator OnBillingComplete(GVBBillingManager.E_BILLING_RESULT eResult)
	{
		yield return new WaitForFixedUpdate();

		BillingBuy(eResult, m_stData.eType, m_stData.nAmount, m_stData.strIGAWorks);
	}

	/// <summary>
	/// Static, so a caller can pass the type, amount and tracking key directly without a shop
	/// entry. The wait popup is hidden first for every result; Cancel and Failed do nothing else.
	/// </summary>
	public static void BillingBuy(GVBBillingManager.E_BILLING_RESULT eResult, LJCSVShop.E_TYPE eType, int nAmount, string strIGAWorks)
	{
		// 위치 중요!
		GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(false, E_SHOW_TYPE.Hide);

		switch (eResult)
		{
			case GVBBillingManager.E_BILLING_RESULT.Cancel :
				// cancel
				break;
			// On success, types other than gold and donut add no currency, but they still send the
			// tracking event and increment buyCount.
			case GVBBillingManager.E_BILLING_RESULT.Success :
				// success
				switch (eType)
				{
					case LJCSVShop.E_TYPE.gold :
						GSingletonMono<LJUserManager>.Inst.userInfo.nGold += nAmount;
						break;
					case LJCSVShop.E_TYPE.donut :
						GSingletonMono<LJUserManager>.Inst.userInfo.nCash += nAmount;
						GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().RefreshBtn();
						break;
				}

				// iga
				GSingletonMono<GIgawManager>.Inst.buy(strIGAWorks);

				// buycount
				GSingletonMono<LJUserManager>.Inst.buyCount++;
				break;
			case GVBBillingManager.E_BILLING_RESULT.Failed :
				// fail
				break;
		}
	}
}
