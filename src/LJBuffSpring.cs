/*
 * A Spring buff that shows the stage's balloon object while active and hides it on end. OnEnd1Sec,
 * like the other buffs, extends into an Unbeatable buff lasting the remaining time plus 2 seconds.
 */
using UnityEngine;

//=====================================================================================================================================
public class LJBuffSpring : LJBuff
{
    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnStart()
    {
        base.OnStart();

        // The balloon is read through the stage manager without a null check here, unlike in
        // OnEnd.
        LJStageManager.Inst.goBalloon.SetActive( true );
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd()
    {
        base.OnEnd();

        // The stage manager or its balloon may already be destroyed at shutdown, so hiding it is
        // guarded.
        if( true == LJStageManager.IsValid() )
        {
            if( null != LJStageManager.Inst.goBalloon )
            {
                LJStageManager.Inst.goBalloon.SetActive( false );
            }
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd1Sec( float fLeftTime )
    {
        // Clamped at 0 before adding 2, so a negative remaining time still yields 2 seconds.
        float fDuration = Mathf.Max( 0f, fLeftTime ) + 2f;

        if( 0f < fDuration )
        {
            LJBuffManager.Inst.Add( LJCSVUpgrade.E_TYPE.Unbeatable, fDuration, null );
        }
    }
}

//=====================================================================================================================================
