/*
 * Displays one ranked user. Assigning sUserData fills the name, floor and picture at once, and
 * UpdateInfo draws the rank from m_nRank, so callers set both and then call UpdateInfo.
 */
using UnityEngine;

public class LJUIRivalItem : MonoBehaviour
{
	public UISprite         spriteRank;
	public UILabel          labelRank;
	public UILabel          labelNickName;
	public UILabel          labelFloor;
	public UISprite         spriteBG;
	public UISprite         spriteDummy;
	public UITexture		uiTexture;
	public GameObject       goSpritePicture;
	public GameObject       goTexturePicture;

	public int              m_nRank;

	GFaceBookManager.User   m_sUserData;
	public GFaceBookManager.User sUserData
	{
		get { return m_sUserData; }
		set 
		{
			m_sUserData           = value;
			labelNickName.text    = Localization.Get(m_sUserData.name);
			labelFloor.text       = m_sUserData.score.ToString("N0"); 

			// Without a URL the parsed id picks an icon from the friends table; with one, the
			// picture arrives later through OnGetPicture.
			if ( string.IsNullOrEmpty(m_sUserData.url) )
			{
				goSpritePicture.SetActive( true );
				goTexturePicture.SetActive( false );

				spriteDummy.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUserData.id)).strIcon;
			}
			else
			{
				goSpritePicture.SetActive( false );
				goTexturePicture.SetActive( true );

				GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUserData.url, OnGetPicture);
			}

			// Id "0" marks the player's own entry, whose name comes from the connected profile;
			// with no connection or an empty name it falls back to "Me" and the default icon.
			if (m_sUserData.id == "0")
			{
				if (GSingletonMono<GFaceBookManager>.Inst.connected)
				{
					if (!string.IsNullOrEmpty(GSingletonMono<GFaceBookManager>.Inst.myInfo.name))
					{
						labelNickName.text = GSingletonMono<GFaceBookManager>.Inst.myInfo.name;
					}
					else
					{
						labelNickName.text = "Me";
						spriteDummy.spriteName = "ic_me_deafult";
					}
				}
				else
				{
					labelNickName.text = "Me";
					spriteDummy.spriteName = "ic_me_deafult";
				}
			}
		}
	}

	public void UpdateInfo()
	{
		// Ranks up to 3 use sprites named no1 to no3, and higher ranks show the number as text.
		if (m_nRank <= 3)
		{
			spriteRank.enabled = true;
			labelRank.enabled = false;
			spriteRank.spriteName = "no"+ m_nRank.ToString();
		}
		else
		{
			spriteRank.enabled = false;
			labelRank.enabled = true;
			labelRank.text = m_nRank.ToString();
		}
	}

	void OnGetPicture(Texture2D texture)
	{
		uiTexture.mainTexture = texture;
	}
}
