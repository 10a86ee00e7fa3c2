/*
 * Drives the revive offer shown after a run ends: Show decides which revive options can be used
 * and opens a 10-second window, Update drains that window by the stage's time scale, and when it
 * runs out ResultNext closes the offer and picks the first result page. A revive is bought either
 * with cash, at a price that rises with each purchase, or by watching an ad. Both paths end by
 * setting the stage manager's state to Revive, the ad path after a one-second delay. The countdown
 * pauses while the shop or a message box is open, and while an ad plays because the component is
 * disabled.
 */
using UnityEngine;

public class LJUIRelay : GUIBase
{

    public UIGrid uiRelayGrid;
    public GameObject goFree;
    public GameObject goDonut;
    
    public UIButton btnFree;
    public UIButton btnDonut;
    public UILabel lbDonut;

    // 남은 시간
    public UIProgressBar pbRelay;
    public UISprite uiCharacter;

    public LJUIIngameBoosterItem uiBoosterItem;
    public UILabel userDonut;
    /// <summary>
    /// Last cash value written to userDonut. It starts at -1 so any non-negative balance differs
    /// from it and the first counting frame writes the label; after that the label is rewritten
    /// only when the amount changes.
    /// </summary>
    private int m_nCash = -1;
    public Collider colliderButtonFree;
    
    /// <summary>
    /// Seconds left to pick a revive; Update treats any value at or below zero as expiry. Show and
    /// RefreshBtn reset it to 10, and the progress bar shows it as a fraction of 10.
    /// </summary>
    float m_fRelayAbleTime;
    public float fRelayAbleTime
    {
        set
        {
            m_fRelayAbleTime = value;
        }
    }

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            // Every opening restarts the full 10-second window, even if the offer was shown
            // earlier.
            m_fRelayAbleTime = 10f;

            // In SPEED mode with leftTime at zero, both buttons have their colliders switched off
            // and are drawn disabled, so neither revive can be pressed; the price label, icon and
            // booster below are still set.
            if( GSingletonMono<LJStageManager>.Inst.mode == (int)LJStageManager.E_MODE.SPEED &&
                GSingletonMono<LJStageManager>.Inst.leftTime == 0
                )
            {
                btnFree.GetComponent<Collider>().enabled = false;
                btnFree.SetState(UIButtonColor.State.Disabled, true);

                btnDonut.GetComponent<Collider>().enabled = false;
                btnDonut.SetState(UIButtonColor.State.Disabled, true);
            }
            else
            {
                btnFree.GetComponent<Collider>().enabled = true;
                btnFree.SetState(UIButtonColor.State.Normal, true);

                // The ad option stays visible only until usedFreeRevive is set, which OnAdsMovieCB
                // does after an ad.
                if (GSingletonMono<LJStageManager>.Inst.usedFreeRevive == false)
                {
                    goFree.SetActive(true);
                }
                else
                {
                    goFree.SetActive(false);
                }

                // Price of the next cash revive: 1 while cashRelayUseCount is 0, otherwise twice
                // that field. OnClickDonutRelay stores the price just paid into cashRelayUseCount,
                // so successive prices run 1, 2, 4, 8; after paying 2 the field is 2 and the next
                // price is 4. Too little cash disables the button and its BoxCollider.
                int nNeedCash = (GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0) ? 1 : GSingletonMono<LJStageManager>.Inst.cashRelayUseCount * 2;
                if( GSingletonMono<LJUserManager>.Inst.userInfo.nCash < nNeedCash )
                {
                    btnDonut.state = UIButtonColor.State.Disabled;
                    btnDonut.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    btnDonut.state = UIButtonColor.State.Normal;
                    btnDonut.GetComponent<BoxCollider>().enabled = true;
                }

                // Re-lays out the grid because goFree's active state may have just changed.
                uiRelayGrid.Reposition();
            }

            // 부활할 때마다 가격이 달라짐. (최초 1개 + 이전 구매 수 x2)
            float fRelayCash = (GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0) ? 1 : 1 * ( GSingletonMono<LJStageManager>.Inst.cashRelayUseCount * 2 );

            lbDonut.text = Mathf.CeilToInt(fRelayCash).ToString();

            // 아이콘 변경 
            if( GSingletonMono<LJStageManager>.Inst.relayUseCount == 0)
            {
                uiCharacter.spriteName = "img_again1";
            }
            else
            {
                uiCharacter.spriteName =  "img_again2";
            }

            // The final-fever booster is offered only while the character has not used it and the
            // player holds a nonzero amount of the FinalFever item. data is assigned first because
            // the amount check looks it up by data.nID.
            if (GSingletonMono<LJStageManager>.Inst.objChar.isUseFinalFever == false)
            {
                uiBoosterItem.gameObject.SetActive(true);
                uiBoosterItem.data = GSingleton<LJCSVManager>.Inst.item.GetData((int)GSingleton<LJCSVManager>.Inst.item.GetID(LJCSVItem.E_TYPE.FinalFever));

                if (GSingletonMono<LJUserManager>.Inst.GetItemAmount(uiBoosterItem.data.nID) == 0)
                {
                    uiBoosterItem.gameObject.SetActive(false);
                }
            }
            else
			{
                uiBoosterItem.gameObject.SetActive(false);
            }
        }
    }
    
    void Update()
    {
        // 광고 또는 상점을 보고 있는 중에는 Update 통과.
        if( GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow == true ||
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().isShow == true
            )
		{
            return;
		}

        // Counts down in game time, so a timeScale of zero freezes the window. With timeScale 1 at
        // 60 fps each frame removes about 0.0167 s, and with 5 s left the bar reads 0.5. The cash
        // label is refreshed only while time remains.
        if (m_fRelayAbleTime > 0)
        {
            m_fRelayAbleTime -= Time.deltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
            pbRelay.value = m_fRelayAbleTime / 10f;


            if( m_nCash != GSingletonMono<LJUserManager>.Inst.userInfo.nCash )
            {
				m_nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash;
				userDonut.text = m_nCash.ToString("N0");
			}
        }
        else
        {
            // Reached on the first unpaused frame with the timer at or below zero.
            ResultNext();
        }
    }

    /// <summary>
    /// Hides the offer, then sets LJUIResult.eResultState, whose setter shows the matching page.
    /// Priority: a floor above the stored best for this mode gives NewRecord, then the
    /// gain_fortunecookie challenge state gives ChallengeComplete, then a collected random box
    /// gives OpenRandomBox, otherwise the plain Result.
    /// </summary>
    public void ResultNext()
    {
        Show(false);

        if (GSingletonMono<LJMap>.Inst.floorNow > GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(GSingletonMono<LJStageManager>.Inst.mode))
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.NewRecord;
        }
        else
        {
            if (GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.ChallengeComplete;
            }
            else
            {
                if (GSingletonMono<LJStageManager>.Inst.isGetRandomBox == true)
                {
                    GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.OpenRandomBox;
                }
                else
                {
                    GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
                }
            }
        }
    }

    /// <summary>
    /// Charges the current price, stores that price in cashRelayUseCount so the next one doubles,
    /// counts the revive and sets the Revive state. The balance is not checked here; the button is
    /// kept disabled by Show and RefreshBtn when cash is short. Retention events go out only for
    /// the first 10 revives of either kind, e.g. "{mode}_dou_re_3" for the third.
    /// </summary>
    public void OnClickDonutRelay()
    {
        int nCash = (GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0) ? 1 : 2 * GSingletonMono<LJStageManager>.Inst.cashRelayUseCount;

        GSingletonMono<LJUserManager>.Inst.userInfo.nCash -= nCash;

        GSingletonMono<LJStageManager>.Inst.cashRelayUseCount = nCash;
        GSingletonMono<LJStageManager>.Inst.relayUseCount++;
        GSingletonMono<LJStageManager>.Inst.state = LJStageManager.E_STATE.Revive;

        if(GSingletonMono<LJStageManager>.Inst.relayUseCount <= 10)
        {
            GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_dou_re_{1}",GSingletonMono<LJStageManager>.Inst.strCurrnetMode,GSingletonMono<LJStageManager>.Inst.relayUseCount));
        }

        GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(false);
    }

    public void OnClickFreeRelay()
    {
        // With no network the ad is not attempted; the message box that opens also pauses the
        // countdown, since Update returns early while it is shown.
        if(GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
        	return;
        }

		// The && means Show is tried only when IsReady is true. On success the component is
		// disabled, which stops Update and the countdown, and the free button's collider is turned
		// off so it cannot be pressed twice; OnAdsMovieCB restores both. Otherwise the no_ad
		// message box is shown.
		if (GSingletonMono<LJAdsManager>.Inst.IsReady() == true && GSingletonMono<LJAdsManager>.Inst.Show((int)LJAdsManager.E_TYPE.Revive, new LJAdsManager.funcShowAd(OnAdsMovieCB)) == true)
        {
            enabled = false;
            colliderButtonFree.enabled = false;
        }
		else
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("no_ad");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
		}
	}

	/// <summary>
	/// Re-checks the cash price while the offer is open. If the balance now covers it, the donut
	/// button is re-enabled and the window restarts at a full 10 seconds. It only enables; it never
	/// disables the button.
	/// </summary>
	public void RefreshBtn()
	{
		if(isShow == false)
			return;
		
		int nNeedCash = (GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0) ? 1 : GSingletonMono<LJStageManager>.Inst.cashRelayUseCount * 2;
		if(GSingletonMono<LJUserManager>.Inst.userInfo.nCash >= nNeedCash)
        {
        	m_fRelayAbleTime = 10f;
        	btnDonut.enabled = true;
        	btnDonut.GetComponent<BoxCollider>().enabled = true;
        	btnDonut.state = UIButtonColor.State.Normal;
        }
	}

    public void OnClickFinalFever()
    {

    }

    // 광고 시청 
    void OnAdsMovieCB(bool error, int nRewardQty)
    {
        // Restores the component and collider disabled in OnClickFreeRelay, hides the offer,
        // counts the revive and marks the free revive used so Show hides goFree next time. Invoke
        // sets the Revive state one second later through Revive.
        enabled = true;
        colliderButtonFree.enabled = true;

        GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_ad_re", GSingletonMono<LJStageManager>.Inst.strCurrnetMode));

        GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(false);
        GSingletonMono<LJStageManager>.Inst.relayUseCount++;
        GSingletonMono<LJStageManager>.Inst.usedFreeRevive = true;

        Invoke("Revive", 1f);


    }

	public void OnClickDonut()
	{
		// While the shop is open, Update pauses the revive countdown.
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().nCurrentShop = 3;
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(true);
	}

    void Revive()
    {
        // LJStageManager.cs에서 상태에 따라 Revive()처리
        GSingletonMono<LJStageManager>.Inst.state = LJStageManager.E_STATE.Revive;
    }

    public void OnClose()
    {
        // Acts only in the GameOver state and closes the topmost layer: the shop if open, else the
        // revive offer (moving on to the result pages as if the timer had expired), else the
        // current result page through its own tap or OK handler, chosen by eResultState.
        if (GSingletonMono<LJStageManager>.Inst.state == LJStageManager.E_STATE.GameOver)
        {
            if (GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow == true)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(false);
            }
            else
            if (GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().isShow == true)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().ResultNext();
            }
            else
            {
                switch (GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState)
                {

                    case LJUIResult.E_ResultState.ChallengeComplete:
                        GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().OnCLickTab();
                        break;
                    case LJUIResult.E_ResultState.NewRecord:
                        GSingletonMono<GUIManager>.Inst.Get<LJUIResultNewRecord>().OnClickTab();
                        break;
                    case LJUIResult.E_ResultState.OpenRandomBox:
                        GSingletonMono<GUIManager>.Inst.Get<LJUIResultRandomBox>().OnCLickTab();
                        break;
                    case LJUIResult.E_ResultState.RankChange:
                        GSingletonMono<GUIManager>.Inst.Get<LJUIResultRankChange>().OnClickOk();
                        break;
                    case LJUIResult.E_ResultState.Result:
                        GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().OnClickHome();
                        break;
                }
            }
        }
    }
}
