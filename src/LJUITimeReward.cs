/*
 * Runs the timed reward popup. Each Show grants reward row 4 once, counts the label up from 0 to
 * the amount, clears the pending notification and restarts the timer on LJUITimeRewardItem. eState
 * moves from Open to Get inside UpdateInfo, and only in Get does a tap close the popup. The double
 * button plays an ad whose callback grants the amount again and counts on to twice the amount.
 * Hiding the popup stops any count and releases its sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//#################################################
// LJUITimeReward
//#################################################
public class LJUITimeReward						: GUIBase
{
	//=============================================
	// public enum
	//=============================================
	public enum E_STATE
	{
		Open,
		Get,
		total,
	}

	//=============================================
	// public Constant variables
	//=============================================

	//=============================================
	// public variables
	//=============================================
	public	GameObject	goRewardBox;
	public	UISprite	spriteRewardIcon;
	public	UILabel		labelCount;

	public	UIButton	btnDouble;

	public	GameObject	goReward;
	public	GameObject	goDouble;
	public	UILabel		labelTap;

	/// <summary>
	/// Open means the grant is still pending. UpdateInfo grants only in Open and then moves to Get,
	/// so calling it again cannot grant twice until Show resets the state.
	/// </summary>
	public	E_STATE		eState;

	//=============================================
	// private variables
	//=============================================
	GSound				m_gSound;

	float				m_fLongCount = 0.0f;	// long

	//=============================================
	// properties
	//=============================================
	LJCSVReward.S_DataItem			data;


	//=============================================
	// public GUIBase implementation
	//=============================================
	public override void	Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if (IsShow)
		{
			GSingletonMono<GIgawManager>.Inst.retention("collect_free");

			// Setting Open before UpdateInfo is what lets this show grant the reward.
			eState = E_STATE.Open;
			UpdateInfo();
		}
		else
		{
			// Stops any running count-up so it does not keep writing the label, and releases its
			// sound handle.
			StopAllCoroutines();
			_ReleaseSound();
		}

		
	}

	//=============================================
	// public event
	//=============================================
	/// <summary>UpdateInfo</summary>
	public void				UpdateInfo()
	{
		// Always reads reward row 4; the icon type and the amount both come from that row.
		data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(4);

		goRewardBox.gameObject.SetActive(false);
		goReward.SetActive(true);
		goDouble.SetActive(true);

		if(data.eType == LJCSVReward.E_TYPE.Donut)
		{
			spriteRewardIcon.spriteName = "ic_donut";
		}
		else if(data.eType == LJCSVReward.E_TYPE.Gold)
		{
			spriteRewardIcon.spriteName = "ic_gold";
		}
		else if(data.eType == LJCSVReward.E_TYPE.Item)
		{
			spriteRewardIcon.spriteName = GSingleton<LJCSVManager>.Inst.item.GetData(data.nItemID).strSprite;
		}

		if(E_STATE.Open == eState)
		{
			if(data.eType == LJCSVReward.E_TYPE.Donut)
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
			}
			else if(data.eType == LJCSVReward.E_TYPE.Gold)
			{
				// ACH_013 인게임 획득량만 증가
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;

				// Only gold grants feed the in-game coin achievement, and only while game services
				// are authenticated.
				if(GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
				{
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
				}
			}
			else if(data.eType == LJCSVReward.E_TYPE.Item)
			{
				GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);
			}

			// Counts the label from 0 to the granted amount, e.g. 0 to 200 over about one second.
			StartCoroutine(UpdateLabel(0, data.nAmount));

			labelTap.text = Localization.Get("tap_to_continue");
			eState = E_STATE.Get;

			// 종료시
			// 시간 보상 - 로컬 노티 제거
			GSingletonMono<GVBNotificationManager>.Inst.Remove(GSingletonMono<LJUserManager>.Inst.timeReward.strNotificationID);

			// 보상 수령 시 다음 보상 설정!
			GSingletonMono<GUIManager>.Inst.Get<LJUITimeRewardItem>().SetTimeReward();
		}
	}

	/// <summary>OnCLickTab</summary>
	public void				OnCLickTab()
	{
		{
			// A tap in Open is ignored; only Get closes the popup.
			switch(eState)
			{
				case E_STATE.Open :
					break;

				case E_STATE.Get :
					Show(false, GUIBase.E_SHOW_TYPE.Hide);
					break;
			}
		}
	}

	/// <summary>OnClickDouble</summary>
	public void				OnClickDouble()
	{
		// network disconnect
		if (GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable == GNetworkUtil.getConnectivityStatus())
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type				= LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text	= Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text	= Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
		}
		else
		{
			if(GSingletonMono<LJAdsManager>.Inst.IsReady()) // ad movie
			{
				GSingletonMono<LJAdsManager>.Inst.Show(0, OnAdsMovieCB);
				// The double button is hidden once the ad starts, so each show can double the
				// grant at most once; UpdateInfo reactivates the button on the next show.
				goDouble.SetActive(false);
				// The count-up sound is released here. A running count-up keeps animating the
				// label without the sound until the ad callback restarts it.
				_ReleaseSound();
			}
			else // 준비가 되지 않은 경우
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type					= LJUIMessageBox.E_TYPE.OK;
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text	= Localization.Get("messagebox");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text	= Localization.Get("no_ad");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
			}
		}
	}
	
	/// <summary>
	/// Adds data.nAmount a second time, with the same per-type rules as the first grant, so the
	/// total becomes twice the row amount. The label then counts from nAmount to 2*nAmount, e.g.
	/// 200 to 400.
	/// </summary>
	private void				OnAdsMovieCB(bool error, int nRewardQty)
	{
		if(data.eType == LJCSVReward.E_TYPE.Donut)
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
		}
		else if(data.eType == LJCSVReward.E_TYPE.Gold)
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;

			if(GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
			{
				GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
			}
		}
		else if(data.eType == LJCSVReward.E_TYPE.Item)
		{
			GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);
		}

		GSingletonMono<GIgawManager>.Inst.retention("double_reward_2");

		// Any count still running is stopped first, so two coroutines never write labelCount at
		// once.
		StopAllCoroutines();
		_ReleaseSound();

		StartCoroutine(UpdateLabel(data.nAmount, data.nAmount*2));
	}

	/// <summary>UpdateLabel</summary>
	private IEnumerator		UpdateLabel(int nStartAmount, int nEndAmount)
	{
		// Optional delay before counting, applied only when m_fLongCount is above zero.
		if(0.0f < m_fLongCount)
		{
			yield return new WaitForSeconds(m_fLongCount);
		}

		float fTime = 0.0f;
		// A sound is added only when none is held, so a restarted count reuses it instead of
		// adding another.
		if(null == m_gSound)
		{
			m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, this.tmCache, 0.0f);
		}

		// fTime grows by frame time and the loop runs one step past 1. Lerp clamps at 1, so the
		// last text is exactly nEndAmount. At fTime 0.5, a count from 0 to 200 shows "100".
		while(1.0f >= fTime)
		{
			yield return null;
			fTime += Time.deltaTime;
			labelCount.text = Mathf.Lerp(nStartAmount, nEndAmount, fTime).ToString("N0");
		}

		_ReleaseSound();
	}

	/// <summary>
	/// 사운드 해제
	/// </summary>
	private void			_ReleaseSound()
	{
		// The null check lets Show, OnClickDouble, OnAdsMovieCB and UpdateLabel each call this
		// without removing the same sound twice.
		if(null != m_gSound)
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
			m_gSound = null;
		}
	}
}
