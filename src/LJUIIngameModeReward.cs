using UnityEngine;

/// <summary>
/// Reward panel of the floor-reward modes: shows the next reward row of the mode (floor to reach,
/// icon, amount). Each row reached during the run is paid: donuts and gold into the stage bonus
/// the result screen hands out, items straight into the inventory.
/// </summary>
public class LJUIIngameModeReward : GUIBase
{
    public UILabel labelFloor;
    public UILabel labelAmount;
    public UISprite spriteIcon;

    // Reward row ids of a mode start at 1.
    private int m_nRewardID = 1;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            // A shown panel is a new run.
            m_nRewardID = 1;
            ChangeReward();
        }
    }

    public void ChangeReward()
    {
        int nMode = GSingletonMono<LJStageManager>.Inst.mode;
        LJCSVModeReward.S_Data stData = GSingleton<LJCSVManager>.Inst.modeReward.GetData(nMode, m_nRewardID);

        while (0 != stData.nID && GSingletonMono<LJMap>.Inst.floorNow >= stData.nScore)
        {
            switch (stData.eRewardtype)
            {
            case LJCSVModeReward.E_REWARDTYPE.Donut: GSingletonMono<LJStageManager>.Inst.bonusDonut += stData.nAmount; break;
            case LJCSVModeReward.E_REWARDTYPE.Gold: GSingletonMono<LJStageManager>.Inst.bonusGold += stData.nAmount; break;
            case LJCSVModeReward.E_REWARDTYPE.Item: GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(stData.nRewardID, stData.nAmount); break;
            }

            stData = GSingleton<LJCSVManager>.Inst.modeReward.GetData(nMode, ++m_nRewardID);
        }

        // With every reward taken the panel shows none.
        labelFloor.text = (0 != stData.nID) ? stData.nScore.ToString("N0") : string.Empty;
        labelAmount.text = (0 != stData.nID) ? stData.nAmount.ToString("N0") : string.Empty;
        spriteIcon.spriteName = (0 != stData.nID) ? stData.strIcon : string.Empty;
    }
}
