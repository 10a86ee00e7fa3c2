/*
 * Shows the new-record page: Show replays the tweens found under this object in Awake and displays
 * the current floor. OnClickTab moves LJUIResult on to the next page, preferring a completed
 * challenge, then a random box, then a rank change, and otherwise the plain result.
 */
using UnityEngine;
public class LJUIResultNewRecord : GUIBase
{
    public Transform tmLarva;
    public GameObject goLarva;

    public UILabel uiLabelFloor;

    public UITweener[] arrTween;

	public override void Awake()
	{
		base.Awake();
		// Collected once, so tweens added under this object later are not replayed.
		arrTween = gameObject.GetComponentsInChildren<UITweener>();
	}
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
	        // Resetting before playing makes each opening replay from the start.
	        for (int i = 0;i < arrTween.Length; i++)
			{
            	arrTween[i].ResetToBeginning();
				arrTween[i].PlayForward();
			}
            uiLabelFloor.text = GSingletonMono<LJMap>.Inst.floorNow.ToString("N0");
        }
    }

    public void OnClickTab()
    {
        if (GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.ChallengeComplete;
        }
        else
        {
            if (GSingletonMono<LJStageManager>.Inst.isGetRandomBox == true)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.OpenRandomBox;
            }
            else
                if (GSingletonMono<LJUserManager>.Inst.rank.isChange == true)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.RankChange;
            }
            else
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
            }
        }
    }
}
