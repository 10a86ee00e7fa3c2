/*
 * Fills the rank change panel after a run by comparing floorNow with each friend's score in the
 * rank list. It shows the friend just passed and, when someone is still ahead, the next target.
 * Each entry shows either a downloaded picture, filled in later by a callback, or an icon and name
 * from the friends table looked up by the parsed user id. OnClickOk returns the result screen to
 * its plain result state.
 */
using UnityEngine;

public class LJUIResultRankChange : GUIBase 
{
	public UISprite         uiSpriteTarget;
	public UITexture        uiTextureTarget;
	public UILabel          uiLabelTargetFloor;
	public UILabel          uiLabelTargetName;

	public GameObject       goNextTarget;
	public UISprite         uiSpriteNextTarget;
	public UITexture        uiTextureNextTarget;
	public UILabel          uiLabelNextTargetName;
	public UILabel          uiLabelNextTargetFloor;

	public UILabel          uiLabelCount;

	/// <summary>
	/// Holds the passed friend first, then is overwritten with the next target when one exists.
	/// </summary>
	GFaceBookManager.User   m_sUser;
	/// <summary>
	/// Number of rank list entries whose score is below floorNow.
	/// </summary>
	int                     m_nCount;

	#region GUIBase override
	public override void Show( bool IsShow , GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow , eType );

		if ( IsShow )
		{
			UpdateInfo();
		}
	}

	public override void Awake()
	{
		base.Awake();
	}
	#endregion 

	public void UpdateInfo()
	{
		m_nCount = 0;
		// Walks from the end to the start, so the entry kept is the lowest-index one scoring below
		// floorNow.
		for (int nIndex = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count -1; nIndex >= 0; nIndex--)
		{
			if (GSingletonMono<LJMap>.Inst.floorNow > GSingletonMono<LJUserManager>.Inst.rank.listRank[nIndex].score)
			{
				m_sUser = GSingletonMono<LJUserManager>.Inst.rank.listRank[nIndex];
				m_nCount ++;
			}          
		}

		// Shows m_nCount minus one minus (list size minus nRank). Example: 10 entries, nRank 8 and
		// 5 entries below floorNow give 4 - 2 = 2.
		uiLabelCount.text = ((m_nCount-1) - (GSingletonMono<LJUserManager>.Inst.rank.listRank.Count - GSingletonMono<LJUserManager>.Inst.rank.nRank)).ToString("N0");

		// A non-empty URL selects the texture, filled by _OnSetTarget when GetPicture returns;
		// otherwise the id is parsed and used to look up the icon and name in the friends table.
		if (!string.IsNullOrEmpty(m_sUser.url))
		{
			uiSpriteTarget.gameObject.SetActive(false);
			uiTextureTarget.gameObject.SetActive(true);
			GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUser.url, _OnSetTarget);
			uiLabelTargetName.text = Localization.Get(m_sUser.name);
			uiLabelTargetFloor.text = m_sUser.score.ToString("N0") +" "+ Localization.Get("floor");
		}
		else
		{
			uiSpriteTarget.gameObject.SetActive(true);
			uiTextureTarget.gameObject.SetActive(false);

			uiSpriteTarget.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strIcon;
			uiLabelTargetName.text = Localization.Get(GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strName);
			uiLabelTargetFloor.text = m_sUser.score.ToString("N0") +" "+ Localization.Get("floor");
		}

		// When every entry is below floorNow nobody is ahead, so the next-target block is hidden.
		if (m_nCount == GSingletonMono<LJUserManager>.Inst.rank.listRank.Count)
		{
			goNextTarget.SetActive(false);
		}
		else
		{
			goNextTarget.SetActive(true);
			// Walks forward, so the entry kept is the highest-index one scoring above floorNow; an
			// entry equal to floorNow is picked by neither loop.
			for (int nIndex = 0; nIndex < GSingletonMono<LJUserManager>.Inst.rank.listRank.Count; nIndex++)
			{
				if (GSingletonMono<LJMap>.Inst.floorNow < GSingletonMono<LJUserManager>.Inst.rank.listRank[nIndex].score)
				{
					m_sUser = GSingletonMono<LJUserManager>.Inst.rank.listRank[nIndex];
				}          
			}

			if (!string.IsNullOrEmpty(m_sUser.url))
			{
				uiSpriteNextTarget.gameObject.SetActive(false);
				uiTextureNextTarget.gameObject.SetActive(true);
				GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUser.url, _OnSetNextTarget);
				uiLabelNextTargetName.text = Localization.Get(m_sUser.name);
				uiLabelNextTargetFloor.text = m_sUser.score.ToString("N0") +" "+ Localization.Get("floor");
			}
			else
			{
				uiSpriteNextTarget.gameObject.SetActive(true);
				uiTextureNextTarget.gameObject.SetActive(false);

				uiSpriteNextTarget.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strIcon;
				uiLabelNextTargetName.text = Localization.Get(GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strName);
				uiLabelNextTargetFloor.text = m_sUser.score.ToString("N0") +" "+ Localization.Get("floor");
			}
		}
	}

	/// <summary>
	/// Callback from GetPicture that sets the passed friend's texture.
	/// </summary>
	void _OnSetTarget(Texture2D texture)
	{
		uiTextureTarget.mainTexture = texture;
	}

	void _OnSetNextTarget(Texture2D texture)
	{
		uiTextureNextTarget.mainTexture = texture;
	}

	public void OnClickOk()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
	}
}
