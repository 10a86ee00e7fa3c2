/*
 * Jelly item that is pulled toward the character under Magnet and fills the fever gauge on pickup.
 */
using UnityEngine;

public class LJObjItemJelly : LJObjItem 
{
    public override void Update()
    {
        // A pull starts only when the item is not moving, no pull coroutine is running, and the
        // character is within 2.5 units.
        if (!m_IsMoving && (null == m_coroutine) &&
			GSingletonMono< LJBuffManager >.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Magnet))
        {
			if (2.5f > (GSingletonMono< LJStageManager >.Inst.objChar.tmCache.position - tmCache.position).magnitude)
            {
                m_coroutine = StartCoroutine(OnMagnet());
            }
        }

        base.Update();
    }

    public override void GetItem()
    {
		if (!_IsEnableGetItem()) return;

        // GetItem Effect
        var        effect    = GSingletonMono<GParticleManager>.Inst.Add(
            "Prefabs/Effect/Effect_GetItem_Jelly", tmCache);
        if (effect != null)
        {
            effect.go.transform.parent = null;
        }

        // Follows the same gauge rule as gold. Reaching 75 grants both Giant and ChangeItem for
        // the same giantTime plus feverTime, and no fever text is shown.
        if (!GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            GSingletonMono< LJStageManager >.Inst.fp += data.nValue;
            if (75 <= GSingletonMono< LJStageManager >.Inst.fp)
            {
                GSingletonMono< LJStageManager >.Inst.fp = 75;

                float       fBuff   = GSingletonMono<LJStageManager>.Inst.status.giantTime + GSingletonMono<LJStageManager>.Inst.status.feverTime;
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Giant, fBuff,
                    new LJBuffManager.funcUI(GSingletonMono< GUIManager >.Inst.Get< LJUIBuff >().OnBuffAddCB));
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.ChangeItem, fBuff,
                    new LJBuffManager.funcUI(GSingletonMono< GUIManager >.Inst.Get< LJUIBuff >().OnBuffAddCB));
            }
        }

        base.GetItem();
    }


};
