/*
 * Tomb pickup that shows the ghost text and grants the Shadow buff for the stage's shadowTime
 * before base handling.
 */
using UnityEngine;

public class LJObjItemTomb : LJObjItem 
{
    public override void GetItem()
    {
		if (!_IsEnableGetItem()) return;

        GSingletonMono<GUIManager>.Inst.Get< LJUITextGhost >().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Shadow, 
			GSingletonMono< LJStageManager >.Inst.status.shadowTime, new LJBuffManager.funcUI(GSingletonMono< GUIManager >.Inst.Get< LJUIBuff >().OnBuffAddCB));

		base.GetItem();
    }
};
