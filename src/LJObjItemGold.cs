/*
 * Gold coin that spins, is pulled toward the character under Magnet, and adds gold and fever
 * points on pickup. It starts the Giant buff when the points reach 75.
 */
using UnityEngine;

public class LJObjItemGold : LJObjItem 
{
    public override void Update()
    {
        // Spins at -240 degrees per second about the local Y axis.
        Vector3            v       = new Vector3(0f, -240f, 0f);
        tmCache.Rotate(v * Time.smoothDeltaTime);

		// The m_coroutine check stops a second pull from starting, and a pull begins only within
		// 2.5 units of the character.
		if( !m_IsMoving
			&& null == m_coroutine
			&& GSingletonMono< LJBuffManager >.Inst.HasBuff( LJCSVUpgrade.E_TYPE.Magnet ) )
		{			
            if (2.5f > (GSingletonMono< LJStageManager >.Inst.objChar.tmCache.position - this.tmCache.position).magnitude)
			{
				m_coroutine	= StartCoroutine( OnMagnet() );
			}
		}

		base.Update();
    }

    public override void GetItem()
    {
		if (!_IsEnableGetItem()) return;

        GSingletonMono<LJTutorialManager>.Inst.state = LJTutorialManager.E_STATE.GetCoin;

        // GetItem Effect
        string           strPrefab = null;
        if ( null == m_animation )
        {
            strPrefab   = "Prefabs/Effect/Effect_GetItem_Coin";
        }
        else
		{
            strPrefab = "Prefabs/Effect/Effect_GetItem_BigCoin";
		}
        var              effect    = GSingletonMono<GParticleManager>.Inst.Add(strPrefab, tmCache);
        if ( null != effect )
        {
            effect.go.transform.parent  = null;
        }

        GSingletonMono<LJStageManager>.Inst.gold += data.nValue;
        if (GSingletonMono< LJStageManager >.Inst.objChar.jump == LJObjChar.E_JUMP.Star )
        {
            // A Star jump adds a bonus rounded up: nValue 10 at rate 0.25 adds 3 more, from 2.5.
            GSingletonMono< LJStageManager >.Inst.gold += Mathf.CeilToInt( data.nValue * GSingletonMono< LJStageManager >.Inst.objChar.data.status.jumpMegaGoldRate );
        }    
        // No fever points are added during Giant, so it cannot retrigger while active. Reaching 75
        // clamps the gauge, grants Giant for giantTime plus feverTime, and shows the fever text.
        if (!GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            GSingletonMono< LJStageManager >.Inst.fp += data.nValue;
            if (75 <= GSingletonMono< LJStageManager >.Inst.fp )
            {
                GSingletonMono< LJStageManager >.Inst.fp = 75;

                float   fBuff   =  GSingletonMono<LJStageManager>.Inst.status.giantTime + GSingletonMono<LJStageManager>.Inst.status.feverTime;
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Giant, fBuff,
                    new LJBuffManager.funcUI(GSingletonMono< GUIManager >.Inst.Get< LJUIBuff >().OnBuffAddCB));
                GSingletonMono< GUIManager >.Inst.Get< LJUITextFever >().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                GSingletonMono< LJTutorialManager >.Inst.state = LJTutorialManager.E_STATE.Fever;
            }
        }

	    base.GetItem();
    }
};
