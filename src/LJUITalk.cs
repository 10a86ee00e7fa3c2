/*
 * Shows a talk dialog that types its lines out one character at a time. Setting id loads that
 * talk's lines and goes back to the first one. Show(true) starts typing the current line and hides
 * the next marker. OnClickNext either finishes a line that is still typing or moves on, and past
 * the last line it hides the dialog. The next marker appears once a line is fully shown.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//#################################################
// LJUITalk
//#################################################
public class LJUITalk						: GUIBase
{
	//=============================================
	// delegate implementation
	//=============================================
	public delegate void			func();
	/// <summary>
	/// Runs once when a click moves past a line that has finished typing, then is cleared, so a
	/// callback fires for a single advance only.
	/// </summary>
	public			func			onNextCallback
	{
		get;
		set;
	}

	//=============================================
	// public Constant variables
	//=============================================

	//=============================================
	// public variables
	//=============================================
	public UILabel					uiLabelText;
	public GameObject				goNext;

	//=============================================
	// private variables
	//=============================================
	int								m_nID;
	List<LJCSVTalk.S_Data>			m_listData;
	int								m_nSel;
	/// <summary>
	/// Set only while a line is being typed, so OnClickNext can tell whether to finish the line or
	/// advance.
	/// </summary>
	Coroutine						m_coroutine;
	string							m_strText = string.Empty;

	//=============================================
	// properties
	//=============================================
	/// <summary>Property = int</summary>
	/// <param name="id">int</param>
	public int id
	{
		get{ return m_nID; }
		set
		{
			if(value != m_nID)
			{
				m_nID = value;
				m_listData = GSingleton<LJCSVManager>.Inst.talk.GetData(m_nID);
			}
			// The same talk assigned again starts from its first line.
			m_nSel = 0;
		}
	}

	//=============================================
	// public GUIBase implementation
	//=============================================
	public override void			Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if(true == IsShow)
		{
			_UpdateText();
			goNext.SetActive(false);
		}
	}

	//=============================================
	// public event
	//=============================================
	/// <summary>OnClickNext</summary>
	public void				OnClickNext()
	{
		{
			if(null != m_coroutine)
			{
				_EndText();
				return;
			}

			m_nSel++;

			// With 3 lines, a click on the third makes m_nSel 3, so the dialog hides instead of
			// reading past the end of the list.
			if(m_listData.Count <= m_nSel)
			{
				Show(false, GUIBase.E_SHOW_TYPE.Hide);
			}
			else
			{
				_UpdateText();
			}

			if(null != onNextCallback)
			{
				onNextCallback();
				onNextCallback = null;
			}
		}
	}

	//=============================================
	// private event
	//=============================================
	void				_UpdateText()
	{
		uiLabelText.text = string.Empty;
		m_strText = m_listData[m_nSel].strText;
		m_coroutine = StartCoroutine(OnPlay());
	}

	/// <summary>OnPlay</summary>
	IEnumerator			OnPlay()
	{
		float fTime = 0.0f;
		for(int i=0; i<m_strText.Length; i++)
		{
			uiLabelText.text += m_strText[i];

			// Each character waits until more than 0.02 seconds of unscaled time have passed, so
			// typing still runs when the time scale is zero.
			while(0.02f >= fTime)
			{
				fTime += Time.unscaledDeltaTime;
				yield return null;
			}
			fTime = 0.0f;
		}

		// m_coroutine is still set at this point, so _EndText stops it and clears it.
		_EndText();
	}

	/// <summary>_EndText</summary>
	void				_EndText()
	{
		uiLabelText.text = m_strText;
		goNext.SetActive(true);

		if(null != m_coroutine)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
	}
}
