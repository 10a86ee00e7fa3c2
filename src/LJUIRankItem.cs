/*
 * One row of the rank list. Assigning sUserData fills in the name and score and loads either a
 * default icon or a Facebook picture, and marks the local player's row. Show sets the rank badge
 * from m_nRank, so the data and rank must be set before it.
 */
using UnityEngine;

public class LJUIRankItem : GUIBase
{
    public UISprite spriteRank;
    public UILabel labelRank;          //3, 4 5등
    public UILabel labelNickName;
    public UILabel labelFloor;
    public UISprite spriteBG;
    public UISprite spriteDummy;
    public UITexture uiTexture;

    public Color[] colorBG;

    public GameObject goSpritePicture;
    public GameObject goTexturePicture;

    public UICenterOnClick uiCencterOnClick;

    private GFaceBookManager.User m_sUserData;

    public int m_nRank;

    /// <summary>
    /// Switches between the sprite picture and the downloaded texture picture, with exactly one of
    /// them visible.
    /// </summary>
    public bool isURL 
    {
        set 
        {
            if (value)
            {
                goSpritePicture.SetActive(false);
                goTexturePicture.SetActive(true);
            }
            else
            {
                goSpritePicture.SetActive(true);
                goTexturePicture.SetActive(false);
            }
        }
    }

    public GFaceBookManager.User sUserData 
    {
        get 
        {
            return m_sUserData;
        }
        set 
        {            
            m_sUserData = value;
            labelNickName.text = Localization.Get(m_sUserData.name);
            // N0 adds group separators without decimals, such as 12345 shown as 12,345 in an
            // English culture.
            labelFloor.text = m_sUserData.score.ToString("N0");

            spriteBG.color = colorBG[0];

            // Without a picture URL, the icon comes from the friends CSV row at the numeric id.
            // With one, the texture object is shown and filled when GetPicture calls back.
            if (string.IsNullOrEmpty(m_sUserData.url))
            {
                isURL = false;
                spriteDummy.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUserData.id)).strIcon;
            }
            else
            {
                isURL = true;
                GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUserData.url, OnGetPicture);
            }

            // Id "0" is the local player's row: it takes the Facebook name when connected and
            // known, otherwise the localized "me" label and default icon, plus the second
            // background color. colorBG needs at least two entries.
            if (m_sUserData.id == "0")
            {
                if (GSingletonMono<GFaceBookManager>.Inst.connected == true && 
                    !string.IsNullOrEmpty(GSingletonMono<GFaceBookManager>.Inst.myInfo.name))
                {
                    labelNickName.text = GSingletonMono<GFaceBookManager>.Inst.myInfo.name;
                }
                else
                {
                    labelNickName.text = Localization.Get("me");
                    spriteDummy.spriteName = "ic_me_deafult";
                }

                spriteBG.color = colorBG[1];
            }
        }
    }

    //-------------------------------------------------------------------------------
    // GUIBase
    //-------------------------------------------------------------------------------
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            isUsed = true;
            UpdateInfo();
        }
    }

    public void UpdateInfo()
    {
        // Ranks 1 to 3 use a badge sprite named "no" plus the rank, such as "no2". Higher ranks
        // show the number as text.
        if (m_nRank <= 3)  //3위까지만
        {
            spriteRank.enabled = true;
            labelRank.enabled = false;
            spriteRank.spriteName = "no" + m_nRank.ToString();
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
