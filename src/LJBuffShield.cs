/*
 * A Shield buff that turns the character into its Ball model with a looping shield effect at the
 * character's shield anchor. OnEnd plays a one-off end effect, removes the loop and restores the
 * Normal model, each step checked so the parts whose managers are still alive run during shutdown.
 * OnEnd1Sec chains into an Unbeatable buff for the remaining time plus 2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================================================================
public class LJBuffShield : LJBuff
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

        LJStageManager.Inst.objChar.model = LJObjChar.E_MODEL.Ball;
        // tmShieldFX is passed as the anchor for the looping effect.
        m_stParticle = GParticleManager.Inst.Add( "Prefabs/Effect/Effect_Buff_Shield", LJStageManager.Inst.objChar.tmShieldFX );
        LJStageManager.Inst.objChar.OnResetMoving();
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd()
    {
        base.OnEnd();

        if( null != m_stParticle )
        {
            if( true == GParticleManager.IsValid() )
            {
                if( true == LJStageManager.IsValid() )
                {
                    if( null != LJStageManager.Inst.objChar )
                    {
                        // The end effect is spawned at the shield anchor and then unparented, so
                        // it stays in world space where the shield was rather than following the
                        // character.
                        GParticleManager.Inst.Add( "Prefabs/Effect/Effect_Buff_Shield_End", LJStageManager.Inst.objChar.tmShieldFX ).go.transform.parent = null;
                    }
                }

                GParticleManager.Inst.Remove( m_stParticle );
            }

            m_stParticle = null;
        }

        // The model reset does not depend on the particle handle, so it runs even when no effect
        // was recorded.
        if( true == LJStageManager.IsValid() )
        {
            if( null != LJStageManager.Inst.objChar )
            {
                LJStageManager.Inst.objChar.model = LJObjChar.E_MODEL.Normal;
                LJStageManager.Inst.objChar.OnResetMoving();
            }
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd1Sec( float fLeftTime )
    {
        // Remaining time, clamped at 0, plus 2 seconds: 0.7 gives 2.7, and a negative value gives
        // 2.
        float fDuration = Mathf.Max( 0f, fLeftTime ) + 2f;

        if( 0f < fDuration )
        {
            LJBuffManager.Inst.Add( LJCSVUpgrade.E_TYPE.Unbeatable, fDuration, null );
        }
    }
}

//=====================================================================================================================================
