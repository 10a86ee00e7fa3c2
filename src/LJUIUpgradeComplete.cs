/*
 * Popup that slides a message in, holds it and slides it out. Each public entry point plays a
 * sound, sets the label text and calls Show(true), which restarts the position tween from the
 * start. OnEndTweenPosition drives the rest of the cycle: at the forward end it schedules
 * InvokeFunc two seconds later to reverse the tween, and at the reverse end it hides the panel.
 */
using UnityEngine;

public class LJUIUpgradeComplete : GUIBase
{
    public UILabel uiLabelComplete;

    public override void Show(bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if(IsShow)
        {
            // Drops any pending reverse from an earlier message, so a new message gets its full
            // two-second hold.
            CancelInvoke();
            m_tweenPosition.tweenFactor = 0;
            m_tweenPosition.PlayForward();
        }
    }

    public void ShowUpgrade(string strName, string strLV)
    {
        GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_07_ballon", false, this.tmCache, 0f);
        uiLabelComplete.text = string.Format("{0} {1} {2}\n{3}", Localization.Get(strName), Localization.Get("level"), strLV, Localization.Get("upgrade_completed"));
        Show(true);
    }

    public void ShowChallenge()
    {
        GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_07_ballon", false, this.tmCache, 0f);
        uiLabelComplete.text = Localization.Get("challenge_completed");
        Show(true);
    }

    public void ShowAD()
    {
        GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_07_ballon", false, this.tmCache, 0f);
        uiLabelComplete.text = Localization.Get("get_ad_reward");
        Show(true);
    }

    public void Show(LJCSVCharacter.S_Data sData)
    {
        GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_07_ballon", false, this.tmCache, 0f);
        // The level shown is one below the stored level: a stored level of 4 prints "3".
        uiLabelComplete.text = string.Format("{0} {1} {2}\n{3}", Localization.Get(sData.strName), Localization.Get("level"), (GSingletonMono<LJUserManager>.Inst.GetCharacterLevel(sData.nID) - 1).ToString("N0"), Localization.Get("upgrade_completed"));
        Show(true);
    }

    public void Show(LJCSVItem.S_Data sData)
    {
        GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_07_ballon", false, this.tmCache, 0f);
        uiLabelComplete.text = Localization.Get(sData.strName) + "\n" + Localization.Get("buy_completed");
        Show(true);
    }

    public void OnEndTweenPosition()
    {
        // A factor near 0 means the reverse has finished, so the panel hides; a factor near 1
        // means it has fully arrived.
        if(Mathf.Approximately(m_tweenPosition.tweenFactor, 0))
        {
            Show(false);
        }
        else if(Mathf.Approximately(m_tweenPosition.tweenFactor, 1))
        {
            Invoke("InvokeFunc", 2f);
        }
    }

    public void InvokeFunc()
    {
        m_tweenPosition.PlayReverse();
    }
}
