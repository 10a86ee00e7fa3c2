/*
 * Shows a magnet effect on the character while the buff lives and removes it when the buff ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class LJBuffMagnet : LJBuff
{
	private GParticleManager.S_Data m_stParticle;

	public override void OnStart()
	{
        base.OnStart();

        m_stParticle = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Buff_Magnet", GSingletonMono<LJStageManager>.Inst.objChar.tmCache);
	}

	public override void OnEnd()
	{
        base.OnEnd();

        // Clearing the handle makes a repeated OnEnd skip removal, and removal is skipped if the
        // manager no longer exists.
        if (null != m_stParticle)
        {
            if (GSingletonMono<GParticleManager>.IsValid())
            {
                GSingletonMono<GParticleManager>.Inst.Remove(m_stParticle);
            }

            m_stParticle = null;
        }
	}
}
