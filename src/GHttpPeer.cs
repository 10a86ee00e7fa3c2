using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GHttpPeer : MonoBehaviour 
{
	public	delegate bool func(WWW www);
	/// <summary>
	/// Returning false counts as a failed attempt and sends the request again until the total is
	/// used up.
	/// </summary>
	protected func			m_SuccessCB		= null;		// 리턴 false 시 한번 더 수행 됨.
	protected func			m_FailedCB		= null;

	protected	WWWForm		m_wForm		= null;			// form data
	protected	WWW			m_www		= null;			// http data
	protected	Coroutine	m_coWaiting	= null;			// response waiter
	protected	string		m_strURL	= string.Empty;	// URL
	protected	float		m_fTimeOut	= 30.0f;		// 타임 아웃.
	
	protected	bool		m_IsConnect			= false;
	protected	bool		m_IsRecv			= false;

	// 요청 횟수.
	protected	int			m_nRequestTotal		= 3;
	protected	int			m_nRequestCount		= 0;

	protected	System.DateTime m_dateResponse;

	public string		url
	{ 
		get { return m_strURL; }
		set { m_strURL = value; }
	}
	public bool			connect 
	{ 
		get { return (null != m_www); }
	}
	public int			requestcount
	{
		get { return m_nRequestTotal; }
		set { m_nRequestTotal = value; }
	}
	public float		timeout 
	{ 
		get { return m_fTimeOut; }
		set { m_fTimeOut = value; }
	}

	public bool			recv 
	{ 
		get { return m_IsRecv; }
	}

	void OnDestroy()
	{
		Reset();
	}

	public void Reset()
	{
		StopAllCoroutines();

		m_wForm					= null;
		m_www					= null;
		m_SuccessCB				= null;
		m_FailedCB				= null;
		m_strURL				= string.Empty;
		m_fTimeOut				= 30.0f;
		m_IsConnect				= false;
		m_IsRecv				= false;

		m_nRequestCount			= 0;

		// Deactivation stops this peer's coroutines; pooled peers stay inactive until reused.
		gameObject.SetActive(false);
	}

	public void Connect()
	{
		Connect(m_strURL);
	}

	public void Connect(string strURL)
	{
		m_dateResponse = System.DateTime.Now;

        if (m_IsRecv == false)
        {
            if (null != m_coWaiting) StopCoroutine(m_coWaiting);
        }
        m_IsRecv = false;
		
		// post
		if(null != m_wForm) {
			m_www = new WWW(strURL, m_wForm);
		}
		// get
		else {
			m_www = new WWW(strURL);
		}
		m_coWaiting = StartCoroutine( _WaitingForResponse(m_www, m_SuccessCB, m_FailedCB) );
	}

	public void SetCallback(func SuccessCB, func FailedCB)
	{
		m_SuccessCB = SuccessCB;
		m_FailedCB = FailedCB;
	}

	public WWWForm GetWForm()
	{
		// 없다면 새로 할당.
		if(null == m_wForm) {
			m_wForm = new WWWForm();
		}
		return m_wForm;
	}

	IEnumerator _WaitingForResponse(WWW www, func SuccessCB, func FailedCB)
	{
		float fTime = 0.0f;

		// 타임 아웃 사용시 ( 요청 횟수가 n-1 보다 작거나 같다. )
		if(0.0f <= m_fTimeOut && m_nRequestTotal - 1 >= m_nRequestCount) {
			// 수신 완료됐거나, 수신 시간이 지나지 않았거나.
			while (null != www && true == string.IsNullOrEmpty(www.error) && false == www.isDone) {
				fTime += Time.deltaTime;
				
				// 시간이 넘었다면 요청을 다시 시도 한다.
				if(fTime > m_fTimeOut) {
					m_nRequestCount++;

					// 수신 횟수를 채웠다면.
					if(m_nRequestTotal <= m_nRequestCount) {
						// 실패 콜백 호출.
						if(null != FailedCB) {
							FailedCB(www);
							FailedCB = null;
						}

						// 수신 마무리.
						m_IsRecv = true;
					} else{
						// Clearing m_www makes connect false so the manager resends on its next
						// Update.
						m_www = null;
					}

					// 요청 종료.
					www.Dispose();
					www = null;

					// yield 종료.
					StopAllCoroutines();
				}

				yield return null;
			}
		} 
		// 타임 아웃 사용 안할시.
		else {
			yield return www;
		}
		
		if(string.IsNullOrEmpty(www.error)) {
			if(null == SuccessCB || (null != SuccessCB && SuccessCB(www)) ) {
				m_IsRecv = true;
			} else {
				m_nRequestCount += 1;
				
				if(m_nRequestTotal <= m_nRequestCount) {
					// 실패 콜백 호출.
					if(null != FailedCB) {
						FailedCB(www);
						FailedCB = null;
					}

					// 통신 실패.
					GHttpManager.Inst.SendMessage("OnFailedCB");
					m_IsRecv = true;
				} else {
					m_www = null;
				}
			}
		} else {
			m_nRequestCount += 1;
			
			// 수신 횟수를 채웠다면.
			if(m_nRequestTotal <= m_nRequestCount) {
				// 실패 콜백 호출.
				if(null != FailedCB) {
					FailedCB(www);
					FailedCB = null;
				}

				// 통신 실패.
				GHttpManager.Inst.SendMessage("OnFailedCB");
				m_IsRecv = true;
			} else {
				// 재전송.
				m_www = null;
			}
		}

		// 요청 종료.
		if(null != www) {
			www.Dispose();
			www = null;
		}
	}
}
