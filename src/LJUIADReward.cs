/*
 * Shows the in-game ad reward. Each time the panel opens, it reads the reward for the InGameAD
 * place, grants it to the user and counts the amount up on a label. A coroutine moves the state
 * from Open to Get after one second, and a tap closes the panel only in Get. Hiding stops the
 * coroutines and releases the counting sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LJUIADReward : GUIBase
{
	public enum E_STATE
	{
		Open,
		Get,

		total
	}

	public GameObject	goRewardBox;
	public UISprite		spriteRewardIcon;
	public UILabel		labelCount;
	public GameObject	goReward;
	public UILabel		labelTap;

	public E_STATE eState = E_STATE.Open;
	
	private GSound m_gSound;
	private float m_fLongCount = 0;
	
	private LJCSVReward.S_DataItem data;
	
	public override void Show(bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide)
	{
		base.Show (IsShow, eType);

		if( IsShow == true ) {
			eState = E_STATE.Open;
			StartCoroutine( ChangeState() );

			UpdateInfo();
		} else {
			StopAllCoroutines();
			
			_ReleaseSound();
		}
	}

	public void UpdateInfo()
	{
		data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem( LJCSVReward.E_PLACE.InGameAD );
		
		goRewardBox.gameObject.SetActive(false);
		goReward.SetActive(true);
		if( data.eType == LJCSVReward.E_TYPE.Donut ) {
			spriteRewardIcon.spriteName = "ic_donut";
		} else if( data.eType == LJCSVReward.E_TYPE.Gold ) {
			spriteRewardIcon.spriteName = "ic_gold";
		} else {
			spriteRewardIcon.spriteName = GSingleton<LJCSVManager>.Inst.item.GetData(data.nItemID).strSprite;
		}

		// The reward is granted only in the Open state, which Show sets just before. A later
		// UpdateInfo call in the Get state refreshes the icon without granting again.
		if( eState == E_STATE.Open ) {
			if( data.eType == LJCSVReward.E_TYPE.Donut ) {
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
			} else if( data.eType == LJCSVReward.E_TYPE.Gold ) {
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;
				
				if( GSingletonMono<GVBGameServicesManager>.Inst.authenticated ) {
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress( LJCSVAchievements.E_TYPE.Coin_InGame , data.nAmount );
				}
			} else if( data.eType == LJCSVReward.E_TYPE.Item ) {
				GSingletonMono<LJUserManager>.Inst.UpdateItemAmount( data.nItemID , data.nAmount );
			}
		
			StartCoroutine( UpdateLabel( 0 , data.nAmount ) );
			labelTap.text = Localization.Get("tap_to_continue");
		}
	}
	
	public void OnCLickTab()
	{
		if( eState == E_STATE.Get ) {
			Show(false, E_SHOW_TYPE.Hide);
		}
	}
	
	private IEnumerator ChangeState()
	{
		yield return new WaitForSeconds( 1f );
		eState = E_STATE.Get;
	}
	
	private IEnumerator UpdateLabel( int nStartAmount , int nEndAmount )
	{
		if( 0 < m_fLongCount ) {
			yield return new WaitForSeconds( m_fLongCount );
		}
		
		float fTime = 0.0f;
		
		if( m_gSound == null ) {
			m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, tmCache , 0);
		}
		
		// Mathf.Lerp clamps its t to 1, and the loop runs until fTime passes 1, so the last frame
		// shows the full amount. Counting from 0 to 500 shows 250 at half a second.
		while( fTime <= 1.0f )
		{
			yield return null;
			fTime += Time.deltaTime;

			labelCount.text = Mathf.Lerp( nStartAmount , nEndAmount , fTime ).ToString("N0");
		}
		
		_ReleaseSound();
	}

	private void _ReleaseSound()
	{
		// The null check lets this run from both the end of the count-up and Show(false) without
		// removing the sound twice.
		if( m_gSound != null ) {
			GSingletonMono<GSoundManager>.Inst.Remove( m_gSound );
			m_gSound = null;
		}
	}
}
