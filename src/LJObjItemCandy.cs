/*
 * Collecting adds the item's nValue to the stage gold, then runs the base pickup, but only while
 * pickup is allowed.
 */
using UnityEngine;

public class LJObjItemCandy : LJObjItem
{
	public override void GetItem()
	{
		if (false == _IsEnableGetItem())
		{
			return;
		}
		
		int nGold = data.nValue;
		GSingletonMono<LJStageManager>.Inst.gold += nGold;
		
		base.GetItem();
	}
}
