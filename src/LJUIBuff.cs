/*
 * Shows a bar of buff icons with one entry per upgrade type, kept in a map. OnBuffAddCB reuses the
 * map's entry for the buff type or takes a new one from the pool, then rebinds it, shows it and
 * lays out uiGrid again. Hiding the bar clears the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJUIBuff : GUIBase
{
    private int m_nBuffCount;
    private Dictionary<LJCSVUpgrade.E_TYPE, LJUIBuffItem> m_hashBuffItem = new Dictionary<LJCSVUpgrade.E_TYPE, LJUIBuffItem>();
    public Dictionary<LJCSVUpgrade.E_TYPE, LJUIBuffItem> hashBuffItem { get { return m_hashBuffItem; } set { m_hashBuffItem = value; } }

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if (IsShow)
        {
            // Restarting the counter makes entry names begin again from "0".
            m_nBuffCount = 0;
        }
        else
        {
            m_hashBuffItem.Clear();
        }
    }

    public void OnBuffAddCB(LJBuff buff)
    {
		LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(buff.type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(buff.type));
        // Buffs whose current-level upgrade row is not of Default use get no icon.
        if (data.eUse != LJCSVUpgrade.E_USE.Default)
            return;

		 LJUIBuffItem buffItem = null; ;
		if( !m_hashBuffItem.TryGetValue(buff.type, out buffItem) )
		{
			buffItem = GSingletonMono<GUIManager>.Inst.GetPool<LJUIBuffItem>(true, E_SHOW_TYPE.Default);
			buffItem.tmCache.parent = this.uiGrid.transform;
			buffItem.tmCache.localPosition = Vector3.zero;

			m_hashBuffItem.Add(buff.type, buffItem);
		}
		// The name takes the counter before it increments, so the third buff added after showing
		// is named "2".
		buffItem.name = (m_nBuffCount++).ToString();
		buffItem.buff = buff;
		buffItem.Show(true);
        this.uiGrid.Reposition();
    }
}
