/*
 * Runs the options panel: music, effect and Facebook rows, a language picker, legal links and
 * account reset. Setting the isMusic, isEffect, isFaceBook and language properties stores the
 * value and redraws its label or toggles. Show pulls the current Facebook, sound and language
 * state into those properties. Clicks change the state and push it back out to the sound volume,
 * the localization language or the Facebook manager. Facebook login and logout finish in callbacks
 * or a polling coroutine that redraw the Facebook row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LJUIOption : GUIBase 
{
    /// <summary>
    /// Each value's number is its index in listLabel, so listLabel needs at least three entries in
    /// this order.
    /// </summary>
    public enum E_Option 
    {
        Music,
        Effect,
        FaceBook

    }
	
	/// <summary>
	/// The enum names must match the strings in m_listLanguage, because Show parses
	/// Localization.language back into this enum. The order must also match m_listLocalLanguage and
	/// listToggleLanguage, which are indexed by the enum's integer value.
	/// </summary>
	public enum E_Language
	{	// 2017.01.01 1.1.3
		Korean,         //한국어
		English,        //영어
		Japanese,       //일본어
		Chinese1,       //간체중국어
		Chinese2,       //번체중국어
        German,         //독일어
        French,         //프랑스어
        Spanish,        //스페인어
        Indonesia,      //인도네시아
        Thai,           //타이어

        Total
	}

    public List<UILabel> listLabel;
    public List<UIToggle> listToggle;
    public List<UIToggle> listToggleLanguage;
    public UILabel labelLanguage;

    public UILabel labelVersion;             //버전    

    public GameObject goLanguage;
    public GameObject[] buttonFaceBook;      //0: 로그인을 원하시면 누르세요 1:로그아웃
    
    private E_Language m_eLangauge;
    private bool m_isFaceBook;
    public UIFont m_font;

    private bool m_isMusic = true;
    private bool m_isEffect = true;

    /// <summary>
    /// Both lists are filled in Awake in E_Language order. m_listLanguage holds the names sent to
    /// Localization.language, and m_listLocalLanguage holds each language's own name for the
    /// language label.
    /// </summary>
    private List<string> m_listLanguage = new List<string>();
    private List<string> m_listLocalLanguage = new List<string>();

    /// <summary>
    /// Write-only; it stores the flag and relabels the music row with the localized "on" or "off".
    /// OnLocalize writes the flag back in so the label follows a language change.
    /// </summary>
    public bool isMusic 
    {
        set 
        {
            m_isMusic = value;
            if (!m_isMusic)
            {
                listLabel[(int)E_Option.Music].text = Localization.Get("off");
            }
            else 
            {
                listLabel[(int)E_Option.Music].text = Localization.Get("on");            
            }
        
        }
    }

    public bool isEffect
    {
        set 
        {
            m_isEffect = value;

            if (!m_isEffect)
            {
                listLabel[(int)E_Option.Effect].text = Localization.Get("off");    
            }
            else
            {
                listLabel[(int)E_Option.Effect].text = Localization.Get("on");            
            }
        }
    }

    /// <summary>
    /// Logged out shows the login label and button 0; logged in shows the logout label and button
    /// 1. buttonFaceBook needs at least two entries.
    /// </summary>
    public bool isFaceBook 
    {
        set 
        {
            m_isFaceBook = value;
            if (!m_isFaceBook)
            {
                listLabel[(int)E_Option.FaceBook].text = Localization.Get("로그인");
                buttonFaceBook[0].SetActive(true);
                buttonFaceBook[1].SetActive(false);
            }
            else
            {
                listLabel[(int)E_Option.FaceBook].text = Localization.Get("로그아웃");
                buttonFaceBook[0].SetActive(false);
                buttonFaceBook[1].SetActive(true);
                               
            }
        }
    }

    /// <summary>
    /// Only the toggle whose index equals the enum value is switched on, and the rest are switched
    /// off. For example, English (1) turns on toggle 1 only.
    /// </summary>
    public E_Language language
    {
        get
        {
            return m_eLangauge;
        }
        set 
        {
            m_eLangauge = value;

            for (int i = 0; i < listToggleLanguage.Count; ++i)
            {
                if ((int)m_eLangauge == i)
                {
                    listToggleLanguage[i].value = true;                                        
                }
                else
                {
                    listToggleLanguage[i].value = false;
                }
            }

			// The label shows the language in its own script, looked up by the same index.
			labelLanguage.text = m_listLocalLanguage[(int)m_eLangauge];
        }
    }

    //-------------------------------------------------------------------------------
    // GUIBase
    //-------------------------------------------------------------------------------
    public override void Awake() 
    {
        base.Awake();

        m_listLanguage.Add("Korean");
        m_listLanguage.Add("English");
        m_listLanguage.Add("Japanese");
        m_listLanguage.Add("Chinese1");
        m_listLanguage.Add("Chinese2");
        m_listLanguage.Add("German");
        m_listLanguage.Add("French");
        m_listLanguage.Add("Spanish");
        m_listLanguage.Add("Indonesia");
        m_listLanguage.Add("Thai");

		m_listLocalLanguage.Add("한국어");
		m_listLocalLanguage.Add("English");
		m_listLocalLanguage.Add("日本語");
        m_listLocalLanguage.Add("简体中文");
        m_listLocalLanguage.Add("繁體中文");
        m_listLocalLanguage.Add("Deutsch");
        m_listLocalLanguage.Add("Français");
        m_listLocalLanguage.Add("Español");
        m_listLocalLanguage.Add("Indonesia");
        m_listLocalLanguage.Add("ภาษาไทย");
    }
    
    /// <summary>
    /// Showing refreshes every row from live state before the user sees it.
    /// </summary>
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            isFaceBook = GSingletonMono<GFaceBookManager>.Inst.connected;  //페이스북을 이용하여 로그인 했으면 true

            float fSound = GSingletonMono<LJUserManager>.Inst.soundVolume;
            // Music counts as on only when the stored volume is approximately 1. OnClickMusic only
            // ever writes 1 or 0.
            bool isMusic = Mathf.Approximately(fSound, 1);

            listToggle[0].value = isMusic;
            
            this.isMusic = isMusic;
					
			// Enum.Parse throws if Localization.language is not one of the E_Language names.
			language = (E_Language)System.Enum.Parse(typeof(E_Language), Localization.language);
        }
        else 
        {
            // On hide, the menu's character is redrawn from nSelCharID, which a successful
            // Facebook login sets.
            GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().SetCharacter(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID);
        }

    }
    //-------------------------------------------------------------------------------
    // OnClick
    //-------------------------------------------------------------------------------
    public void OnClickClose()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
    }

    public void OnClickMusic()
    {
        // Toggles the flag through the property so the label updates, then sets the volume to
        // match: 1 when on, 0 when off.
        this.isMusic = !this.m_isMusic;

        if (this.m_isMusic)
        {
            GSingletonMono<LJUserManager>.Inst.soundVolume = 1.0f;

        }
        else
        {
            GSingletonMono<LJUserManager>.Inst.soundVolume = 0.0f;
        }
    }

    public void OnClickEffect()
    {
        this.isEffect = !this.m_isEffect;
    }

    /// <summary>
    /// Opens the picker. Reassigning the current language re-syncs its toggles, and writing
    /// Localization.language reapplies the current language.
    /// </summary>
    public void OnClickLanguage()
    {
        goLanguage.SetActive(true);
        language = m_eLangauge;
        Localization.language = m_eLangauge.ToString();
    }

    public void OnClickFaceBook() 
    {
        if (GSingletonMono<GFaceBookManager>.Inst.connected)
        {
            GSingletonMono<GFaceBookManager>.Inst.Logout();

            StartCoroutine(OnFacebookLogoutCheck());
        }
        else
        {
            // When there is no network, an OK message box reports it instead of starting a login.
            if (GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
            }
            else
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIFacebookAlarm>().Show(OnFacebookLoginCB);
            }            
        }
    }

    public void OnClickAgrement() 
    {
        Application.OpenURL("http://forum.example/legal_policy.html");        //1.1.3
    }

    public void OnClickPolicy()
    { 
        Application.OpenURL("http://forum.example/legal_policy.html");
    }

    //-------------------------------------------------------------------------------
    // 언어 선택
    //-------------------------------------------------------------------------------
    public void OnClickCloseLanguage()
    {
        goLanguage.SetActive(false);
    }

    /// <summary>
    /// strIndex is the picker button's index, such as "2" for Japanese.
    /// </summary>
    public void OnClickLanguageSelect(string strIndex)
    {
        int nIndex = GValueParse.IntParse(strIndex);
		language = (E_Language)nIndex;

        // The localization language changes only for an index inside the name list.
        if (nIndex < m_listLanguage.Count)
		{
            Localization.language = m_listLanguage[nIndex];
		}

        goLanguage.SetActive(false);
    }

    /// <summary>
    /// The reset runs through storage, and OnCloudServiceResetCB finishes the sign-out.
    /// </summary>
    public void OnClickResetAccount()
    {
        GSingletonMono<LJStorage>.Inst.Reset(OnCloudServiceResetCB);
    }

    //-------------------------------------------------------------------------------
    // Callback 
    //-------------------------------------------------------------------------------
    void OnFacebookLoginCB(string error, bool IsCancelled)
    {
        // The wait panel is hidden on every outcome. Only the error branch also hides the loading
        // circle and shows the error text formatted into the FacebookError string.
        GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(false, GUIBase.E_SHOW_TYPE.Hide);

        if (!string.IsNullOrEmpty(error) == true)
        {
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }
        else if (IsCancelled == true)
        {
            // A cancelled login is followed by a logout.
            GSingletonMono<GFaceBookManager>.Inst.Logout();
        }
        else
        {           
            // Profile and friends are requested without callbacks. This panel does not wait for
            // them; the rank panel refetches them when it opens.
            GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(null);
            GSingletonMono<GFaceBookManager>.Inst.LoadFriend(null);

            GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, GUIBase.E_SHOW_TYPE.Hide);

            // Reads the connection state back from the manager rather than assuming success.
            isFaceBook = GSingletonMono<GFaceBookManager>.Inst.connected;

            GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = 3;        // 3번 고양이 4번 강아지

            GSingletonMono<GIgawManager>.Inst.retention("fb_connect");          //igaw
        }
    }
    /// <summary>
    /// Logout is not treated as finished at once. The coroutine polls every 0.1 seconds of game
    /// time until the manager reports disconnected, and only then redraws the Facebook row.
    /// </summary>
    IEnumerator OnFacebookLogoutCheck()
    {
        while (GSingletonMono<GFaceBookManager>.Inst.connected == true)
        {
            yield return new WaitForSeconds(0.1f);
        }

        isFaceBook = GSingletonMono<GFaceBookManager>.Inst.connected;
        GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
    }
    
    /// <summary>
    /// After storage is reset, the user is signed out of game services and Facebook if signed in,
    /// then the login scene is loaded.
    /// </summary>
    private void OnCloudServiceResetCB()
    {
        if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated) //게임서비스를 이용했으면
        {
            GSingletonMono<GVBGameServicesManager>.Inst.Logout(null);
        }

        if (GSingletonMono<GFaceBookManager>.Inst.connected)
        {
            GSingletonMono<GFaceBookManager>.Inst.Logout();

            GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }


        GChangeScene.Run("SceneLogin", true);
    }

    /// <summary>
    /// Re-runs the music and Facebook setters so their labels use the new language. The effect
    /// label is not refreshed here.
    /// </summary>
    public override void OnLocalize()
    {
        base.OnLocalize();
        isMusic = m_isMusic;
        isFaceBook = m_isFaceBook;
    }
}
