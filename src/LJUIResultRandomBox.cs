/*
 * Runs the reward box on the result screen. Showing the panel picks a reward record and the first
 * tap grants it while the amount label counts up. An optional ad grants the same reward a second
 * time, and the next tap hands control back to the result screen. The field data is set in
 * UpdateInfo and read by both grant paths, so UpdateInfo must run before any tap or ad callback. A
 * looping counting sound is created by the UpdateLabel coroutine and released when counting ends,
 * when the player moves on, or when the panel hides.
 */
using UnityEngine;
using System.Collections;

public class LJUIResultRandomBox : GUIBase 
{
	public GameObject   goRewardBox;
	public UISprite     spriteRewardIcon;
	public UILabel      labelCount;

	public UIButton     btnDouble;
	public GameObject   goReward;
	public GameObject   goDouble;

	public enum E_STATE
	{
		Closed,
		Open,
		Get,
		total
	}

	public UILabel      labelTap;

	/// <summary>
	/// Read by OnCLickTab to choose what a tap does; Show resets it to Closed each time the panel
	/// opens.
	/// </summary>
	public E_STATE      eState;

	private GSound      m_gSound = null;

	/// <summary>
	/// Delay in seconds before UpdateLabel starts counting; it is waited on only when above zero,
	/// and this class never assigns it.
	/// </summary>
	private float       m_fLongCount = 0f;

	/// <summary>
	/// Reward record chosen by UpdateInfo; OnCLickTab and OnAdsMovieCB both grant its type and
	/// amount.
	/// </summary>
	private LJCSVReward.S_DataItem data;

	#region GUIBase override
	public override void Show( bool IsShow , GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow , eType );

		if ( IsShow )
		{
			labelTap.text = Localization.Get("tap_to_open");
			GSingletonMono<GIgawManager>.Inst.retention("collect_randombox");
			eState = E_STATE.Closed;
			UpdateInfo();
		}
		else
		{
			// Stopping the count skips the coroutine's own release at its end, so the sound is
			// released here instead.
			StopAllCoroutines();

			_ReleaseSound();
		}
	}
	#endregion 

	public void UpdateInfo()
	{
		// When the running reward count equals the fixed count, record 999 is used and
		// SetFixedIngameRewardCount is called; otherwise record 1 is used. Example: counts 5 and 5
		// pick 999, counts 4 and 5 pick 1.
		if (GSingletonMono<LJUserManager>.Inst.nInGameFixedRewardCount == GSingletonMono<LJUserManager>.Inst.nInGameRewardCount)
		{
			data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(999);
			GSingletonMono<LJUserManager>.Inst.SetFixedIngameRewardCount();
		}
		else 
			data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(1);
		
		// Incremented after the comparison, so the check above sees the count from before this
		// box.
		GSingletonMono<LJUserManager>.Inst.nInGameRewardCount ++;
		
		goRewardBox.gameObject.SetActive(true);
		goDouble.SetActive(false);

		// Icons are set only for the three known types; any other type leaves the sprite as it
		// was.
		if (data.eType ==LJCSVReward.E_TYPE.Donut)
		{
			spriteRewardIcon.spriteName = "ic_donut";
		}
		else if (data.eType == LJCSVReward.E_TYPE.Gold)
		{
			spriteRewardIcon.spriteName = "ic_gold";
		}
		else if (data.eType == LJCSVReward.E_TYPE.Item)
		{
			spriteRewardIcon.spriteName = GSingleton<LJCSVManager>.Inst.item.GetData(data.nItemID).strSprite;
		}

		// Closed look: the box is visible, while the amount and the double button stay hidden
		// until the first tap.
		goReward.SetActive(false);
	}

	public void OnCLickTab()
	{
		switch ( eState )
		{
		case E_STATE.Closed :
			{
				// Same grant as OnAdsMovieCB: donuts go to nCash, gold goes to nGold plus the
				// in-game coin achievement when signed in to game services, and items go through
				// UpdateItemAmount.
				if (data.eType ==LJCSVReward.E_TYPE.Donut)
				{
					GSingletonMono<LJUserManager>.Inst.userInfo.nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash + data.nAmount;

				}
				else if (data.eType == LJCSVReward.E_TYPE.Gold)
				{
					GSingletonMono<LJUserManager>.Inst.userInfo.nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold + data.nAmount;
					if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
					{
						GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
					}
				}
				else if (data.eType == LJCSVReward.E_TYPE.Item)
				{
					GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);
				}

				// Moving straight to Get means a second tap leaves the box instead of granting
				// again.
				eState = E_STATE.Get;

				goRewardBox.gameObject.SetActive(false);
				goDouble.SetActive(true);
				goReward.SetActive(true);

				// Counts the label from 0 up to the granted amount over about one second.
				StartCoroutine(UpdateLabel(0, data.nAmount));

				labelTap.text = Localization.Get("tap_to_continue");
			}
			break;
		case E_STATE.Open :
			{
				eState = E_STATE.Get;
			}
			break;
		case E_STATE.Get :
			{
				// Setting a state on LJUIResult is how this panel hands off; the rank change
				// screen comes first when the rank moved.
				if (GSingletonMono<LJUserManager>.Inst.rank.isChange)
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.RankChange;
				}
				else
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
				}
				// Stops the counting sound if the player moves on before the count ends.
				_ReleaseSound();
			}
			break;
		}
	}

	public void OnClickDouble()
	{
		// With no network no ad can play, so a message box is shown and the double button stays
		// available.
		if (GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
			return;
		}

		if (GSingletonMono<LJAdsManager>.Inst.IsReady())
		{
			// The button is hidden before the ad plays, so it can't be pressed again for this box.
			goDouble.SetActive(false);
			GSingletonMono<LJAdsManager>.Inst.Show(0, new LJAdsManager.funcShowAd(OnAdsMovieCB));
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
	/// Called by LJAdsManager when the ad ends; the two arguments are not read, and the reward in
	/// data is granted a second time.
	/// </summary>
	private void OnAdsMovieCB(bool error, int nRewardQty)
	{
		if (data.eType == LJCSVReward.E_TYPE.Donut)
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash + data.nAmount;
			
		}
		else if (data.eType == LJCSVReward.E_TYPE.Gold)
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold + data.nAmount;
			if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
			{
				GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
			}
		}
		else if (data.eType == LJCSVReward.E_TYPE.Item)
		{
			GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);
		}

		GSingletonMono<GIgawManager>.Inst.retention("double_reward_3");
		// Counts from the single amount to double, e.g. 50 to 100, since the first tap already
		// showed 50.
		StartCoroutine(UpdateLabel(data.nAmount, data.nAmount * 2));
	}

	/// <summary>
	/// Lerps on fTime accumulated from frame deltas; because the loop runs while fTime &lt;= 1, the
	/// last step may pass 1, which Mathf.Lerp clamps to the end amount. Example: counting 0 to 50,
	/// half a second in shows 25.
	/// </summary>
	IEnumerator UpdateLabel(int nStartAmount, int nEndAmount)
	{
		if (0 < m_fLongCount)
			yield return new WaitForSeconds(m_fLongCount);

		float fTime = 0f;
		// Created only when none exists, so overlapping counts share one sound and whichever count
		// ends first releases it.
		if (null == m_gSound)
		{
			m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, tmCache);
		}
		while ( fTime <= 1f )
		{
			yield return null;

			fTime += Time.deltaTime;

			labelCount.text = Mathf.Lerp((float)nStartAmount, (float)nEndAmount, fTime).ToString("N0");
		}

		_ReleaseSound();
	}

	/// <summary>
	/// Does nothing when no sound is held, so every exit path can call it.
	/// </summary>
	private void _ReleaseSound()
	{
		if ( null != m_gSound )
		{
			GSingletonMono<GSoundManager>.Inst.Remove( m_gSound );
			m_gSound = null;
		}
	}
}
