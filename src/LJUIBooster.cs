/*
 * Builds a shop panel with two tabs: a booster grid with one entry per item-table row, and an
 * upgrade grid with one entry per upgrade type whose data at the user's current level has Default
 * use, sorted by nOrder. Awake fills both grids once from the GUIManager pool and then opens the
 * Booster tab. Setting eBoostType does all tab switching: it toggles the grids, the two shop
 * objects and the title, then lays the grids out again and resets the scroll view. Show refreshes
 * every stored entry and then reapplies the current tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJUIBooster : GUIBase
{

    public UIScrollView scrollView;
    public UIGrid gridBooster;
    public UIGrid gridUpgrade;    
    public UILabel uiLabelTitle;
    public List<GameObject> listShop;

    /// <summary>
    /// Entries are kept here so that Show can refresh each of them every time the panel opens.
    /// </summary>
    private List<LJUIBoosterItem> m_listBooster = new List<LJUIBoosterItem>();
    private List<LJUIUpgradeItem> m_listUpgrade = new List<LJUIUpgradeItem>();

    public enum E_BoosterType
    {
        Booster,
        Upgrade,
    }

    private E_BoosterType m_eBoostType;
    /// <summary>
    /// The setter does all the view work, so assigning the value it already holds still lays the
    /// panel out again; Show relies on this.
    /// </summary>
    public E_BoosterType eBoostType
    {
        get
        {
            return m_eBoostType;
        }
        set
        {
            m_eBoostType = value;
            if (m_eBoostType == E_BoosterType.Booster)
            {
                this.gridBooster.gameObject.SetActive(true);
                this.gridUpgrade.gameObject.SetActive(false);
                // listShop needs at least two entries: index 0 goes with the Booster tab and index
                // 1 with the Upgrade tab.
                listShop[0].SetActive(true);
                listShop[1].SetActive(false);
                uiLabelTitle.text = Localization.Get("booster");

            }
            else if (m_eBoostType == E_BoosterType.Upgrade)
            {
                this.gridBooster.gameObject.SetActive(false);
                this.gridUpgrade.gameObject.SetActive(true);
                listShop[0].SetActive(false);
                listShop[1].SetActive(true);
                uiLabelTitle.text = Localization.Get("upgrades");

            }
            // Both grids are laid out again whichever tab is active, and the scroll view then
            // returns to its start for the grid now visible.
            gridBooster.Reposition();
            gridUpgrade.Reposition();
            scrollView.ResetPosition();
        }
    }
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow,eType);
        if (IsShow)
        {
            for (int i = 0; i < m_listBooster.Count; i++)
            {
                m_listBooster[i].Show(true, E_SHOW_TYPE.Hide);
            }
            for (int i = 0; i < m_listUpgrade.Count; i++)
            {
                m_listUpgrade[i].Show(true, E_SHOW_TYPE.Hide);
            }
            // Assigning the field's own value runs the setter, which restores the tab visuals
            // after the entries are refreshed.
            eBoostType = m_eBoostType;
        }
    }
    public override void Awake()
    {
        base.Awake();
        // Takes one pooled entry per item row; a null from the pool skips that row, so the list
        // can hold fewer entries than the table.
        foreach (KeyValuePair<int, LJCSVItem.S_Data> itr in GSingleton<LJCSVManager>.Inst.item.hashData)
        {
            LJUIBoosterItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIBoosterItem>(false, E_SHOW_TYPE.Default);
            if (item != null)
            {
                item.tmCache.parent = this.gridBooster.transform;
                item.tmCache.localScale = Vector3.one;
                item.data = itr.Value;
                item.Show(true, E_SHOW_TYPE.Hide);
                m_listBooster.Add(item);
            }
        }
        List<LJCSVUpgrade.S_Data> upgradeData = new List<LJCSVUpgrade.S_Data>();
        // Casts i from 1 to 17 to an upgrade type and reads each type's row at the user's current
        // upgrade level.
        for (int i = 1; i < 18; ++i)
        {
            LJCSVUpgrade.E_TYPE type = (LJCSVUpgrade.E_TYPE)i;
            LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type));
            // Rows whose eUse is not Default get no entry in the upgrade grid.
            if (data.eUse != LJCSVUpgrade.E_USE.Default)
                continue; 
            upgradeData.Add(data);
        }
        upgradeData.Sort(new Comp());
        for (int i = 0; i < upgradeData.Count; i++)
        {
            LJUIUpgradeItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIUpgradeItem>(false, E_SHOW_TYPE.Default);
            if (item != null)
            {
                item.tmCache.parent = this.gridUpgrade.transform;
                item.tmCache.localScale = Vector3.one;
                item.type = upgradeData[i].eType;
                // Adds the loop index as a suffix to the name, for example index 2 gives the
                // item's ToString text followed by "2".
                item.name = item.ToString() + i;
                item.Show(true, E_SHOW_TYPE.Default);
                m_listUpgrade.Add(item);
                
            }
        }
        // Opening on the Booster tab runs the setter's layout pass, and the upgrade grid is then
        // laid out once more.
        eBoostType = E_BoosterType.Booster;
        gridUpgrade.Reposition();
        
    }
 
    public void OnClickClose()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
      
    }

    public void OnClickBooster()
    {
        eBoostType = E_BoosterType.Booster;
    }

    public void OnClickUpgrade()
    {
        eBoostType = E_BoosterType.Upgrade;
    }

    /// <summary>
    /// Sorts ascending by nOrder. Equal orders return 0, and List.Sort is not stable, so rows with
    /// equal orders may come out in any order.
    /// </summary>
    public class Comp : IComparer<LJCSVUpgrade.S_Data>
    {
        public int Compare(LJCSVUpgrade.S_Data lhs, LJCSVUpgrade.S_Data rhs)
        {
            if (lhs.nOrder < rhs.nOrder) return -1;
            if (lhs.nOrder > rhs.nOrder) return 1;
            return 0;
        }
    }
}
