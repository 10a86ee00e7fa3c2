/*
 * Drives the fever state. On start it attaches an effect to the character, sets fever to Begin,
 * enables item and ground changes and plays fever music. On end it reverses these and resets fp to
 * 0. Near expiry it adds an Unbeatable buff that outlasts the fever.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class LJBuffGiant : LJBuff
{
	private GParticleManager.S_Data m_stParticle;

	public override void OnStart()
	{
        base.OnStart();

        // The effect is added with no parent, then reparented to the character and zeroed so it
        // sits at the character's origin.
        m_stParticle = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Buff_Giant", null);
        m_stParticle.go.transform.parent = GSingletonMono<LJStageManager>.Inst.objChar.tmCache;
        m_stParticle.go.transform.localPosition = Vector3.zero;
        m_stParticle.go.transform.localRotation = Quaternion.identity;

        GSingletonMono<LJStageManager>.Inst.objChar.fever.state = LJFever.E_STATE.Begin;
        GSingletonMono<LJMap>.Inst.changeItem.enabled = true;
        GSingletonMono<LJMap>.Inst.changeGround.enabled = true;

        GSingletonMono<LJStageManager>.Inst.PlayBGM(LJStageManager.E_BGM.Fever);

        GSingletonMono<LJStageManager>.Inst.objChar.OnFeverBegin();
	}

	public override void OnEnd()
	{
        base.OnEnd();

        if (null != m_stParticle)
        {
            // Removal is skipped if the particle manager is gone, but the handle is cleared either
            // way, so a second OnEnd does nothing here.
            if (GSingletonMono<GParticleManager>.IsValid())
            {
                GSingletonMono<GParticleManager>.Inst.Remove(m_stParticle);
            }

            m_stParticle = null;
        }

        if (GSingletonMono<LJStageManager>.IsValid() && null != GSingletonMono<LJStageManager>.Inst.objChar)
        {
		    GSingletonMono<LJStageManager>.Inst.objChar.fever.state = LJFever.E_STATE.End;
            GSingletonMono<LJStageManager>.Inst.objChar.OnFeverEnd();
        }

        //  퍼펙트 실패.
        GSingletonMono<LJStageManager>.Inst.fp = 0;

        GSingletonMono<LJMap>.Inst.changeGround.enabled = false;
        GSingletonMono<LJMap>.Inst.changeItem.enabled = false;

        GSingletonMono<LJStageManager>.Inst.PlayBGM(LJStageManager.E_BGM.Normal);
	}

    public override void OnEnd1Sec(float fLeftTime)
    {
        // For example, leftTime 0.98 gives an Unbeatable buff of 3.98 s, about 3 s past the
        // fever's end.
        float fInterval = Mathf.Max(0f, fLeftTime) + 3f;

        if (0 < fInterval)
        {
            GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Unbeatable, fInterval, null);
        }
    }
}
