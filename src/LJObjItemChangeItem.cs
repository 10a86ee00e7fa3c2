/*
 * Pickup that, when allowed, runs the base pickup and then adds a ChangeItem buff lasting
 * status.changeItemTime, reported to the buff UI.
 */
using UnityEngine;

public class LJObjItemChangeItem : LJObjItem
{
	void Start()
	{
		// Runs after the base Awake, so the base GetItem always destroys this item at once.
		m_IsAniGetItem = false;
	}
	public override void GetItem()
	{
		if (false == _IsEnableGetItem())
		{
			return;
		}
		
		base.GetItem();
		GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.ChangeItem, GSingletonMono<LJStageManager>.Inst.status.changeItemTime, 
			new LJBuffManager.funcUI(GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().OnBuffAddCB));
	}
}
