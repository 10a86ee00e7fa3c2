/*
 * Shows a three-step countdown after a pause. Each finished scale tween lowers the number, and at
 * zero the panel restores game time and hides.
 */
using UnityEngine;

public class LJUIPauseCount : GUIBase
{
    public TweenScale m_tweenScale;
    public UILabel uiLabelCount;

    private int m_nCount;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            m_nCount = 3;
            uiLabelCount.text = m_nCount.ToString();

            CountInit();
        }
    }

    public void CountInit()
    {
        // The factor is zeroed and the tween rewound so each step replays the full scale
        // animation.
        m_tweenScale.tweenFactor = 0;
        m_tweenScale.ResetToBeginning();

        m_tweenScale.PlayForward();
    }
    
	public void OnFinishedTweenScale()
    {
        // Only a forward finish at factor 1 counts. From 3 the label reads 2, then 1, then 0,
        // which restores time and hides.
        if (Mathf.Approximately(m_tweenScale.tweenFactor, 1))
        {
            m_nCount--;
            uiLabelCount.text = m_nCount.ToString();
            if (m_nCount == 0) 
            {
				if (!GSingletonMono<LJStageManager>.Inst.objChar.fever.IsCoroutine)
				{	// 피버 코루틴중에는 타임스케일 요술 금지
                	Time.timeScale = 1;
				}
                Show(false, E_SHOW_TYPE.Hide);
            }
            else
            {
                CountInit();
            }
        }

    }

}
