/*
 * SP box that is pulled toward the character only when the character's IsMagnetAllItem flag and
 * the Magnet buff are both set. On pickup it adds SP and may launch a Super jump.
 */
using UnityEngine;

public class LJObjItemSuperBox : LJObjItem 
{
    void					Start()
	{
		m_IsAniGetItem	= false;
	}

    public override void Update()
    {
        if ((GSingletonMono< LJStageManager >.Inst.objChar.data.IsMagnetAllItem) &&
            (!m_IsMoving) && (null == m_coroutine) &&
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

        GSingletonMono<LJTutorialManager>.Inst.state = LJTutorialManager.E_STATE.GetSP;

        // SP is added only when the character is not jumping or is in the Moving state. The
        // floating text is attached to the character.
        if ( (GSingletonMono<LJStageManager>.Inst.objChar.jump == LJObjChar.E_JUMP.None) ||
			 (GSingletonMono<LJStageManager>.Inst.objChar.state == LJObjChar.E_STATE.Moving))
        {
			GSingletonMono< LJStageManager >.Inst.sp	+= data.nValue;

			var viewText = GSingletonMono<GUIManager>.Inst.GetPool<LJUITextSP>(true, GUIBase.E_SHOW_TYPE.Default);
			viewText.uiWorldToScreen.goTarget = GSingletonMono<LJStageManager>.Inst.objChar.gameObject;
			viewText.Show(true, GUIBase.E_SHOW_TYPE.Hide);

			// The && order means the jump is tried only once sp is at least 5. The camera zoom
			// fires only if the jump is accepted.
			if ((5 <= GSingletonMono< LJStageManager >.Inst.sp) &&
				(GSingletonMono< LJStageManager >.Inst.objChar.Jump(LJObjChar.E_JUMP.Super, 5)) )
            {
                GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetTrigger("ZoomInOut_SpBox");
            }
        }
        base.GetItem();
    }
};
