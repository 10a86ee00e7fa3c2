/*
 * Fills a grid, on Awake, with one pooled passive item for each character table entry whose
 * passive type is not None. On every Show it decides each item's visibility and then repositions
 * the grid. Awake must run first so m_listItem is filled before Show walks it.
 */
using UnityEngine;
using System.Collections.Generic;
public class LJUIIngamePassive : GUIBase
{
	List<LJUIIngamePassiveItem> m_listItem = new List<LJUIIngamePassiveItem>();

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			for(int ii = 0, count = m_listItem.Count; ii < count; ++ii)
			{
				// Items priced as FaceBook show only while GFaceBookManager reports a connection;
				// any other item shows only if the user owns that character id.
				if(m_listItem[ii].sData.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook)
				{
					if(GSingletonMono<GFaceBookManager>.Inst.connected)
						m_listItem[ii].Show(true);
					else
						m_listItem[ii].Show(false);
				}
				else if(GSingletonMono<LJUserManager>.Inst.HasCharacter(m_listItem[ii].sData.nID))
					m_listItem[ii].Show(true);
				else
					m_listItem[ii].Show(false);
			}
			uiGrid.Reposition();
		}
	}

	public override void Awake()
	{
		base.Awake();

		foreach(KeyValuePair<int, LJCSVCharacter.S_Data> sCharData in GSingleton<LJCSVManager>.Inst.character.hashData)
		{
			if(sCharData.Value.ePassiveType == LJCSVUpgrade.E_TYPE.None)
				continue;

			LJUIIngamePassiveItem ieTmp = GSingletonMono<GUIManager>.Inst.GetPool<LJUIIngamePassiveItem>(true, E_SHOW_TYPE.Default);
			ieTmp.tmCache.parent = uiGrid.transform;
			ieTmp.tmCache.localScale = Vector3.one;
			ieTmp.sData = sCharData.Value;
			m_listItem.Add(ieTmp);
		}
	}
}
