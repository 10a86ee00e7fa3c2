/*
 * Shows the challenge reward popup. When shown, it picks a reward row, credits it to the user at
 * once and animates the amount counting up. It then starts the next daily challenge by assigning a
 * new mission and pushing its fruit IDs into three other screens. eState moves from Open to Get
 * inside UpdateInfo, so the first tap after that closes the popup and resets the reward slot. The
 * double button plays an ad whose callback grants the same amount again and reruns the count from
 * the single to the doubled value. The counting sound handle is shared by the coroutine and by
 * every hide or restart path, which all free it through _ReleaseSound.
 */
using UnityEngine;
using System.Collections;

public class LJUIChallengeReward : GUIBase
{
	/// <summary>
	/// Open means the reward has not been granted yet; UpdateInfo grants it and switches to Get,
	/// after which a tap closes the popup.
	/// </summary>
	public enum E_STATE
	{
		Open = 0,
		Get,
		total,
	}

	public GameObject	goRewardBox;
	public UISprite		spriteRewardIcon;
	public UILabel		labelCount;
	public UIButton		btnDouble;
	public GameObject	goReward;
	public GameObject	goDouble;

	public UILabel		labelTap;

	public E_STATE		eState;

	/// <summary>
	/// Looping counting sound started by UpdateLabel; it is null when nothing plays, which both
	/// UpdateLabel and _ReleaseSound check.
	/// </summary>
	private GSound m_gSound = null;
	/// <summary>
	/// Delay in seconds before the count starts; at 0 the wait is skipped.
	/// </summary>
	private float m_fLongCount = 0.0f;
	/// <summary>
	/// Reward row picked by UpdateInfo and read again by OnAdsMovieCB, so the ad bonus pays the
	/// same type and amount as the row last picked.
	/// </summary>
	private LJCSVReward.S_DataItem data;
	#region base method
	public override void Show(bool IsShow,E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow,eType);
		if(IsShow == true)
		{
			GSingletonMono<GIgawManager>.Inst.retention("collect_reward");
			// The state must be Open before UpdateInfo runs, because the granting block there only
			// runs in Open.
			eState = E_STATE.Open;
			// Brings back the double button, which a previous ad request hid.
			goDouble.SetActive(true);
			UpdateInfo();
		}
		else
		{
			// Stops a running count so it no longer updates the label, then frees its looping
			// sound, which the coroutine would otherwise release only at its end.
			StopAllCoroutines();
			_ReleaseSound();
		}
	}
	#endregion

	public void UpdateInfo()
	{
		// The comparison uses the count before the increment below. When the two counts are equal,
		// row 999 is used and the fixed count is advanced through SetFixedChallengeRewardCount;
		// otherwise row 2 is used.
		if( GSingletonMono<LJUserManager>.Inst.nChallengeFixedRewardCount == 
			GSingletonMono<LJUserManager>.Inst.nChallengeRewardCount)
		{
			data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(999);
			GSingletonMono<LJUserManager>.Inst.SetFixedChallengeRewardCount();
		}
		else 
		{
			data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(2);
		}
		GSingletonMono<LJUserManager>.Inst.nChallengeRewardCount++;

		// Hides the closed box and shows the revealed reward.
		goRewardBox.gameObject.SetActive(false);
		goReward.SetActive(true);
		
		// Item rewards take their sprite from the item table by nItemID; a type matched by none of
		// these keeps the previous sprite.
		if( data.eType == LJCSVReward.E_TYPE.Donut )
		{
			spriteRewardIcon.spriteName = "ic_donut";
		}
		else if( data.eType == LJCSVReward.E_TYPE.Gold )
		{
			spriteRewardIcon.spriteName = "ic_gold";
		}
		else if( data.eType == LJCSVReward.E_TYPE.Item)
		{
			spriteRewardIcon.spriteName = GSingleton<LJCSVManager>.Inst.item.GetData(data.nItemID).strSprite;
		}
		
		// Update
		if(eState == E_STATE.Open)
		{
			if( data.eType == LJCSVReward.E_TYPE.Donut )
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
			}
			else if( data.eType == LJCSVReward.E_TYPE.Gold )
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;
				if( GSingletonMono<GVBGameServicesManager>.Inst.authenticated )
				{
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress( LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount );
				}
			}
			else if( data.eType == LJCSVReward.E_TYPE.Item)
			{
				GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);
			}
			// Counts the label from 0 up to the granted amount; the value is already credited
			// above, so the animation only changes the display.
			StartCoroutine(UpdateLabel(0, data.nAmount));
			labelTap.text = Localization.Get("tap_to_continue");
			// From here a tap closes the popup instead of being ignored.
			eState = E_STATE.Get;
			// Cancels the pending fortune cookie notification, since the reward is now collected;
			// the cookie itself is reset after the fruit slots are filled.
			GSingletonMono<GVBNotificationManager>.Inst.Remove(GSingletonMono<LJUserManager>.Inst.fortuneCookie.strNotificationID);

			GSingletonMono<LJUserManager>.Inst.challenge.SetMission(GSingleton<LJCSVManager>.Inst.dailyMission.GetID());
			GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex = 0;
			// Five fruit slots are filled in each of the three challenge screens, and slots at or
			// past nMissionitemCount get -1. For example, with 3 mission items, slots 0 to 2 get
			// the item IDs and slots 3 and 4 get -1. SetTimelabel runs once per pass, five times
			// in all.
			for(int i = 0; i < 5; i++)
			{
				if( i < GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount)
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit( i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID );
					GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit( i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID );
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit( i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID );
				}
				else
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit( i, -1 );
					GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit( i, -1 );
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit( i, -1 );
				}
				GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetTimelabel();
				
			}
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.Reset();
			
		}
	}

	#region button tab event
	public void OnCLickTab()
	{
		switch( eState )
		{
		case E_STATE.Open :
		{
		}
		break;
		case E_STATE.Get :
		{
			// Closing also resets the reward slot item, returning it to the empty chest.
			Show(false,E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem>().Reset();
		}
		break;
		}
	}
	#endregion

	#region button double event
	public void OnClickDouble()
	{
		// Network
		if( GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable )
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true,GUIBase.E_SHOW_TYPE.Hide);
			return;
		}
		// network end
		
		// ad
		if ( GSingletonMono<LJAdsManager>.Inst.IsReady() &&
		    GSingletonMono<LJAdsManager>.Inst.Show(0, new LJAdsManager.funcShowAd(OnAdsMovieCB)) == true)
		{
			goDouble.SetActive(false);
		}
		else
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("no_ad");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true,GUIBase.E_SHOW_TYPE.Hide);
		}
		// ad end
	}
	/// <summary>
	/// Grants data.nAmount a second time, so the total becomes twice the reward; for example, 50
	/// gold plus 50 more. The label then recounts from 50 to 100, after any running count and its
	/// sound are stopped.
	/// </summary>
	void OnAdsMovieCB(bool error, int nRewardQty)
	{
		if( data.eType == LJCSVReward.E_TYPE.Donut )
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
		}
		else if( data.eType == LJCSVReward.E_TYPE.Gold )
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;
			if( GSingletonMono<GVBGameServicesManager>.Inst.authenticated )
			{
				GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress( LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount );
			}
		}
		else if( data.eType == LJCSVReward.E_TYPE.Item)
		{
			GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);
		}
		GSingletonMono<GIgawManager>.Inst.retention("double_reward_1");
		StopAllCoroutines();
		_ReleaseSound();
		StartCoroutine(UpdateLabel(data.nAmount, data.nAmount * 2));
	}
	#endregion

	/// <summary>
	/// Mathf.Lerp clamps its factor to 0..1, so the last pass, where fTime exceeds 1, shows exactly
	/// nEndAmount. N0 prints a whole number with group separators; for example, halfway from 0 to
	/// 2000 shows 1,000.
	/// </summary>
	IEnumerator UpdateLabel(int nStartAmount, int nEndAmount)
	{
		if(0.0f < m_fLongCount)
		{
			yield return new WaitForSeconds(m_fLongCount);
		}

		float fTime = 0.0f;
		// A new sound is added only when none is held, so restarting the count does not stack
		// sounds.
		if(null == m_gSound)
		{
			m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, tmCache, 0.0f);
		}
		while (fTime <= 1.0f) 
		{
			yield return null;
			fTime += Time.deltaTime;

			labelCount.text = Mathf.Lerp(nStartAmount, nEndAmount, fTime).ToString("N0");
		}

		_ReleaseSound();
	}
	/// <summary>
	/// Does nothing when no sound is held, so the hide path, the ad callback and the coroutine's
	/// end may each call it.
	/// </summary>
	void _ReleaseSound()
	{
		if(null != m_gSound)
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
			m_gSound = null;
		}
	}
}
