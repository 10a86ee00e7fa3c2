using UnityEngine;
using System;

// 시간보상 수령 상태
public class LJUITimeRewardItem					: GUIBase
{
	//=============================================
	// public enum
	//=============================================

	public enum E_STATE
	{
		Empty,// 초기 상태 : 준비 완료 상태, 게임 최초 실행 하지 않은 유저
		Stand_by,//미사용
		Open,// 오픈 상태 : 대기
		Complete,// 완료 상태 : 오픈 가능
	}
	//=============================================
	// public variables
	//=============================================
	public	GameObject	remainTime;	// 남은 시간
	public	GameObject	openMessage;// 오픈 가능 메시지
	public UILabel		lbReminingTime;// 남은 시간 라벨

	public GameObject	btnItem;	// 컨테이너 버튼

	public GameObject	rewardBox;	// 컨테이너 아이템 이미지

	public int			nSlotIndex;

	//=============================================
	// private variables
	//=============================================

	// 현재 상태
	E_STATE	m_eState = E_STATE.Open;

	// 남은 시간
	float m_fReminingTime = 0.0f;

	DateTime OpenTime;
	DateTime CompleteTime;

	void Start()
	{
	}

	public override void OnEnable()
	{
		base.OnEnable();

		// 초기화
		if(!btnItem.activeInHierarchy)
		{
			btnItem.SetActive(true);
		}
		rewardBox.gameObject.SetActive(true);
		remainTime.SetActive(true);
		openMessage.SetActive(false);

		// dtOpenTime is the completion time. If it is already past, the state stays Open and the
		// next Update switches it to Complete.
		CompleteTime = GSingletonMono<LJUserManager>.Inst.timeReward.dtOpenTime;
		TimeSpan ts = (CompleteTime - DateTime.Now);
		if(ts.TotalSeconds > 0)
		{
			m_eState = E_STATE.Open;
			btnItem.SetActive(false);
			rewardBox.SetActive(true);
		}
	}

	void Update()
	{
		switch(m_eState)
		{
			case E_STATE.Open:
			//남은시간계산 + UI업데이트 
			TimeSpan ts = (CompleteTime - DateTime.Now);//완료시간 - 현재시간 
			// TimeSpan.Hours excludes whole days, so a 26-hour wait shows "02:00:00".
			lbReminingTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);

			// Local clock time is compared, so changing the device clock moves the countdown.
			if (ts.TotalSeconds <= 0)//완료 상태 체크 
			{ 
				m_eState = E_STATE.Complete; 
				btnItem.SetActive(true); 
				rewardBox.SetActive(true); 
			}
			break;
		// In Complete the same objects are set every frame.
		case E_STATE.Complete: 
			remainTime.SetActive(false);
			openMessage.SetActive(true);
			break;
		}
	}

	// 컨테이너 수령
	public void OnClickSlot()
	{
		// Taps open the reward menu only once the timer has completed.
		if (m_eState == E_STATE.Complete)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.TimeReward;
		}
	}

	public void SetTimeReward()
	{
		// The next reward is scheduled first, then its time is read, so the countdown uses the new
		// time.
		GSingletonMono<LJUserManager>.Inst.timeReward.SetTimeReward();

		this.CompleteTime = GSingletonMono<LJUserManager>.Inst.timeReward.dtOpenTime;

		m_eState = E_STATE.Open;
		remainTime.SetActive(true);
		btnItem.SetActive(false);
		openMessage.SetActive(false);
		rewardBox.SetActive(true);
	}
}
