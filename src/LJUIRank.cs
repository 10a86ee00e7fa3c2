/*
 * Shows a friends ranking. When Facebook is connected and the network reachable, opening it chains
 * callbacks: fetch my info, post my high score and load friends. It then rebuilds the list from
 * LJUserManager's rank data and scrolls to the player's row. Offline or disconnected, the list is
 * built straight from local rank data. A loading circle stays up from the first request until
 * SetRankPos finishes or an error box appears. A separate button opens the platform leaderboard,
 * signing in to game services first if needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;
using GVBGameServices = VoxelBusters.NativePlugins.GameServices;
using VoxelBusters.NativePlugins.LocalUser;

public class LJUIRank : GUIBase
{
    public UIGrid gridFriends;
    public GameObject goConnect;

    public UISprite ic_crown;

    /// <summary>
    /// Holds the pooled rows currently in the grid, so they can be released before the next
    /// rebuild.
    /// </summary>
    private List<LJUIRankItem> m_listItem = new List<LJUIRankItem>();

    //-------------------------------------------------------------------------------
    // GUIBase
    //-------------------------------------------------------------------------------
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            // Both conditions are needed for the online chain; otherwise the callback is called
            // with no error to build the list locally.
            if (GSingletonMono<GFaceBookManager>.Inst.connected &&
                GNetworkUtil.getConnectivityStatus() != GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable)	//오프라인일 경우 FaceBook 이미지 받아올 수 없으므로 예외처리.. picture 없으면 기본으로 XX;
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(OnFacebookGetMyInfoCB);
            }
            else
            {
                OnFacebookLoadFriendCB(null, false);
            }            
            // The connect prompt is shown only while Facebook is not connected.
            goConnect.SetActive(!GSingletonMono<GFaceBookManager>.Inst.connected);
            uiScrollView.ResetPosition();            
            UpdateInfo();
        }
        else
        {
            // Stops a pending SetRankPos so it cannot move the scroll view after the panel closes.
            StopAllCoroutines();
        }
    }

    public void UpdateInfo()
    {
        ic_crown.spriteName = "ic_leaderboards";

    }
    
    //-------------------------------------------------------------------------------
    // OnClick
    //-------------------------------------------------------------------------------
    
    public void OnClickAll()
    {
        uiScrollView.ResetPosition();
    }

    public void OnClickConnetFaceBook()
    {
        if (GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox"); 
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text =Localization.Get("network_disconnect");
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }
        else
        {
            // Does nothing when already connected, so the login prompt cannot open twice.
            if (GSingletonMono<GFaceBookManager>.Inst.connected) return;

            GSingletonMono<GUIManager>.Inst.Get<LJUIFacebookAlarm>().Show(OnFacebookLoginCB);
        }
    }

    public void OnClickClose()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
    }

    public void OnClickLeaderBoard()
    {
        // With game services signed in, the all-time leaderboard for the first play mode's ID
        // opens at once. Otherwise a sign-in runs first, and OnGameServiceLoginCB opens the
        // leaderboard.
        if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
        {
            GSingletonMono<GVBGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID(GSingleton<LJCSVManager>.Inst.playMode.GetData(0).strLeaderBoardID, eLeaderboardTimeScope.ALL_TIME, OnLeaderboardUICB);
        }
        else
        {
            GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServiceLoginCB, 0f);
        }
    }

    void OnFacebookLoginCB(string error, bool IsCancelled)
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
        // Login outcome: an error shows a message box, a cancel logs out, and success starts the
        // same fetch chain as Show, under a loading circle.
        if (string.IsNullOrEmpty(error) == false)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }
        else if (IsCancelled == true)
        {
            GSingletonMono<GFaceBookManager>.Inst.Logout(); 
        }
        else
        {   
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
            GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(OnFacebookGetMyInfoCB);

            GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, GUIBase.E_SHOW_TYPE.Hide);

			GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = 3;        // 3번 고양이 4번 강아지

		    GSingletonMono<GIgawManager>.Inst.retention("fb_connect");          //igaw

		}
    }

    void OnFacebookGetMyInfoCB(string error, bool IsCancelled)
    {

        // After my info arrives, the score post and the friend load start together; only the
        // friend load rebuilds the list.
        if (string.IsNullOrEmpty(error) == false)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }
        else
        {
            // The score sent is highScore.GetFloor(0).
            GSingletonMono<GFaceBookManager>.Inst.PostScore(GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(0), OnFaceBookPostScoreCB);           //내 점수 올리고
            GSingletonMono<GFaceBookManager>.Inst.LoadFriend(OnFacebookLoadFriendCB);
        }
    }

    void OnFaceBookPostScoreCB(string error, bool IsCancelled)
    {
        // A failed score post hides the circle and shows the error, but the friend load started
        // next to it can still rebuild the list.
        if (string.IsNullOrEmpty(error) == false)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }
    }

    void OnFacebookLoadFriendCB(string error, bool IsCancelled)
    {
        if (string.IsNullOrEmpty(error) == false)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }
        else
        {
            // Old rows are moved under goConnect and hidden before the list is cleared, so they
            // leave the grid before the new rows are added.
            for (int i = 0, iMax = m_listItem.Count; i < iMax; ++i)
            {
                m_listItem[i].tmCache.parent = goConnect.transform;
                m_listItem[i].Show(false, GUIBase.E_SHOW_TYPE.Hide);
            }

            m_listItem.Clear();            

            // SetRank refills rank.listRank, which drives the row count.
            GSingletonMono<LJUserManager>.Inst.SetRank();

            for (int i = 0, iMax = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count; i < iMax; ++i)
            {
                // Rows come from GUIManager's pool. Each is reparented to the grid and scaled to
                // one, given its user data and a one-based rank, and named by that rank, then
                // shown.
                LJUIRankItem uiItem = GSingletonMono<GUIManager>.Inst.GetPool<LJUIRankItem>(false, GUIBase.E_SHOW_TYPE.Default);
                uiItem.tmCache.parent = gridFriends.transform;
                uiItem.tmCache.localScale = Vector3.one;
                uiItem.sUserData = GSingletonMono<LJUserManager>.Inst.rank.listRank[i];
				// m_nRank is set before Show because LJUIRankItem.Show reads it through
				// UpdateInfo.
				uiItem.m_nRank = i+1;
                uiItem.name = (i+1).ToString();

                uiItem.Show(true, GUIBase.E_SHOW_TYPE.Hide);
                m_listItem.Add(uiItem);

            }

            // Repositioning before ResetPosition lets the scroll view reset to the new row layout.
            gridFriends.Reposition();

            uiScrollView.ResetPosition();

            goConnect.SetActive(!GSingletonMono<GFaceBookManager>.Inst.connected);

            StartCoroutine(SetRankPos());
            
        }

    }

    public void OnGameServiceLoginCB(bool success, string _error)
    {
        // An error ends the flow silently, and an unsuccessful login without an error does nothing
        // either.
        if (string.IsNullOrEmpty(_error) == false)
        {
            return;
        }

        if (success)
        {
            // Achievements and their descriptions are requested without callbacks before the
            // leaderboard opens.
            GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievements(null);
            GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievementDescriptions(null);
            GSingletonMono<GVBGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID(GSingleton<LJCSVManager>.Inst.playMode.GetData(0).strLeaderBoardID, eLeaderboardTimeScope.ALL_TIME, OnLeaderboardUICB);
        }
    }

    void OnLeaderboardUICB(string _error)
    {
        if (string.IsNullOrEmpty(_error) == false)
        {   // 창을 닫을때도 에러인가 봐.
            return;
        }
    }

    /// <summary>
    /// Scrolls the list so the player's row is in view, then hides the loading circle.
    /// </summary>
    IEnumerator SetRankPos()
    {
        int nRank = GSingletonMono<LJUserManager>.Inst.rank.nRank;
        int nRankCount = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count;

        // Waiting until the end of the frame lets the grid layout settle before the panel is
        // shifted.
        yield return new WaitForEndOfFrame();
        // Near the end of a long list the offset is fixed by the list length. With 20 rows and
        // rank 15: 20-15=5<7, so the shift is (20-4)*110-365-42=1353.
        if (nRankCount > 7 && nRankCount - nRank < 7)
        {	// 2016.06.02 겹치면 표시가 잘림으로 내려준다.
            uiScrollView.panel.clipOffset -= Vector2.up * ((nRankCount - 4) * 110 - 365 - 42);
            uiScrollView.transform.localPosition += Vector3.up * ((nRankCount - 4) * 110 - 365 - 42);
        }
        else if (nRank > 7)
        {
            // Otherwise a rank above 7 shifts by its own position. Rank 10 gives
            // (10-1)*110-365=625. Ranks 1 to 7 leave the list at the top. Each shift lowers the
            // clip offset and raises the transform by the same amount.
            uiScrollView.panel.clipOffset -= Vector2.up * ((GSingletonMono<LJUserManager>.Inst.rank.nRank - 1) * 110 - 365);
            uiScrollView.transform.localPosition += Vector3.up * ((GSingletonMono<LJUserManager>.Inst.rank.nRank - 1) * 110 - 365);
        }

        // Closes the circle opened by Show or by the login callback; on the offline path it was
        // never opened.
        GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
    }
}
