/*
 * Lobby screen that lets the player page through play modes, start a game and open sub-screens.
 * eMenu shows at most one panel from m_listMenu and hides the rest. The mode setter checks the
 * chosen mode's unlock floor, updates labels, arrows and background items, and stores the mode in
 * the stage manager. Update watches the centered scroll item and turns a swipe into a previous or
 * next mode step. The leaderboard button logs in to game services first when needed.
 */
using UnityEngine;
using System.Collections.Generic;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;

public class LJUIMenu : GUIBase
{
    /// <summary>
    /// Values 0 to 6 index m_listMenu and must match the order of its Add calls in Awake. Total
    /// matches no index, so it hides every sub-panel.
    /// </summary>
    public enum E_MENU
    {
        Rank = 0,
        Booster = 1,
        Challenge = 2,
        Character = 3,
        Option = 4,
        ChallengeReward = 5,
        TimeReward = 6,
        Total = 7,
    }

    public UIButton uiBtnStart;
    public UILabel uiLabelStart;
    public UILabel uiLabelInfo;
    public Transform tmCharacter;
    public GameObject goLimit;
    public GameObject goReward;
    public UILabel uiLabelLimit;
    public UILabel uiLabelReward;
    public GameObject goLeft;
    public GameObject goRight;

    public SpringPanel springPanel;

    public GameObject goRank;
    public GameObject goLeaderBoard;
    public UISprite ic_crown;

    private int m_nModeCount;
    private int m_nSelectCharID;
    private LJObjCharacterUI m_objCharUI;
    private LJUIBGItem[] m_arrBGItem;
    private E_MENU m_eMenu = E_MENU.Total;
    private List<GUIBase> m_listMenu = new List<GUIBase>();
    /// <summary>
    /// Starts at -1 so the first real mode assignment passes the setter's unchanged-value check.
    /// </summary>
    private int m_nMode = -1;

    /// <summary>
    /// Spring target captured at the last mode change. Update compares against it, and against
    /// strTarget, to detect a swipe.
    /// </summary>
    private Vector3 m_vecTarget = new Vector3(0.0f,0.0f,0.0f);
    public string strTarget = string.Empty;
    public UICenterOnChild centerChild;
    public UICenterOnClick centerClick;

    public E_MENU eMenu
    {
        get
        {
            return m_eMenu;
        }

        set
        {
            m_eMenu = value;
            // Returning to the lobby reloads the selected character. SetCharacter rebuilds the
            // model only when the id differs from the one already shown.
            if (m_eMenu == E_MENU.Total)
                SetCharacter(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID);
            for (int nI = 0; nI < m_listMenu.Count; nI++)
            {
                if (nI == (int)m_eMenu)
                {
                    m_listMenu[nI].Show(true, GUIBase.E_SHOW_TYPE.Hide);
                }
                else
                {
                    m_listMenu[nI].Show(false, GUIBase.E_SHOW_TYPE.Hide);
                }
            }
        }
    }

    public int mode
    {
        set
        {
            // Reassigning the current mode does nothing, so the labels, background items and swipe
            // snapshot below are not refreshed.
            if (value == m_nMode) return;
            LJCSVPlayMode.S_Data sData = GSingleton<LJCSVManager>.Inst.playMode.GetData(value);
            GSingletonMono<LJStageManager>.Inst.mode = value;
            m_nMode = value;
            uiLabelStart.text = Localization.Get(sData.strName);
            uiLabelInfo.text = Localization.Get(sData.strInfo);
            // When the cumulative floor reaches the mode's nUnlockFloor, the start button is
            // enabled and modes above 1 show a reward panel, with text set only for modes 2 and 3.
            // Otherwise the button's collider is disabled and the lock label shows the required
            // floor.
            if (GSingletonMono<LJUserManager>.Inst.totalScore.nFloor >= sData.nUnlockFloor)
            {
                goLimit.SetActive(false);
                if ( m_nMode > 1)
                {
                    goReward.SetActive(true);
                }
                else
                {
                    goReward.SetActive(false);
                }
                uiBtnStart.GetComponent<BoxCollider>().enabled = true;
                uiBtnStart.SetState(UIButtonColor.State.Normal, true);
                if (m_nMode == 2)
                {
                    uiLabelReward.text = string.Format(Localization.Get("speed_mode_reward"));
                }
                else if (m_nMode == 3)
                {
                    uiLabelReward.text = string.Format(Localization.Get("bombbug_mode_reward"));
                }
            }
            else
            {
                goLimit.SetActive(true);
                goReward.SetActive(false);
                uiBtnStart.SetState(UIButtonColor.State.Disabled, true);
                uiBtnStart.GetComponent<BoxCollider>().enabled = false;
                uiLabelLimit.text = string.Format(Localization.Get("unlock_desc"), sData.nUnlockFloor);
            }

            // Background item i is treated as mode i. The item for value is selected, and all
            // others play their reverse animation.
            for (int i = 0, max = m_arrBGItem.Length; i < max; i++)
            {
                if (i == value)
                    m_arrBGItem[i].OnClickSelect();
                else
                    m_arrBGItem[i].PlayReverse();
            }

            // Snapshot for Update. strTarget keeps its previous value if nothing is centered.
            m_vecTarget = springPanel.target;

            if (null != centerChild.centeredObject)
            {
                strTarget = centerChild.centeredObject.name;
            }

            _UpdateButton();

            GSingletonMono<GUIManager>.Inst.Get<LJUIBestScore>().UpdateScore();
        }
        get
        {
            return m_nMode;
        }
    }

    public override void Awake()
    {
        base.Awake();

        m_arrBGItem = uiGrid.GetComponentsInChildren<LJUIBGItem>();

        m_listMenu.Add(GSingletonMono< GUIManager>.Inst.Get< LJUIRank>());
        m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIBooster>());
        m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>());
        m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>());
        m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIOption>());
        m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeReward>());
        m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUITimeReward>());
        strTarget = m_arrBGItem[0].name;
        m_nModeCount = GSingleton<LJCSVManager>.Inst.playMode.hashData.Count;
        centerChild.CenterOn(m_arrBGItem[0].transform);
    }

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if( IsShow)
        {
            // Reset so that SetCharacter below rebuilds the model even when the same character was
            // shown before.
            m_nSelectCharID = 0;
            mode = GSingletonMono<LJStageManager>.Inst.mode;

            // A stored id of 0 is replaced with 2 and saved back before use.
            if( GSingletonMono< LJUserManager>.Inst.userInfo.nSelCharID == 0)
                GSingletonMono< LJUserManager>.Inst.userInfo.nSelCharID = 2;

            SetCharacter( GSingletonMono< LJUserManager>.Inst.userInfo.nSelCharID);
        }
    }


    #region Localization

    /// <summary>
    /// Retranslates the start, info and reward or lock labels for the current mode. Panel
    /// visibility stays as the mode setter left it.
    /// </summary>
    public override void OnLocalize()
    {
        base.OnLocalize();
        LJCSVPlayMode.S_Data sData = GSingleton<LJCSVManager>.Inst.playMode.GetData( mode);
        uiLabelStart.text = Localization.Get( sData.strName);
        uiLabelInfo.text = Localization.Get( sData.strInfo);


        if( GSingletonMono< LJUserManager>.Inst.totalScore.nFloor >= sData.nUnlockFloor)
        {
            if (m_nMode == 2)
            {
                uiLabelReward.text = string.Format(Localization.Get("speed_mode_reward"));
            }
            else if (m_nMode == 3)
            {
                uiLabelReward.text = string.Format(Localization.Get("bombbug_mode_reward"));
            }
        }
        else
        {
            uiLabelLimit.text = string.Format( Localization.Get( "unlock_desc"), sData.nUnlockFloor);
        }

    }

    #endregion

    #region Event

    public void OnClickStart()
    {
        LJSceneLoading.state = LJSceneLoading.E_STATE.Loading;
        LJSceneLoading.scene = "ScenePlay";
        GChangeScene.Run("SceneLoading", true);
    }

    public void OnClickRanking()
    {
        eMenu = E_MENU.Rank;        
    }

    public void OnClickCharacter()
    {
        eMenu = E_MENU.Character;
    }

    public void OnClickBooster()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIBooster>().eBoostType = LJUIBooster.E_BoosterType.Booster;
        eMenu = E_MENU.Booster;
    }

    public void OnClickClose()
    {
        eMenu = E_MENU.Total;
    }

    public void OnClikPrev()
    {
        int nMode = mode;
        if (nMode == 0) return;
        nMode -= 1;
        mode = nMode;                
    }

    /// <summary>
    /// Hides the left arrow on mode 0 and the right arrow on the last mode; with 4 modes, mode 3
    /// hides right and mode 0 hides left. With a single mode the first branch wins, hiding right
    /// but showing left. Mode 0 shows the rank widget, and every other mode shows the leaderboard
    /// widget.
    /// </summary>
    public void _UpdateButton()
    {
        if (m_nModeCount == mode + 1)
        {
            goRight.SetActive(false);
            goLeft.SetActive(true);
        }
        else if (mode == 0)
        {
            goRight.SetActive(true);
            goLeft.SetActive(false);
        }
        else
        {
            goRight.SetActive(true);
            goLeft.SetActive(true);
        }

        if (m_nMode == 0)
        {
            goRank.SetActive(true);
            goLeaderBoard.SetActive(false);
        }
        else
        {
            goRank.SetActive(false);
            goLeaderBoard.SetActive(true);
            ic_crown.spriteName = "ic_leaderboards";
        }
    }

    public void OnClikNext()
    {
        int nMode = mode;
        if (m_nModeCount == nMode + 1) return;
        nMode += 1;
        mode = nMode;        
    }

    #endregion

    /// <summary>
    /// When a different background item becomes centered, a spring target with larger x than the
    /// snapshot counts as a step to the previous mode; otherwise it is the next mode. The mode
    /// setter then records a new snapshot.
    /// </summary>
    public void Update()
    {
        if (centerChild.centeredObject.name != strTarget)
        {
            if (springPanel.target.x > m_vecTarget.x)
            {
                OnClikPrev();
            }
            else
            {
                OnClikNext();
            }
        }
    }
        
    #region Function

    /// <summary>
    /// Does nothing for the id already shown. Otherwise it destroys the current lobby model and
    /// creates one under tmCharacter, leaving m_objCharUI null if creation fails.
    /// </summary>
    public void SetCharacter(int nSelectCharID)
    {
        if(m_nSelectCharID == nSelectCharID) return;

        m_nSelectCharID = nSelectCharID;

        LJObjCharacterUI.Destroy(m_objCharUI);

        if(null == (m_objCharUI = LJObjCharacterUI.Create( m_nSelectCharID, tmCharacter, LJObjCharacterUI.E_STATE.Lobby))) return;
    }

    #endregion


    #region Leaderboard

    /// <summary>
    /// Opens the all-time leaderboard of the stage manager's current mode. Without authentication
    /// it logs in first, and OnGameServiceLoginCB opens the leaderboard on success.
    /// </summary>
    public void OnClickLeaderBoard()
    {
        if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
        {
            GSingletonMono<GVBGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID(GSingleton<LJCSVManager>.Inst.playMode.GetData((GSingletonMono<LJStageManager>.Inst.mode)).strLeaderBoardID, eLeaderboardTimeScope.ALL_TIME, new GameServiceViewClosed(this.OnLeaderboardUICB));
        }
        else
        {
            GSingletonMono<GVBGameServicesManager>.Inst.Login(new LocalUser.AuthenticationCompletion(this.OnGameServiceLoginCB), 0f);
        }
    }

    private void OnLeaderboardUICB(string _error)
    {
        if (!string.IsNullOrEmpty(_error))
        {
            return;
        }
    }

    /// <summary>
    /// A login error or failure ends silently. On success, achievements and their descriptions are
    /// loaded before the leaderboard opens.
    /// </summary>
    public void OnGameServiceLoginCB(bool success, string _error)
    {
        if (!string.IsNullOrEmpty(_error))
        {
            return;
        }

        if (success)
        {
            GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievements(null);
            GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievementDescriptions(null);
            GSingletonMono<GVBGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID(GSingleton<LJCSVManager>.Inst.playMode.GetData((GSingletonMono<LJStageManager>.Inst.mode)).strLeaderBoardID, eLeaderboardTimeScope.ALL_TIME, new GameServiceViewClosed(this.OnLeaderboardUICB));
        }
    }

    #endregion

}
