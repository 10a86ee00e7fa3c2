/*
 * Shows the end-of-challenge fruit slots. Showing it marks the shared challenge state complete and
 * tints each mission slot: full color when collected, 0.55 on every channel when not. SetFruit,
 * GetSpriteName and RepositionSlot work like those in LJUIChallenge: slot -1 hides, ids 14–19 map
 * to sprites, and 3, 4 or 5 slots are spaced 120 units apart. OnCLickTab then sets LJUIResult's
 * next state by priority: random box first, then rank change, else the plain result.
 */
using UnityEngine;

public class LJUIChallengeComplete : GUIBase {

    public GameObject fruitParent;
    public UISprite[] spFruit;
    public GameObject goComplete;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if (IsShow)
        {           
            this.UpdateInfo();          
        }
    }
    public void UpdateInfo()
    {
        // The state is written before the tinting, so after this panel is shown OnCLickTab's check
        // passes and LJUIChallenge.SetTimelabel shows its complete object.
        GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.complete;
        int count = GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount;
        // The loop bound comes from nMissionitemCount; spFruit and listItem each need at least
        // that many entries.
        for (int i = 0; i < count; i++)
        {
            if (GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].isGetItem)
            {
                spFruit[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else if (!GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].isGetItem)
            {
                spFruit[i].color = new Color(0.55f, 0.55f, 0.55f, 0.55f);

            }
        }
    }

    public void SetFruit(int nSlotIndex, int id)
    {

        // An id of -1 hides the slot. Any other id shows it, with an empty sprite name for ids
        // outside 14–19.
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
    
    public string GetSpriteName(int nID)
    {
        string spriteName = string.Empty;
        // Unmatched IDs fall through the switch and return the empty string.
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
        // Each case keeps y and z and sets only x. Five slots go to -240, -120, 0, 120 and 240;
        // with three, index 0 is placed at +120. Any other count leaves the slots where they are.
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
    public void OnCLickTab()
    {
        // Nothing happens unless the state is complete, which UpdateInfo sets whenever this panel
        // is shown.
        if (GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.complete)
        {
            // A pending random box takes priority over a rank change. When neither applies, the
            // result screen shows the plain result.
            if (GSingletonMono<LJStageManager>.Inst.isGetRandomBox)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.OpenRandomBox;
            }
            else if (GSingletonMono<LJUserManager>.Inst.rank.isChange)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.RankChange;
            }
            else
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
            }
            

        }
    }
    public void OnClickDouble()
    {
    }
}
