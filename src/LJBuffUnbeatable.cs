/*
 * An invulnerability buff that tells the character how long it is unbeatable and makes it blink
 * while time remains. Update flips the character's renderer every frame, holding it visible while
 * the pause screen or pause countdown is shown; OnStart and OnEnd set and clear the character's
 * unbeatableTime.
 */
using UnityEngine;

//=====================================================================================================================================
public class LJBuffUnbeatable : LJBuff
{
    //Member Var
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Var : Var
    //-------------------------------------------------------------------------------------------------------------------------------  
        bool m_IsRenderer = false;
    
    
    //-------------------------------------------------------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        // Blinking happens only while leftTime is positive; base.Update runs first.
        if( 0f < leftTime )
        {
            // While either pause UI is showing, the character is kept visible and the toggle is
            // not flipped, so blinking resumes in the same phase after the pause.
            if( true == GUIManager.Inst.Get<LJUIPause>().isShow ||
                true == GUIManager.Inst.Get<LJUIPauseCount>().isShow )
            {
                LJStageManager.Inst.objChar.material.enabledRenderer = true;

                return;
            }

            LJStageManager.Inst.objChar.material.enabledRenderer = m_IsRenderer;

            m_IsRenderer = !m_IsRenderer;
            
        }
    }

    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnStart()
    {
        base.OnStart();

        // LJBuffManager.Add sets leftTime before OnStart, so the character receives the full
        // duration here.
        LJStageManager.Inst.objChar.unbeatableTime = leftTime;
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public override void OnEnd()
    {
        base.OnEnd();

        // Guarded because the stage manager or character may be gone at shutdown.
        if( true == LJStageManager.IsValid() )
        {
            if( null != LJStageManager.Inst.objChar )
            {
                LJStageManager.Inst.objChar.unbeatableTime = 0f;
            }
        }
    }
}

//=====================================================================================================================================
