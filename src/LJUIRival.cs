/*
 * Shows a short rival comparison of the rival's entry and the player's own entry from the rank
 * list. Its tweens replay from the start, and the panel hides itself 2.8 seconds later.
 */
using UnityEngine;

public class LJUIRival : GUIBase
{
	public Transform        tmTop;
	public Transform        tmBottom;

	public LJUIRivalItem[]  rivalItem;

	public UITweener[]      uiTweener;

	public UILabel          rewardDonut;

	#region GUIBase override
	public override void Show( bool IsShow , GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow , eType );

		if ( IsShow )
		{
			// nRank and nRivalRank are 1-based ranks, and subtracting one gives the list index;
			// e.g. rank 4 reads listRank[3].
			int nRank = GSingletonMono<LJUserManager>.Inst.rank.nRank -1;
			int nRivalRank = GSingletonMono<LJUserManager>.Inst.rank.nRivalRank -1;

			rewardDonut.text = 3.ToString();

			rivalItem[0].sUserData = GSingletonMono<LJUserManager>.Inst.rank.listRank[nRivalRank];
			rivalItem[0].m_nRank   = GSingletonMono<LJUserManager>.Inst.rank.nRivalRank;
			rivalItem[0].UpdateInfo();
			
			rivalItem[1].sUserData = GSingletonMono<LJUserManager>.Inst.rank.listRank[nRank];
			rivalItem[1].m_nRank   = GSingletonMono<LJUserManager>.Inst.rank.nRank;
			rivalItem[1].UpdateInfo();

			for( int i = 0, max = uiTweener.Length ; i < max; ++i )
			{
				uiTweener[i].ResetToBeginning();
				uiTweener[i].PlayForward();
			}

			// OnClose is called by name, so renaming it breaks the timed close.
			Invoke("OnClose",2.8f);
		}
		else
		{
			for( int i = 0, max = uiTweener.Length ; i < max; ++i )
			{
				uiTweener[i].ResetToBeginning();
			}
		}
	}
	#endregion 

	public void OnClose()
	{
		Show ( false );
	}
}
