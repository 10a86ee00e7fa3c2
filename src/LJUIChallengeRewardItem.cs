/*
 * Drives one reward slot for the fortune cookie stored on the user. OnEnable restores the display
 * from the saved end time, OpenFortunCookie starts a new countdown and schedules a local
 * notification, and Update refreshes the remaining time each frame until it reaches zero. The
 * state goes from Empty to Open while the timer runs, then to Complete, where a click moves the
 * menu to the ChallengeReward screen. While Open, a click offers to finish at once for donuts,
 * priced at one per started hour left, and the confirm callback charges that price.
 */
using UnityEngine;
using System;

public class LJUIChallengeRewardItem : GUIBase
{
	#region const definition
	public enum E_STATE
	{
		Empty = 0,
		Stand_by,
		Open,
		Complete
	};
	#endregion
	public GameObject		remainTime;
	public GameObject		openMessage;

	public UISprite 		imgChest;

	public UILabel			lbReminingTime;
	public UILabel			lbImmediateDonutAmount;
	public GameObject		btnItem;
	public GameObject		rewardBox;
	public GameObject 		goImmediateText;
	public GameObject goImmediateInfo;
	public int 				nSlotIndex;
	private E_STATE			m_eState;

	private float			m_fReminingTime;

	private DateTime		OpenTime;
	/// <summary>
	/// End of the current countdown; it is set from the saved cookie, by OpenFortunCookie, or to
	/// now by Reset.
	/// </summary>
	private DateTime		CompleteTime;

	private LJCSVFortuneCookie.S_Data m_data;
	public LJCSVFortuneCookie.S_Data data
	{
		get { return m_data; }
		set { m_data = value;	}
	}

	void Start()
	{
	}
	public override void OnEnable()
	{
		base.OnEnable ();
		// An ID of 0 means no cookie is held, so the slot falls back to the empty chest.
		if(GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.nID != 0)
		{
			if(btnItem.activeInHierarchy == false)
			{
				btnItem.SetActive(true);
			}
			imgChest.gameObject.SetActive(false);
			rewardBox.gameObject.SetActive(true);
			remainTime.SetActive(true);
			openMessage.SetActive(false);
			goImmediateInfo.SetActive(true);
			CompleteTime = GSingletonMono<LJUserManager>.Inst.fortuneCookie.dtEndTime;
			// A saved end time already in the past goes straight to Complete, so a cookie that
			// finished while the slot was disabled is ready to open.
			if( (CompleteTime - DateTime.Now).TotalSeconds > 0)
			{
				m_eState = E_STATE.Open;
			}
			else
			{
				m_eState = E_STATE.Complete;
			}
		}
		else
		{
			m_eState = E_STATE.Empty;
			Reset();
		}
	}
	void Update()
	{
		if( m_eState == E_STATE.Open)
		{
			// Hours is the hour component, not total hours; the durations set here are at most 720
			// minutes, so they fit. For example, 2 h 5 m 9 s shows 02:05:09.
			TimeSpan ts = CompleteTime - DateTime.Now;
			lbReminingTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours,ts.Minutes,ts.Seconds);
			lbImmediateDonutAmount.text = GSingletonMono<LJUserManager>.Inst.fortuneCookie.nCompleteImmediateDonut.ToString();
			// When the end passes, the challenge screen's open slot index is cleared to -1; this
			// happens once, since the state then leaves Open.
			if(ts.TotalSeconds <= 0)
			{
				m_eState = E_STATE.Complete;
				GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().nOpenSlotIndex = -1;
			}
		}
		else if( m_eState == E_STATE.Complete)
		{
			// While Complete, these objects are set again on every frame.
			remainTime.SetActive(false);
			goImmediateInfo.SetActive(false);
			openMessage.SetActive(true);

		}
		else if( m_eState == E_STATE.Empty)
		{
			return;
		}
	}
	public void OnClickSlot()
	{
		if( m_eState == E_STATE.Open)
		{
			// The callback is set for both dialog types; it checks the balance again before
			// charging.
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().callbackOK = OnMessageBoxOKChallenge;
			// The price comes from the LJUIChallengeRewardItem registered in GUIManager, not from
			// this instance.
			if( GSingletonMono<LJUserManager>.Inst.userInfo.nCash >= GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem>().GetImmediateRewardUseDonut())
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.YesNo;
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelYesbtn.text = Localization.Get("open");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelNobtn.text = Localization.Get("cancel");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("Challenge_Reward_open");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text =string.Format( Localization.Get("Challenge_Use_Donut"),GSingletonMono<LJUserManager>.Inst.fortuneCookie.nCompleteImmediateDonut);
			}
			else
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("Challenge_Reward_open");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("lack_donut");
			}
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true,GUIBase.E_SHOW_TYPE.Hide);
		}
		else if( m_eState == E_STATE.Complete)
		{
			// A finished cookie opens by switching the menu to the reward screen.
			GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.ChallengeReward;
		}
	}

	public void OpenFortunCookie()
	{
		long nNotificationTerm = 0;
		TimeSpan ts1;
		ts1 = new System.TimeSpan();
		string touchMessage = string.Empty;
		if(  GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.nID != 0)
		{
		    // The duration depends on the cookie type: Basic and Bronze get 180 minutes, Silver
		    // 480, Gold 720. A type with no case leaves CompleteTime as it was.
		    switch(GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.eType)
			{
			case LJCSVFortuneCookie.E_TYPE.Basic:
				CompleteTime = System.DateTime.Now.AddMinutes(180);
				touchMessage = Localization.Get("challenge_reward_desc_basic");
				break;
			case LJCSVFortuneCookie.E_TYPE.Bronze:
				CompleteTime = System.DateTime.Now.AddMinutes(180);
				touchMessage = Localization.Get("challenge_reward_desc_bronze");
				break;
			case LJCSVFortuneCookie.E_TYPE.Silver:
				CompleteTime = System.DateTime.Now.AddMinutes(480);
				touchMessage = Localization.Get("challenge_reward_desc_silver");
				break;
			case LJCSVFortuneCookie.E_TYPE.Gold:
				CompleteTime = System.DateTime.Now.AddMinutes(720);
				touchMessage = Localization.Get("challenge_reward_desc_gold");
				break;
			}
			// The end time is stored on the user so OnEnable can restore the countdown later.
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.dtEndTime = CompleteTime;
			ts1 = CompleteTime.Subtract(System.DateTime.Now);
			// Seconds until the end, rounded up, become the notification delay; for example,
			// 10799.4 becomes 10800.
			nNotificationTerm = Mathf.CeilToInt((float)ts1.TotalSeconds);
			// The returned ID is kept so the reward popup can remove this notification when the
			// reward is collected.
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.strNotificationID = 
				GSingletonMono<GVBNotificationManager>.Inst.Add(string.Empty,string.Empty, Localization.Get("flying_larva"),touchMessage,string.Empty, nNotificationTerm);
			m_eState = E_STATE.Open;
		}
	}
	/// <summary>
	/// One donut per started hour remaining: the hour component plus one. For example, 2 h 40 m
	/// costs 3 and 25 m costs 1.
	/// </summary>
	public int GetImmediateRewardUseDonut()
	{
		TimeSpan ts1;
		ts1 = CompleteTime.Subtract(DateTime.Now);
		return ts1.Hours+1;
	}

	public void Reset()
	{
		imgChest.gameObject.SetActive(true);
		// With CompleteTime set to now, a price computed after a reset comes out as 1.
		CompleteTime = DateTime.Now;
		remainTime.SetActive(false);
		rewardBox.gameObject.SetActive(false);
		m_eState = E_STATE.Empty;
		btnItem.SetActive(false);
		goImmediateInfo.SetActive(false);
		openMessage.SetActive(false);
	}

	void OnMessageBoxOKChallenge()
	{
		// Balance and price are computed again at confirm time, so the charge reflects the time
		// left when the player confirms.
		if( GSingletonMono<LJUserManager>.Inst.userInfo.nCash >= GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem>().GetImmediateRewardUseDonut())
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash -= GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem>().GetImmediateRewardUseDonut();
			// After charging, the menu moves to the reward screen and the dialog is hidden.
			GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.ChallengeReward;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(false,GUIBase.E_SHOW_TYPE.Hide);
		}
		else 
		{
			// Without enough donuts, the dialog is closed by deactivating its GameObject rather
			// than through Show.
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().gameObject.SetActive(false);
		}
	}
}
