/*
 * Shows the end-of-run results and credits what was earned. Show, when opening, pays rival and
 * mode bonuses plus run gold, stores a new best floor (posting it to Facebook and the
 * game-services leaderboard when connected), sends analytics, replays the panel tweens and starts
 * UpdateLabel. UpdateLabel waits for the longest tween, then counts the labels up over about a
 * second. The eResultState setter switches between this panel and four follow-up pages, showing
 * the one matching the state and hiding the rest. Buttons go to the lobby or the booster screen,
 * or restart the stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LJUIResult : GUIBase
{
    /// <summary>
    /// Order must match m_listResult in Awake, because the setter uses each value as a list index;
    /// Total is the page count, 5, and is never shown.
    /// </summary>
    public enum E_ResultState
    {
        Result,
        NewRecord,
        RankChange,
        ChallengeComplete,
        OpenRandomBox,
        Total
    }

    public UILabel labelFloor;
    public UILabel labelGold;
    public UILabel labelDonut;
    public UILabel labelRival;
    public UILabel labelModeReward;
    public UISprite spriteModeReward;
    public Transform tmLarva;

    public TweenScale tweenScaleResultLabel;
    public TweenScale tweenScaleLefStar;
    public TweenScale tweenScaleRightStar;
    public TweenScale tweenScaleCloud;
    public TweenScale tweenScaleScoreBox;
    public TweenScale tweenScaleItemBox;
    public TweenPosition tweenPositionRival;
    public TweenPosition tweenPositiongoChar;
    public TweenPosition tweenPositionModeReward;

    public GameObject goRival;
    public GameObject goModeReward;

    /// <summary>
    /// Counting sound created by UpdateLabel; _ReleaseSound removes it from GSoundManager and
    /// clears this field.
    /// </summary>
    GSound m_gSound;
    /// <summary>
    /// Longest duration plus delay among all panel tweens, computed in Show; UpdateLabel waits this
    /// many seconds before counting.
    /// </summary>
    float m_fLongCount;
    
    /// <summary>
    /// Result pages indexed by E_ResultState, filled once in Awake.
    /// </summary>
    List<GUIBase> m_listResult = new List<GUIBase>();

    List<TweenScale> m_listTweenScale = new List<TweenScale>();
    List<TweenPosition> m_listTweenPosition = new List<TweenPosition>();

    E_ResultState m_eResultState;
	public E_ResultState eResultState
	{
        get
        {
            return m_eResultState;
        }
        set
        {
            m_eResultState = value;

            // Calls Show on all five pages every time, true for the one at the new state's index
            // and false for the rest. Result is index 0, this panel, so any other state hides this
            // panel and stops its count-up coroutine.
            for (int i = 0; i < (int)E_ResultState.Total; i++)
            {
                if ((int)m_eResultState == i)
                {
                    m_listResult[i].Show(true);
                }
                else
                {
                    m_listResult[i].Show(false);
                }
            }

        }
	}

    LJObjCharacterUI m_objCharUI;
    Coroutine m_coroutine;

    public override void Awake()
    {
        base.Awake();
        // Pages are added in enum order: Result, NewRecord, RankChange, ChallengeComplete,
        // OpenRandomBox. GUIManager must already hold those panels when this Awake runs.
        m_listResult.Add(this);
        m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIResultNewRecord>());
        m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIResultRankChange>());
        m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>());
        m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIResultRandomBox>());

        // Every tween listed here is restarted by _ResetTween and counted when Show computes
        // m_fLongCount.
        m_listTweenScale.Add(tweenScaleLefStar);
        m_listTweenScale.Add(tweenScaleRightStar);
        m_listTweenScale.Add(tweenScaleCloud);
        m_listTweenScale.Add(tweenScaleScoreBox);
        m_listTweenScale.Add(tweenScaleItemBox);
        m_listTweenScale.Add(tweenScaleResultLabel);

        m_listTweenPosition.Add(tweenPositiongoChar);
        m_listTweenPosition.Add(tweenPositionRival);
        m_listTweenPosition.Add(tweenPositionModeReward);
    }

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            // Both reward panels start hidden and are turned on only when a reward applies.
            goRival.SetActive(false);
            goModeReward.SetActive(false);
            if ( GSingletonMono<LJStageManager>.Inst.mode == (int)LJStageManager.E_MODE.CLASSIC)
            {
                if (GSingletonMono<LJStageManager>.Inst.rival)
                {
                    int nFloor = GSingletonMono<LJMap>.Inst.floorNow;
                   
                    // nRivalRank is used as a 1-based position: rank 3 reads listRank[2]. The
                    // floor must be strictly above the rival's score to win the 3 cash.
                    GFaceBookManager.User target = GSingletonMono<LJUserManager>.Inst.rank.listRank[GSingletonMono<LJUserManager>.Inst.rank.nRivalRank - 1];
                    
                    if( nFloor> target.score)
                    {
                        // 친구 이겼다
                        goRival.SetActive(true);
                        goModeReward.SetActive(false);
                        GSingletonMono<LJUserManager>.Inst.userInfo.nCash += 3 ;
                        labelRival.text = "3";

                    }
                }
            }
            else
                if (GSingletonMono<LJStageManager>.Inst.mode > (int)LJStageManager.E_MODE.SPEED)
                {
                    if( GSingletonMono<LJStageManager>.Inst.bonusDonut > 0 )
                    {
                        goRival.SetActive(false);
                        goModeReward.SetActive(true);

                        GSingletonMono<LJUserManager>.Inst.userInfo.nCash += GSingletonMono<LJStageManager>.Inst.bonusDonut;
                        labelModeReward.text = "0";
                        spriteModeReward.spriteName = "ic_donut";

                    }
                    else
                        if( GSingletonMono<LJStageManager>.Inst.bonusGold > 0 )
                    {
                        goRival.SetActive(false);
                        goModeReward.SetActive(true);

                        GSingletonMono<LJUserManager>.Inst.userInfo.nGold += GSingletonMono<LJStageManager>.Inst.bonusGold;
                        labelModeReward.text = "0";
                        spriteModeReward.spriteName = "ic_gold";

                    }
                }

            // 점수 최고점 갱신
            if (GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(GSingletonMono<LJStageManager>.Inst.mode) < GSingletonMono<LJMap>.Inst.floorNow)
            {
                GSingletonMono<LJUserManager>.Inst.highScore.SetFloor(GSingletonMono<LJStageManager>.Inst.mode, GSingletonMono<LJMap>.Inst.floorNow);

                if (GSingletonMono<LJStageManager>.Inst.mode == (int)LJStageManager.E_MODE.CLASSIC)
                {
                    // 페이스북 로그인상태면
                    if (GSingletonMono<GFaceBookManager>.Inst.connected)
                    {
                        // 현재 스테이지 기록을 페이스북에 포스팅 
                        GSingletonMono<GFaceBookManager>.Inst.PostScore(GSingletonMono<LJMap>.Inst.floorNow);
                    }
                    GSingletonMono<LJUserManager>.Inst.SetRank();
                }

                // 게임 센터 인증상태 확인
                if( GSingletonMono<GVBGameServicesManager>.Inst.authenticated )
                {
                    GSingletonMono<GVBGameServicesManager>.Inst.ReportScoreWithGlobalID
                    (
                        GSingleton<LJCSVManager>.Inst.playMode.GetData(GSingletonMono<LJStageManager>.Inst.mode).strLeaderBoardID,
                        GSingletonMono<LJMap>.Inst.floorNow,
                        OnReportScoresCB
                    );
                }
            }

            if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated == true)
            {
                // Sent on every result while authenticated, with the stored best for the mode
                // rather than this run's floor.
                GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.MaxFloor, GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(GSingletonMono<LJStageManager>.Inst.mode));
            }

            // The lifetime floor total grows by this run's floor.
            GSingletonMono<LJUserManager>.Inst.totalScore.nFloor += GSingletonMono<LJMap>.Inst.floorNow;

            // IGAWORKS 사망 환층 수 
            GSingletonMono<GIgawManager>.Inst.retention(_GetDeathFloorIGAWorksID(GSingletonMono<LJMap>.Inst.floorNow));

            _ResetTween();

            // Run gold is added to the wallet here, and the label counts up to it later. The gold
            // achievement receives the run amount, not the wallet total.
            int nGold = GSingletonMono<LJStageManager>.Inst.gold;
            GSingletonMono<LJUserManager>.Inst.userInfo.nGold += nGold;

            if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated == true)
            {
                GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, nGold);
            }

            labelFloor.text = "0";
            labelGold.text = "0";

            // Replaces any earlier character preview under tmLarva. If creation fails, Show
            // returns before starting the count-up, so the labels stay at 0.
            LJObjCharacterUI.Destroy(m_objCharUI);
            m_objCharUI = LJObjCharacterUI.Create(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID, tmLarva, LJObjCharacterUI.E_STATE.Result);

            if (m_objCharUI == null)
            {
                return;
            }

            // Example: one tween with duration 0.5 and delay 0.3 and another with duration 0.4 and
            // delay 0.6 both give 0.8 and 1.0, so the maximum is 1.0 s and counting starts once
            // the last tween has finished.
            m_fLongCount = 0;
            for (int i = 0; i < m_listTweenScale.Count; i++)
            {
                if (m_fLongCount < m_listTweenScale[i].duration + m_listTweenScale[i].delay)
                {
                    m_fLongCount = m_listTweenScale[i].duration + m_listTweenScale[i].delay;
                }
            }
            for (int i = 0; i < m_listTweenPosition.Count; i++)
            {
                if (m_fLongCount < m_listTweenPosition[i].duration + m_listTweenPosition[i].delay)
                {
                    m_fLongCount = m_listTweenPosition[i].duration + m_listTweenPosition[i].delay;
                }
            }

            m_coroutine = StartCoroutine(UpdateLabel(nGold));
        }
        else
        {
            // m_coroutine is cleared when UpdateLabel finishes, so a non-null value means counting
            // is still running and its sound must be released here.
            if (m_coroutine != null)
            {
                StopCoroutine(m_coroutine);
                _ReleaseSound();
            }
        }
    }

    void _ResetTween()
    {
        // Resetting before playing makes each opening replay the entry animation from the start.
        for (int i = 0; i < m_listTweenScale.Count; i++)
        {
            m_listTweenScale[i].ResetToBeginning();
            m_listTweenScale[i].PlayForward();
        }

        for (int i = 0; i < m_listTweenPosition.Count; i++)
        {
            m_listTweenPosition[i].ResetToBeginning();
            m_listTweenPosition[i].PlayForward();
        }
    }

    /// <summary>
    /// Leaves through SceneLoading with SceneLobby as the target and the lobby menu state set to
    /// Total.
    /// </summary>
    void _ChangeSceneLobby()
    {
		LJSceneLobby.g_menuState = LJUIMenu.E_MENU.Total;
        LJSceneLoading.state = LJSceneLoading.E_STATE.Temp;
        LJSceneLoading.scene = "SceneLobby";
        GChangeScene.Run("SceneLoading");
    }

    void _ReleaseSound()
    {
        if (null != m_gSound)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
            m_gSound = null;
        }
    }

    IEnumerator UpdateLabel(int nIncGold)
    {
        // With no tween time the count-up starts on the first frame.
        if (0 < m_fLongCount)
        {
            yield return new WaitForSeconds(m_fLongCount);
        }
        int nTargetFloor = GSingletonMono<LJMap>.Inst.floorNow;

        // Target for the rival or mode-reward label: bonusDonut if positive, else bonusGold if
        // positive, else the rival prize of 3.
        int nTargetRival = (GSingletonMono<LJStageManager>.Inst.bonusDonut>0) ? GSingletonMono<LJStageManager>.Inst.bonusDonut :
                           ((GSingletonMono<LJStageManager>.Inst.bonusGold>0)?GSingletonMono<LJStageManager>.Inst.bonusGold : 3);

        float fTime = 0;
        if (null == m_gSound)
        {
            m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, tmCache);
        }
        // Runs for about one second of Time.deltaTime. Mathf.Lerp clamps t to 1, so the last pass,
        // where fTime has just passed 1, shows the exact targets. Example: with a target floor of
        // 120 and gold of 40, fTime 0.5 shows 60 and 20.
        while (fTime <= 1f)
        {
            yield return null;
            fTime += Time.deltaTime;
            labelFloor.text = Mathf.Lerp(0f, (float)nTargetFloor, fTime).ToString("N0") + " " + Localization.Get("floor");
            labelGold.text = Mathf.Lerp(0f, (float)nIncGold, fTime).ToString("N0");
            
            // CLASSIC counts up the rival label and other modes the mode-reward label.
            if (GSingletonMono<LJStageManager>.Inst.mode == (int)LJStageManager.E_MODE.CLASSIC)
			{
			    labelRival.text = Mathf.Lerp(0f, (float)nTargetRival, fTime).ToString("N0");
			}
			else
			{
              labelModeReward.text = Mathf.Lerp(0f,(float)nTargetRival,fTime).ToString("N0");
            }
        }

        _ReleaseSound();

        // Clearing the handle tells Show(false) that counting is done.
        m_coroutine = null;
    }

    public void OnClickHome()
    {
        _ChangeSceneLobby();
        Show(false);
    }

    public void OnClickBooster()
    {
        _ChangeSceneLobby();
        GSingletonMono<GUIManager>.Inst.Get<LJUIBooster>().eBoostType = LJUIBooster.E_BoosterType.Booster;
        // Must come after _ChangeSceneLobby, which writes Total to g_menuState; setting it first
        // would be overwritten.
        LJSceneLobby.g_menuState = LJUIMenu.E_MENU.Booster;
        GSingletonMono<GIgawManager>.Inst.retention("goBoostShop");
        Show(false);
    }

    public void OnClickReTry()
    {
        // Re-initialises the stage and reopens the in-game HUD. CLASSIC also shows the rank HUD,
        // and BOSS and HIDDEN the mode-reward HUD. The random box table is rebuilt after this
        // panel is hidden.
        GSingletonMono<LJStageManager>.Inst.Init();
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().Show(true);
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngamePassive>().Show(true);
		if (GSingletonMono<LJStageManager>.Inst.mode == (int)LJStageManager.E_MODE.CLASSIC)
		{
		    GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRank>().Show(true);
		}

        else if (GSingletonMono<LJStageManager>.Inst.mode == (int)LJStageManager.E_MODE.BOSS
           || GSingletonMono<LJStageManager>.Inst.mode == (int)LJStageManager.E_MODE.HIDDEN)
            {
            GSingletonMono<GUIManager>.Inst.Get<LJUIIngameModeReward>().Show(true);
            }
        GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_retry",GSingletonMono<LJStageManager>.Inst.strCurrnetMode));
		
		Show(false);
        GSingletonMono<LJStageManager>.Inst.MakeRandomBoxTable();
		GGC.gc();
    }

    public void OnReportScoresCB(bool _success, string _error)
    {
		// Neither outcome changes any state here.
		if (string.IsNullOrEmpty(_error) == false)
			return;
    }

    // 현재 종료 층 기준으로 000~000+로 변경함. 
    private string _GetDeathFloorIGAWorksID(int nFloor)
    {
        string strResultID = string.Format("{0}_record_", GSingletonMono<LJStageManager>.Inst.strCurrnetMode);

        // 50층 단위로 올림: 1 ~ 50 -> 50, 51 ~ 100 -> 100, 101 ~ 150 -> 150
        // 1000층 이후는 1000+ 로 기록한다.

        // 50층 단위
        int nRecordFloor = 50 + ((nFloor - 1) / 50) * 50;

        // 1000층 이후
        if (nFloor <= 1000)
        {
            strResultID += nRecordFloor.ToString();
        }
        else
        {
            // Every floor above 1000 shares this one bucket, e.g. 1001 and 5000.
            strResultID += "1000+";
        }


        return strResultID;
    }
}
