/*
 * Shows the rival at listRank[nRivalRank - 1], the one-based rank turned into a list index, with
 * its floor count. An entry with no url gets a friends-table icon; otherwise its picture is
 * fetched from the url. goWin is cleared on each Show and set later by LJUIIngameRank.
 */
using UnityEngine;
public class LJUIIngameRival : GUIBase
{	
	public UISprite 	uiSpriteRival;
	public UITexture 	uiTextureRival;
	public UILabel		labelNickName;
	public UILabel		labelFloor;
	public GameObject	goWin;
	GFaceBookManager.User m_sUserData;

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			goWin.SetActive(false);
			m_sUserData = GSingletonMono<LJUserManager>.Inst.rank.listRank[GSingletonMono<LJUserManager>.Inst.rank.nRivalRank - 1];
			labelFloor.text = string.Format("{0}{1}", m_sUserData.score.ToString("N0"), Localization.Get("floor"));
			if(string.IsNullOrEmpty(m_sUserData.url))
			{
				uiSpriteRival.gameObject.SetActive(true);
				uiTextureRival.gameObject.SetActive(false);
				uiSpriteRival.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUserData.id)).strIcon;
			}
			else
			{
				uiSpriteRival.gameObject.SetActive(false);
				uiTextureRival.gameObject.SetActive(true);			
				GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUserData.url, OnGetPicture); 
			}
		}
	}

	void OnGetPicture(Texture2D texture)
	{
		uiTextureRival.mainTexture   = texture;
	}
}
