/*
 * A move-speed buff that shows a particle effect on the character while it lasts and hands over to
 * an invulnerability buff when OnEnd1Sec is called. OnStart spawns the effect and pins it under
 * the character's transform, OnEnd removes it, and OnEnd1Sec asks LJBuffManager for an Unbeatable
 * buff.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================================================================
public class LJBuffMoveSpeed : LJBuff
{
    //Member Var
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Var : Var
    //-------------------------------------------------------------------------------------------------------------------------------
    GParticleManager.S_Data m_stParticle = null;

    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnStart()
    {
        base.OnStart();

        m_stParticle = GParticleManager.Inst.Add( "Prefabs/Effect/Effect_Buff_MoveSpeed", null );
        // The effect is reparented under the character and zeroed locally, so it sits at the
        // character's origin and moves with it.
        m_stParticle.go.transform.parent        = LJStageManager.Inst.objChar.tmCache;
        m_stParticle.go.transform.localPosition = Vector3.zero;
        m_stParticle.go.transform.localRotation = Quaternion.identity;
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd()
    {
        base.OnEnd();

        if( null != m_stParticle )
        {
            // The particle manager may already be gone during teardown, so removal is skipped
            // then, but the handle is still dropped.
            if( true == GParticleManager.IsValid() )
            {
                GParticleManager.Inst.Remove( m_stParticle );
            }

            m_stParticle = null;
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd1Sec( float fLeftTime )
    {
        // Invulnerability covers the remaining time plus 2 seconds and never less than 2:
        // fLeftTime 0.4 gives 2.4, a negative value gives 2. If an Unbeatable buff is already live
        // and timed, Add refreshes it with this duration instead of making a second one.
        float fDuration = Mathf.Max( 0f, fLeftTime ) + 2f;

        if( 0f < fDuration )
        {
            LJBuffManager.Inst.Add( LJCSVUpgrade.E_TYPE.Unbeatable, fDuration, null );
        }
    }
}

//=====================================================================================================================================
