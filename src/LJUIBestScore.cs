/*
 * Fills the score labels each time the panel is shown, with the best floor for the current mode
 * and the total floor, both shown with digit grouping.
 */
using UnityEngine;

public class LJUIBestScore : GUIBase
{
	public UILabel uiLabelScore;
	public UILabel uiLabelTotalScore;
	
	public override void Show(bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide)
	{
		base.Show (IsShow, eType);
		
		if( IsShow == true ) {
			UpdateScore();
		}
	}
	
	public void UpdateScore()
	{
		uiLabelScore.text = GSingletonMono<LJUserManager>.Inst.highScore.GetFloor( GSingletonMono<LJStageManager>.Inst.mode ).ToString("N0");
		uiLabelTotalScore.text = GSingletonMono<LJUserManager>.Inst.totalScore.nFloor.ToString("N0");
	}
}
