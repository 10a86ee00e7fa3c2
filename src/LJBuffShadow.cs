/*
 * A Shadow buff that switches the character to its Ghost model while active and back to Normal
 * when it ends, calling OnResetMoving after each switch. OnEnd1Sec chains into an Unbeatable buff
 * lasting the remaining time plus 2 seconds.
 */
using UnityEngine;

//=====================================================================================================================================
public class LJBuffShadow : LJBuff
{
    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnStart()
    {
        base.OnStart();

        LJStageManager.Inst.objChar.model = LJObjChar.E_MODEL.Ghost;
        LJStageManager.Inst.objChar.OnResetMoving();
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd()
    {
        base.OnEnd();

        // The stage manager or its character may already be destroyed at shutdown, so the model is
        // restored only when both still exist.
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
        // Clamped at 0 before the 2 seconds are added, so the Unbeatable duration is at least 2;
        // fLeftTime 0.5 gives 2.5.
        float fDuration = Mathf.Max( 0f, fLeftTime );

        LJBuffManager.Inst.Add( LJCSVUpgrade.E_TYPE.Unbeatable, fDuration + 2f, null );
    }
}

//=====================================================================================================================================
