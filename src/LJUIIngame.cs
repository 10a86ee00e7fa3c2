using UnityEngine;

/// <summary>
/// In-game HUD: floor and run gold, the time left in time-limited modes, the daily mission's fruit
/// slots, the pause button and the in-play booster slot a downward swipe uses.
/// </summary>
public class LJUIIngame : GUIBase
{
    public UILabel labelFloor;
    public UILabel labelGold;
    public UILabel labelTime;
    public UISprite[] spFruit;
    public LJUIIngameBoosterItem uiBoosterItem;

    private int m_nFloor = -1;
    private int m_nGold = -1;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            m_nFloor = -1;
            m_nGold = -1;
            labelTime.gameObject.SetActive(0f < GSingletonMono<LJStageManager>.Inst.dataPlayMode.fLimitTime);
            uiBoosterItem.Find(data => data.eUseType == LJCSVItem.E_USETYPE.InPlay);
            ShowChallangeItem();
        }
    }

    void Update()
    {
        LJStageManager stage = GSingletonMono<LJStageManager>.Inst;

        // Labels are rewritten only when the value changes.
        if (m_nFloor != GSingletonMono<LJMap>.Inst.floorNow)
        {
            m_nFloor = GSingletonMono<LJMap>.Inst.floorNow;
            labelFloor.text = m_nFloor.ToString("N0");
        }
        if (m_nGold != stage.gold)
        {
            m_nGold = stage.gold;
            labelGold.text = m_nGold.ToString("N0");
        }

        // Reading leftTimeText also brings leftTime up to date. The last seconds blink.
        if (labelTime.gameObject.activeSelf)
        {
            labelTime.text = stage.leftTimeText;
            labelTime.enabled = LJConfig.TIME_ATTACK_FLICKER_LEFT_TIME <= stage.leftTime || 0 == (int)(Time.time / LJConfig.TIME_ATTACK_FLICKER_DELAY) % 2;
        }
    }

    /// <summary>
    /// An id of -1 hides the slot; any other id shows it with that fruit's sprite.
    /// </summary>
    public void SetFruit(int nSlotIndex, int nID)
    {
        spFruit[nSlotIndex].gameObject.SetActive(-1 != nID);
        if (-1 != nID)
            spFruit[nSlotIndex].spriteName = GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().GetSpriteName(nID);
    }

    /// <summary>
    /// Collected fruit are lit, the others dimmed as on the challenge popup.
    /// </summary>
    public void RefreshDailyMission()
    {
        LJUserManager.S_Challenge challenge = GSingletonMono<LJUserManager>.Inst.challenge;
        for (int i = 0; i < challenge.nMissionitemCount && i < challenge.listItem.Count && i < spFruit.Length; ++i)
            spFruit[i].color = challenge.listItem[i].isGetItem ? new Color(1f, 1f, 1f, 1f) : new Color(0.55f, 0.55f, 0.55f, 0.55f);
    }

    /// <summary>
    /// Fills the slots from the current mission and lights what is collected.
    /// </summary>
    public void ShowChallangeItem()
    {
        LJUserManager.S_Challenge challenge = GSingletonMono<LJUserManager>.Inst.challenge;
        for (int i = 0; i < spFruit.Length; ++i)
            SetFruit(i, (i < challenge.nMissionitemCount && i < challenge.listItem.Count) ? challenge.listItem[i].nID : -1);

        RefreshDailyMission();
    }

    /// <summary>
    /// Centers the first nShowItemCount slots 120 apart, keeping each y and z.
    /// </summary>
    public void RepositionFruitSlot(int nShowItemCount)
    {
        for (int i = 0; i < nShowItemCount && i < spFruit.Length; ++i)
        {
            Vector3 vPos = spFruit[i].transform.localPosition;
            spFruit[i].transform.localPosition = new Vector3((i - (nShowItemCount - 1) * 0.5f) * 120f, vPos.y, vPos.z);
        }
    }

    public void OnClickPause()
    {
        if (LJStageManager.E_STATE.GameOver != GSingletonMono<LJStageManager>.Inst.state)
            GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show(true, E_SHOW_TYPE.Hide);
    }
}
