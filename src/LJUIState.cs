/*
 * Shows the user's gold and cash counts, and opens the shop or the challenge menu from the bar.
 * Show refreshes the labels at once, and Update, run each frame by Unity, rewrites a label only
 * when the user's value differs from the cached one.
 */
using UnityEngine;

//#################################################
// LJUIState
//#################################################
public class LJUIState						: GUIBase
{
	//=============================================
	// public Constant variables
	//=============================================

	//=============================================
	// public variables
	//=============================================
	public UILabel						labelJewel;
	public UILabel						labelJelly;

	//=============================================
	// private variables
	//=============================================
	int									m_nGold = -1;
	/// <summary>
	/// Both caches start at -1, so the first Update writes both labels unless a balance is itself
	/// -1.
	/// </summary>
	int									m_nCash = -1;

	//=============================================
	// properties
	//=============================================


	//=============================================
	// public GUIBase implementation
	//=============================================
	public override void	Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if(true == IsShow)
		{
			Update();
		}
	}

	//=============================================
	// private method
	//=============================================
	void				Update()
	{
		if (m_nGold != GSingletonMono<LJUserManager>.Inst.userInfo.nGold)
		{
			m_nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold;
			// Gold is written to labelJelly, and cash to labelJewel below.
			labelJelly.text = m_nGold.ToString("N0");
		}
		if (m_nCash != GSingletonMono<LJUserManager>.Inst.userInfo.nCash)
		{
			m_nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash;
			labelJewel.text = m_nCash.ToString("N0");
		}
	}

	//=============================================
	// public event
	//=============================================
	/// <summary>OnClickJewel</summary>
	public void			OnClickJewel()
	{
		// nCurrentShop is set before Show, 0 here and 1 for the jelly button, so the value is in
		// place when the shop shows.
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().nCurrentShop = 0;
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(true, E_SHOW_TYPE.Hide);
	}

	/// <summary>OnClickJelly</summary>
	public void			OnClickJelly()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().nCurrentShop = 1;
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(true, E_SHOW_TYPE.Hide);
	}

	/// <summary>OnClickChallenge</summary>
	public void			OnClickChallenge()
	{
		// Only switches the menu's state value; opening the challenge screen is left to LJUIMenu.
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Challenge;
	}
}
