using System;
using UnityEngine;

/// <summary>
/// One booster slot during a run (HUD, start offer, continue screen): shows an owned booster and
/// uses it. What a booster does comes from its type and its table value: StartDash dashes value
/// floors up, Warp warps value floors up through the pipe of its warp type, Slow runs the stage at
/// time scale value for cooltime seconds, FinalFever revives into a fever of value seconds that
/// ends the run when it runs out.
/// </summary>
public class LJUIIngameBoosterItem : MonoBehaviour
{
    public UISprite spriteBooster;
    public UILabel labelCount;

    private LJCSVItem.S_Data m_stData;

    public LJCSVItem.S_Data data
    {
        get { return m_stData; }
        set
        {
            m_stData = value;
            spriteBooster.spriteName = m_stData.strSprite;
        }
    }

    /// <summary>
    /// Holds the first table booster that matches and is owned; with none the slot hides.
    /// </summary>
    public void Find(Predicate<LJCSVItem.S_Data> match)
    {
        data = new LJCSVItem.S_Data();
        foreach (LJCSVItem.S_Data stData in GSingleton<LJCSVManager>.Inst.item.hashData.Values)
        {
            if (match(stData) && 0 < GSingletonMono<LJUserManager>.Inst.GetItemAmount(stData.nID))
            {
                data = stData;
                break;
            }
        }
        gameObject.SetActive(0 != m_stData.nID);
    }

    void Update()
    {
        labelCount.text = GSingletonMono<LJUserManager>.Inst.GetItemAmount(m_stData.nID).ToString();
    }

    // Button
    public void OnClick()
    {
        UseItem();
    }

    /// <summary>
    /// Uses one of the held booster when the slot is shown, one is owned and the run allows it;
    /// false when nothing happened.
    /// </summary>
    public bool UseItem()
    {
        LJStageManager stage = GSingletonMono<LJStageManager>.Inst;
        if (!gameObject.activeInHierarchy || 0 == m_stData.nID || null == stage.objChar ||
            0 >= GSingletonMono<LJUserManager>.Inst.GetItemAmount(m_stData.nID))
            return false;

        // Dash and warp work only on a running character; the final fever only at game over.
        bool IsRun = LJStageManager.E_STATE.Play == stage.state && LJObjChar.E_STATE.Moving == stage.objChar.state;
        switch (m_stData.eType)
        {
        case LJCSVItem.E_TYPE.StartDash:
            if (!IsRun || !stage.objChar.Jump(LJObjChar.E_JUMP.StartDash, (int)m_stData.fValue))
                return false;
            stage.startDash = true;
            GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
            break;

        case LJCSVItem.E_TYPE.Warp:
            if (!IsRun)
                return false;
            stage.warp = true;
            GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
            stage.objChar.Warp(GSingletonMono<LJMap>.Inst.floorNow + (int)m_stData.fValue, m_stData.eWarpType);
            break;

        case LJCSVItem.E_TYPE.Slow:
            // The swipe that uses it has already made a jump, so a live character in the air will do.
            if (LJStageManager.E_STATE.Play != stage.state || LJObjChar.E_DEATH.Total != stage.objChar.deathType)
                return false;
            stage.StartCoroutine(_OnSlow(m_stData.fValue, m_stData.fCooltime));
            GSingletonMono<GUIManager>.Inst.Get<LJUITextSlow>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
            break;

        case LJCSVItem.E_TYPE.FinalFever:
            if (LJStageManager.E_STATE.GameOver != stage.state)
                return false;
            // Revive first, so the fever model set by the Giant buff is not undone by the revive.
            stage.objChar.isUseFinalFever = true;
            GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(false);
            stage.state = LJStageManager.E_STATE.Revive;
            GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Giant, m_stData.fValue, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().OnBuffAddCB);
            break;

        default:
            return false;
        }

        GSingletonMono<LJUserManager>.Inst.UseItem(m_stData.nID);
        stage.listUseBoosterID.Add(m_stData.nID);

        if (0 >= GSingletonMono<LJUserManager>.Inst.GetItemAmount(m_stData.nID))
            gameObject.SetActive(false);

        return true;
    }

    /// <summary>
    /// Runs on the stage manager, so it goes on when the slot hides; a later change of the time
    /// scale by someone else is kept.
    /// </summary>
    private static System.Collections.IEnumerator _OnSlow(float fScale, float fTime)
    {
        GSingletonMono<LJStageManager>.Inst.timeSacle = fScale;
        yield return new WaitForSeconds(fTime);

        if (Mathf.Approximately(GSingletonMono<LJStageManager>.Inst.timeSacle, fScale))
            GSingletonMono<LJStageManager>.Inst.timeSacle = 1f;
    }
}
