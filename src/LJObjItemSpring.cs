/*
 * Spring pickup that runs base handling first and then grants the Spring buff for springTime.
 */
using UnityEngine;

public class LJObjItemSpring : LJObjItem 
{
    void					Start()
	{
		m_IsAniGetItem	= false;
	}

    public override void GetItem()
    {
		if (!_IsEnableGetItem()) return;

        base.GetItem();

        GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Spring, GSingletonMono<LJStageManager>.Inst.status.springTime,
			new LJBuffManager.funcUI(GSingletonMono< GUIManager >.Inst.Get< LJUIBuff >().OnBuffAddCB));
    }
};
