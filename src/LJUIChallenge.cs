/*
 * Shows the challenge panel's fruit slots. On show it closes the shop if that is open, then tints
 * each mission slot: full color when its item was collected, and 0.55 on every channel when not.
 * SetFruit shows or hides one slot and picks its sprite through GetSpriteName. RepositionSlot
 * spaces 3, 4 or 5 slots horizontally. SetTimelabel switches between the time object and the
 * complete object according to the challenge state. spFruit and listItem must cover
 * nMissionitemCount and every slot index passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJUIChallenge : GUIBase {

    public GameObject fruitParent;
    public UILabel labelTime;
    public UILabel labelValue;
    public UISprite spriteReward;
    public UISprite[] spFruit;
    public GameObject goTime;
    public GameObject goComplete;
    List<UILabel> m_listLabel = new List<UILabel>();
    public int nOpenSlotIndex;

	// Use this for initialization
	public void Start ()
    {
       
	}

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if (IsShow)
        {
            // The shop panel is hidden before this panel refreshes, so the two are not open
            // together.
            if (GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(false, E_SHOW_TYPE.Hide);
            }

            this.UpdateInfo();
        }
    }
    public void Update()
    {
        // Every frame, the time label is rebuilt from the localized format with 3 as its argument.
        this.labelTime.text = string.Format(Localization.Get("challenge_completed_desc"), 3f);
    }
    public void UpdateInfo()
    {
        
        m_listLabel.Clear();
        // The loop bound comes from nMissionitemCount, so spFruit and listItem each need at least
        // that many entries.
        int count = GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount;
        for (int i = 0; i < count; i++)
        {
            if (GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].isGetItem)
            {
                spFruit[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else if (!GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].isGetItem)
            {
                // Alpha is lowered to 0.55 as well as the color channels, so uncollected fruit is
                // both darker and semi-transparent.
                spFruit[i].color = new Color(0.55f, 0.55f, 0.55f, 0.55f);

            }
        }
    }
    public void SetFruit(int nSlotIndex, int id)
    {

        // An id of -1 hides the slot. Any other id shows it, and an id outside 14–19 gets an empty
        // sprite name.
        if (id != -1)
        {
            spFruit[nSlotIndex].gameObject.SetActive(true);
            spFruit[nSlotIndex].spriteName = GetSpriteName(id);
        }
        else
        {
            spFruit[nSlotIndex].gameObject.SetActive(false);
        }
    }
    public void OnClickClose()
    {
        this.Show(false);
    }
    
    public string GetSpriteName(int nID)
    {
        // Unmatched IDs fall through the switch and return the empty string.
        string spriteName = string.Empty;
        switch (nID)
        {
            case 14:
                spriteName = "ic_apple";
                break;
            case 15:
                spriteName = "ic_banana";
                break;
            case 16:
                spriteName = "ic_strawberry";
                break;
            case 17:
                spriteName = "ic_orange";
                break;
            case 18:
                spriteName = "ic_wtmelon";
                break;
            case 19:
                spriteName = "ic_tomato";
                break;
        }
        return spriteName;
    }
    public void RepositionSlot(int nShowItemCount)
    {
        // Slots sit 120 units apart, centered on x = 0, with y and z kept. Four slots go to -180,
        // -60, 60 and 180; in the 3-slot case index 0 is placed at +120. Any other count leaves
        // positions unchanged.
        switch (nShowItemCount)
        {
            case 3:
                spFruit[0].transform.localPosition = new Vector3(120f, spFruit[0].cachedTransform.localPosition.y, spFruit[0].cachedTransform.localPosition.z);
                spFruit[1].transform.localPosition = new Vector3(0f, spFruit[1].cachedTransform.localPosition.y, spFruit[1].cachedTransform.localPosition.z);
                spFruit[2].transform.localPosition = new Vector3(-120f, spFruit[2].cachedTransform.localPosition.y, spFruit[2].cachedTransform.localPosition.z);
                break;
            case 4:
                spFruit[0].transform.localPosition = new Vector3(-180f, spFruit[0].cachedTransform.localPosition.y, spFruit[0].cachedTransform.localPosition.z);
                spFruit[1].transform.localPosition = new Vector3(-60f, spFruit[1].cachedTransform.localPosition.y, spFruit[1].cachedTransform.localPosition.z);
                spFruit[2].transform.localPosition = new Vector3(60f, spFruit[2].cachedTransform.localPosition.y, spFruit[2].cachedTransform.localPosition.z);
                spFruit[3].transform.localPosition = new Vector3(180f, spFruit[3].cachedTransform.localPosition.y, spFruit[3].cachedTransform.localPosition.z);
                break;
            case 5:
                spFruit[0].transform.localPosition = new Vector3(-240f, spFruit[0].cachedTransform.localPosition.y, spFruit[0].cachedTransform.localPosition.z);
                spFruit[1].transform.localPosition = new Vector3(-120f, spFruit[1].cachedTransform.localPosition.y, spFruit[1].cachedTransform.localPosition.z);
                spFruit[2].transform.localPosition = new Vector3(0f, spFruit[2].cachedTransform.localPosition.y, spFruit[2].cachedTransform.localPosition.z);
                spFruit[3].transform.localPosition = new Vector3(120f, spFruit[3].cachedTransform.localPosition.y, spFruit[3].cachedTransform.localPosition.z);
                spFruit[4].transform.localPosition = new Vector3(240f, spFruit[4].cachedTransform.localPosition.y, spFruit[4].cachedTransform.localPosition.z);
                break;
        }
    }
    public void SetTimelabel()
    {
        // Any state other than inProgress shows the complete object.
        if (GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.inProgress)
        {
            goTime.SetActive(true);
            goComplete.SetActive(false);
        }
        else
        {
            goTime.SetActive(false);
            goComplete.SetActive(true);
        }
    }
}
