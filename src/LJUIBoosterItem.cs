/*
 * Shows one booster shop row bound to an item data row. _UpdateInfo runs on every Show and every
 * frame. It refreshes the texts, the owned count, the price, and the buy button, which it enables
 * or disables against the user's gold or cash. It also applies a floor lock based on the best
 * floor reached over all play modes. OnClickBuy takes gold, adds one to the owned amount,
 * refreshes the row, opens the completion popup and sends a retention event.
 */
using UnityEngine;

public class LJUIBoosterItem : GUIBase
{
    private LJCSVItem.S_Data m_stData;
    public UISprite spriteBooster;
    public UILabel labelName;
    public UILabel labelValue;
    public UILabel labelInfo;
    public UISprite spritePrice;
    public UILabel labelPrice;
    public BoxCollider boxCollider;
    public UIButton btnBuy;
    public GameObject goBuy;
    public GameObject goLimit;
    public UILabel uiLabelLimit;
    public UILabel labelInfoSub;

    /// <summary>
    /// The setter only stores the row; the labels change on the next Show or Update.
    /// </summary>
    public LJCSVItem.S_Data data
    {
        get
        {
            return m_stData;
        }
        set
        {
            m_stData = value;
        }
    }

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if (IsShow)
        {
            isUsed = true;
            _UpdateInfo();
        }
    }

    /// <summary>
    /// Refreshing every frame keeps the price state, owned count and lock in step with balance or
    /// score changes made elsewhere.
    /// </summary>
    void Update()
    {
        _UpdateInfo();
    }

    private void _UpdateInfo()
    {
        labelName.text = Localization.Get(m_stData.strName);
        labelInfo.text = Localization.Get(m_stData.strInfo);
        labelInfoSub.text = Localization.Get(m_stData.strInfoSub);
        labelValue.text =  string.Format("{0} {1} {2}", Localization.Get("booster_have"), GSingletonMono <LJUserManager>.Inst.GetItemAmount(m_stData.nID), Localization.Get("howmany"));
        spriteBooster.spriteName = m_stData.strSprite;
        // The sub-info label is shown only when strInfoSub is non-empty.
        if (!string.IsNullOrEmpty(m_stData.strInfoSub))
        {
            labelInfoSub.gameObject.SetActive(true);
        }
        else
        {
            labelInfoSub.gameObject.SetActive(false);
        }
        // For a price type other than Gold or Cash, the price text, price sprite and button state
        // keep whatever they held before.
        switch (m_stData.ePriceType)
        {
            case LJCSVItem.E_PRICETYPE.Gold:
                labelPrice.text = m_stData.nGold.ToString("N0");
                spritePrice.spriteName = "ic_gold";
                // The button is disabled only when the balance is below the price; a balance of
                // 500 against a price of 500 leaves it enabled.
                if (GSingletonMono<LJUserManager>.Inst.userInfo.nGold < m_stData.nGold)
                {
                    boxCollider.enabled = false;
                    btnBuy.SetState(UIButtonColor.State.Disabled, true);
                }
                else
                {
                    boxCollider.enabled = true;
                    btnBuy.SetState(UIButtonColor.State.Normal, true);
                }
                break; 
            case LJCSVItem.E_PRICETYPE.Cash:
                labelPrice.text = m_stData.nCash.ToString("N0");
                spritePrice.spriteName = "ruby";
                if (GSingletonMono<LJUserManager>.Inst.userInfo.nCash < m_stData.nCash)
                {
                    boxCollider.enabled = false;
                    btnBuy.SetState(UIButtonColor.State.Disabled, true);
                }
                else
                {
                    boxCollider.enabled = true;
                    btnBuy.SetState(UIButtonColor.State.Normal, true);
                }
                break;
            
        }

        // Starting at int.MinValue lets any floor raise the maximum. With no play modes it stays
        // at int.MinValue, so the row locks for any other nLimitFloor.
        int maxLimitFloor = int.MinValue;
        for (int i = 0; i < GSingleton<LJCSVManager>.Inst.playMode.hashData.Count; i++)
        {
            // The loop index 0..Count-1 over the play-mode table is passed to GetFloor.
            maxLimitFloor = Mathf.Max(GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(i), maxLimitFloor);
        }

        // The row unlocks when its limit floor is at most the best floor. A limit of 10 with a
        // best of 12 shows the buy button; a best of 8 shows the limit message formatted with 10.
        if (m_stData.nLimitFloor <= maxLimitFloor)
        {
            goBuy.SetActive(true);
            goLimit.SetActive(false);
        }
        else
        {
            uiLabelLimit.text = string.Format(Localization.Get("unlock2_desc"),m_stData.nLimitFloor);
            goBuy.SetActive(false);
            goLimit.SetActive(true);
        }
    }

    public void OnClickBuy()
    {
        // Takes nGold from the user's gold, then writes the owned count plus one back for the same
        // item ID.
        GSingletonMono<LJUserManager>.Inst.userInfo.nGold -= m_stData.nGold;
        int count = GSingletonMono<LJUserManager>.Inst.GetItemAmount(m_stData.nID);
        GSingletonMono<LJUserManager>.Inst.SetItemAmount(m_stData.nID, count+1);
        _UpdateInfo();
        GSingletonMono<GUIManager>.Inst.Get<LJUIUpgradeComplete>().Show(data);
        // The retention key is strIGAWorks followed by "_buy".
        GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_buy", this.data.strIGAWorks)); 
    }
    
}
