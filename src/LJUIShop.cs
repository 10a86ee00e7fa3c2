/*
 * Runs the shop panel with donut, gold and free item pages numbered 0 to 2, plus page 3, which
 * shows the donut items under the donut title with the gold and free tabs hidden. Start fills the
 * three grids once from the shop and free item tables using pooled item views. UpdateInfo then
 * shows only the current page's items and turns scrolling on when that page holds at least six.
 * Showing the panel starts billing setup, or a license check first, and item views refresh when
 * billing init reports back.
 */
using UnityEngine;
using System.Collections.Generic;


public class LJUIShop : GUIBase 
{
	const float FreeItemPosX = 240f;
	/// <summary>
	/// Pages with fewer items than this don't scroll.
	/// </summary>
	const int ItemMoveableCount = 6;
	public UIScrollView scrollViewShop;

	public UILabel labelName;
	public UIGrid gridDonut;
	public UIGrid gridGold;
	public UIGrid gridFreeItem;
	public GameObject goDonutbtn;
	public GameObject goGoldbtn;
	public GameObject goFreebtn;

	public Color[] colorText;

	public UIToggle[] btnToggle;

	public GUIBase beforeUI;

	int                         m_nCurrentShopPage;
	List<LJUIShopItem>          m_listDonut = new List<LJUIShopItem>();
	List<LJUIShopItem>          m_listGold = new List<LJUIShopItem>();
	List<LJUIFreeItemShopItem>  m_listFree = new List<LJUIFreeItemShopItem>();

	public int nCurrentShop
	{
		get { return m_nCurrentShopPage; }
		set { m_nCurrentShopPage = value; }
	}

	public override void Show( bool IsShow , GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );
		// Also runs on hide, so tab visibility follows whatever page was last set.
		if (m_nCurrentShopPage == 3)
		{
			goGoldbtn.SetActive(false);
			goFreebtn.SetActive(false);
		}
		else
		{
			goGoldbtn.SetActive(true);
			goFreebtn.SetActive(true);
		}


		if (IsShow)
		{
			// When the check manager is enabled, billing starts directly unless products are
			// already loaded; otherwise Process runs first and OnLVLCheckCB starts billing.
			if (GLVLCheckManager.Inst.isEnabled)
			{
				if (!GSingletonMono<GVBBillingManager>.Inst.productRequestFinished)
					GSingletonMono<GVBBillingManager>.Inst.Init(OnBillingInitCB, 3f);
			}
			else
			{
				GLVLCheckManager.Inst.Process(OnLVLCheckCB);
			}
			for (int i = 0; i < btnToggle.Length; i++)
			{
				// Clears the current page's toggle before UpdateInfo sets it again.
				btnToggle[m_nCurrentShopPage].Set(false, true);
			}
			// The character screen's selection marker is hidden while the shop is open and
			// restored, with its buttons updated, when the shop closes.
			if (GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().isShow == true)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().tmSelect.gameObject.SetActive(false);
			}
			UpdateInfo();
		}
		else
		{
			if (GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().isShow == true)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().tmSelect.gameObject.SetActive(true);
				GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().UpdateButton();
			}
		}

	}


    /// <summary>
    /// Sets the page before showing, since Show reads it for the tabs and UpdateInfo uses it to
    /// index btnToggle.
    /// </summary>
    public void ShowShop(int nShopPage, bool IsShow)
    {
        m_nCurrentShopPage = nShopPage;
        Show(IsShow);
    }

	void Start()
	{

		// Only donut and gold rows get a view; other types are skipped, and so is any row whose
		// pool request returns null.
		foreach( KeyValuePair<int, LJCSVShop.S_Data> pair in GSingleton<LJCSVManager>.Inst.shop.hashData )
		{
			switch( pair.Value.eType )
			{
			case LJCSVShop.E_TYPE.donut :
			{
				LJUIShopItem pItem = GSingletonMono<GUIManager>.Inst.GetPool<LJUIShopItem>();
				if (pItem != null)
				{
					pItem.tmCache.parent = gridDonut.transform;
					pItem.tmCache.localScale = Vector3.one;
					pItem.data = pair.Value;
					pItem.Show(true);
					m_listDonut.Add(pItem);
				}
			}
				break;
			case LJCSVShop.E_TYPE.gold :
			{
				LJUIShopItem pItem = GSingletonMono<GUIManager>.Inst.GetPool<LJUIShopItem>();
				if (pItem != null)
				{
					pItem.tmCache.parent = gridGold.transform;
					pItem.tmCache.localScale = Vector3.one;
					pItem.data = pair.Value;
					pItem.Show(true);
					m_listGold.Add(pItem);
				}
			}
				break;
			}
		}

		foreach( KeyValuePair<int, LJCSVFreeItemShop.S_Data> pair in GSingleton<LJCSVManager>.Inst.freeItemShop.hashData )
		{   
            // Non-ad rows are always listed. Ad rows depend on whether today's first ad has been
            // shown: before it only first-show rows appear, after it only the others. This runs
            // once in Start, so the ad rows stay fixed while the panel lives.
            if( pair.Value.eActionType != LJCSVFreeItemShop.E_ACTIONTYPE.Show_ad)
            {
				LJUIFreeItemShopItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIFreeItemShopItem>();
				if (item != null)
				{
					item.tmCache.parent = gridFreeItem.transform;
					item.tmCache.localScale = Vector3.one;
					item.data = pair.Value;
					item.Show(true);
					m_listFree.Add(item);
				}
            }
			else if (!GSingletonMono<LJUserManager>.Inst.todayADFirstShow)
			{
				if(pair.Value.isFirstShow)
				{
					LJUIFreeItemShopItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIFreeItemShopItem>();
					if (item != null)
					{
						item.tmCache.parent = gridFreeItem.transform;
						item.tmCache.localScale = Vector3.one;
						item.data = pair.Value;
						item.Show(true);
						m_listFree.Add(item);
					}
				}
			}

			else
			{
				if(!pair.Value.isFirstShow)
				{
					LJUIFreeItemShopItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIFreeItemShopItem>();
					if (item != null)
					{
						item.tmCache.parent = gridFreeItem.transform;
						item.tmCache.localScale = Vector3.one;
						item.data = pair.Value;
						item.Show(true);
						m_listFree.Add(item);
					}
				}
			}
		}

		UpdateInfo();
	}

	public void UpdateInfo()
	{
		gridDonut.Reposition();
		gridGold.Reposition();
		gridFreeItem.Reposition();
		scrollViewShop.ResetPosition();
		// The toggle and title follow m_nCurrentShopPage, so each tab handler sets the page and
		// then calls UpdateInfo.
		btnToggle[m_nCurrentShopPage].Set(true, true);
		_SetTitleLabel(m_nCurrentShopPage);
		for( int i = 0; i < m_listDonut.Count; i++)
		{
            // Pages 0 and 3 both show the donut list.
            if (m_nCurrentShopPage == 0 || m_nCurrentShopPage == 3)
            {
				// Scrolling is set only while looping over the visible list, so an empty list
				// leaves it as before. Example: 4 gold items on page 1 turn scrolling off, 6 turn
				// it on.
				if (m_listDonut.Count < ItemMoveableCount)
				{
					scrollViewShop.enabled = false;
				}
				else
				{
					scrollViewShop.enabled = true;
				}
				m_listDonut[i].Show(true);
            }
            else
                m_listDonut[i].Show(false);
		}
		for( int i = 0; i < m_listGold.Count; i++)
		{
			if (m_nCurrentShopPage == 1)
			{
				if (m_listGold.Count < ItemMoveableCount)
				{
					scrollViewShop.enabled = false;
				}
				else
				{
					scrollViewShop.enabled = true;
				}
				m_listGold[i].Show(true);
			}
			else
				m_listGold[i].Show(false);
		}
		for( int i = 0; i < m_listFree.Count; i++)
		{
			if (m_nCurrentShopPage == 2)
			{
				if (m_listFree.Count < ItemMoveableCount)
				{
					scrollViewShop.enabled = false;
				}
				else
				{
					scrollViewShop.enabled = true;
				}
				// Hides the sub label on each free item every time the page is shown.
				m_listFree[i].labelSub.gameObject.SetActive(false);
				m_listFree[i].Show(true);
			}
			else
				m_listFree[i].Show(false);
		}
	}

	public void OnClickClose()
	{
		Show(false);
	}

	public void OnClickDonut()
	{
		m_nCurrentShopPage = 0;
		UpdateInfo();
	}

	public void OnClickGold()
	{
		m_nCurrentShopPage = 1;
		UpdateInfo();
	}

	public void OnClickFreeItem()
	{
		m_nCurrentShopPage = 2;
		UpdateInfo();
	}

	public void OnClickRelayDonut()
	{
		m_nCurrentShopPage = 3;
		UpdateInfo();
	}

	/// <summary>
	/// The item is removed from the list before it is destroyed, so UpdateInfo never touches the
	/// destroyed view; the grid is then re-enabled and repositioned to close the gap.
	/// </summary>
	public void DeleteFreeItem(LJUIFreeItemShopItem item)
	{
		m_listFree.Remove(item);
		Destroy(item.gameObject);
		gridFreeItem.enabled = true;
		gridFreeItem.Reposition();
	}

	void _SetTitleLabel(int nPage)
	{
		switch( nPage )
		{
		case 0:
			labelName.text = Localization.Get("donut_shop");
			break;
		case 1:
			labelName.text = Localization.Get("coin_shop");
			break;
		case 2:
			labelName.text = Localization.Get("free_item");
			break;
		case 3:
			labelName.text = Localization.Get("donut_shop");
			break;
		}
	}

	/// <summary>
	/// Billing is reset and started only after a check without error; on error nothing happens.
	/// </summary>
	private void OnLVLCheckCB(bool error)
	{
		if (error == false)
		{
			if (GSingletonMono<GVBBillingManager>.Inst.productRequestFinished == false)
			{
				GSingletonMono<GVBBillingManager>.Inst.Reset();
				GSingletonMono<GVBBillingManager>.Inst.Init(OnBillingInitCB, 3f);
			}
		}
	}

	/// <summary>
	/// Refreshes the donut and gold items whatever success holds; free items are not refreshed.
	/// </summary>
	public void OnBillingInitCB(bool success)
	{
		for (int index = 0, max = m_listDonut.Count; index < max; index++)
		{
			m_listDonut[index].UpdateInfo();
		}

		for (int index = 0, max = m_listGold.Count; index < max; index++)
		{
			m_listGold[index].UpdateInfo();
		}
	}
}
