/*
 * Tracks, during a run, the next ranked player whose floor the run should pass, along with the
 * user's own rank. Show starts from the last listRank entry that has a positive score. Update
 * moves the target up as LJMap.floorNow passes it, and on a new best floor that beats
 * rank.sUserTarget it raises the user one place and turns on LJUIIngameRival's win marker.
 */
using UnityEngine;
public class LJUIIngameRank : GUIBase
{	
	public GameObject goRank;
	public UITexture uiTextureRank;
	public UISprite uiSspriteRank;
	public UILabel uiLabelRankFloor;

	int			m_nRank;
	int			m_nBestfloor;
	int			m_nRankIndex;
	GFaceBookManager.User m_sInGameTarget;

	public GFaceBookManager.User sNextTarget
	{
		get { return m_sInGameTarget; }
		set
		{
			m_sInGameTarget = value;
			// A target scoring zero or less leaves the previous icon and label in place.
			if(0 >= m_sInGameTarget.score)
				return;

			if(!string.IsNullOrEmpty(m_sInGameTarget.url))
				GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sInGameTarget.url, OnGetPicture); 
			else
			{
				uiSspriteRank.gameObject.SetActive(true);
				uiTextureRank.gameObject.SetActive(false);
			}
			// Id "0" gets the default self icon; any other id is parsed to an int and looked up in
			// the friends table.
			if("0" == m_sInGameTarget.id)
				uiSspriteRank.spriteName = "ic_me_deafult";
			else
				uiSspriteRank.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sInGameTarget.id)).strIcon;
			uiLabelRankFloor.text = m_sInGameTarget.score.ToString("N0") + Localization.Get("floor");
		}
	}

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			uiSspriteRank.gameObject.SetActive(false);
			uiTextureRank.gameObject.SetActive(false);
			m_nBestfloor = GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(GSingletonMono<LJStageManager>.Inst.mode);
			GSingletonMono<LJUserManager>.Inst.rank.isChange = false;
			m_nRank = GSingletonMono<LJUserManager>.Inst.rank.nRank;
			m_nRankIndex = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count - 1;
			// sUserTarget is the entry just above the user: for rank 5 it is listRank[3], the
			// rank-4 player. Ranks 1 and 2 leave it unchanged.
			if(2 < m_nRank)
				GSingletonMono<LJUserManager>.Inst.rank.sUserTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[m_nRank - 2];
			// Walks back past trailing entries with no score, so the first target is the
			// lowest-ranked player who has one.
			while(0 >= GSingletonMono<LJUserManager>.Inst.rank.listRank[m_nRankIndex].score)
				--m_nRankIndex;
			sNextTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[m_nRankIndex];
		}
	}

	void Update()
	{
		if(m_sInGameTarget.score < GSingletonMono<LJMap>.Inst.floorNow)
		{
			if(0 < m_nRankIndex)
			{
				--m_nRankIndex;
				sNextTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[m_nRankIndex];
			}

			// Once the top entry's score is passed there is no one left to chase, so the panel
			// hides.
			if(0 == m_nRankIndex && m_sInGameTarget.score < GSingletonMono<LJMap>.Inst.floorNow)
				Show(false);
		}
		if(GSingletonMono<LJMap>.Inst.floorNow > m_nBestfloor)
		{
			m_nBestfloor = GSingletonMono<LJMap>.Inst.floorNow;

			// Ranks 1 and 2 have no higher sUserTarget to overtake, so the rank stops dropping at
			// 2.
			if(m_nBestfloor > GSingletonMono<LJUserManager>.Inst.rank.sUserTarget.score && 2 < m_nRank)
			{
				--m_nRank;
				GSingletonMono<LJUserManager>.Inst.rank.isChange = true;
				GSingletonMono<LJUserManager>.Inst.rank.sUserTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[m_nRank - 2];

				GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRival>().goWin.SetActive(true);
			}
		}
	}

	void OnGetPicture(Texture2D texture)
	{
		uiTextureRank.mainTexture   = texture;
		uiTextureRank.gameObject.SetActive(true);
		uiSspriteRank.gameObject.SetActive(false);
	}
}
