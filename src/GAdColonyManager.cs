/*
 * Wraps the AdColony plugin: zones are registered under game-side keys with AddZone, Init then
 * configures the SDK with the registered zone ids, and Show plays an ad by key. While the
 * behaviour is enabled it listens to the SDK's video events. A video start freezes Time.timeScale
 * and mutes the AudioListener, and a finish restores both. The one callback handed to Show is kept
 * in m_onShowAd. It is called with true when the ad cannot be shown, and later from the finish and
 * reward events with an error flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GAdColonyManager : GSingletonMono<GAdColonyManager>
{                
	public const string version = "1.1";
	
	public enum ADCVideoZoneType
	{
        None		= 0,
        Interstitial,
        V4VC
    };
	
	public class ADCVideoZone
	{
		public string zoneId = string.Empty;
		public ADCVideoZoneType zoneType;

		public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
		{
			zoneId = newZoneId;
			zoneType = newVideoZoneType;
		}
	};

	/// <summary>
	/// Keyed by the caller's zone key, not the SDK zone id; Dictionary.Add in AddZone throws on a
	/// duplicate key.
	/// </summary>
	private Dictionary<string, ADCVideoZone> m_hashVideoZones = new Dictionary<string, ADCVideoZone>();

	public	delegate void	funcShowAd( bool error );
	private funcShowAd		m_onShowAd;
	private float			m_fSoundVolume;
	
	void OnEnable()
	{
		AdColony.OnVideoStarted += OnVideoStarted;
		AdColony.OnVideoFinished += OnVideoFinished;
		AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;
		AdColony.OnV4VCResult += OnV4VCResult;
		AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
	}
	
	void OnDisable()
	{
		AdColony.OnVideoStarted -= OnVideoStarted;
		AdColony.OnVideoFinished -= OnVideoFinished;
		AdColony.OnVideoFinishedWithInfo -= OnVideoFinishedWithInfo;
		AdColony.OnV4VCResult -= OnV4VCResult;
		AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
	}
	
	/// <summary>
	/// Only zones already added are passed to AdColony.Configure, so every AddZone must come first;
	/// with no zones an empty id array is sent.
	/// </summary>
	public void Init(string appID)
	{
		string[] ids = new string[m_hashVideoZones.Count];
		int i = 0;

		foreach (KeyValuePair<string, ADCVideoZone> pair in m_hashVideoZones)
		{
			ids[i] = pair.Value.zoneId;
			i++;
		}

		AdColony.Configure(version, appID, ids );
	}
	
	public void	AddZone(string zoneKey, string zoneID, ADCVideoZoneType videoZoneType)
	{
		m_hashVideoZones.Add(zoneKey, new ADCVideoZone(zoneID, videoZoneType));
	}
	
	//비디오 사용가능 확인
	public bool IsReady(string zoneKey)
	{
		ADCVideoZone videoZone = null;
		if(m_hashVideoZones.TryGetValue(zoneKey, out videoZone) == false)
		{
			return false;
		}
		return AdColony.IsVideoAvailable(videoZone.zoneId);
	}

	//동영상을 보여주는 함수(ZoneId text, showV4VCBeforePlay - 4만 기입, showPopUpAfter - 4만 기입)
	public bool Show(string zoneKey
					, funcShowAd onShowAd
					, bool offerV4VCBeforePlay = false
					, bool showPopUpAfter = false)
	{
		ADCVideoZone videoZone = null;
		
		bool isError = true;
		// Stored before any check and replaces the callback of an earlier Show, so later finish
		// and reward events report to the latest caller.
		m_onShowAd = onShowAd;
		// An unknown key, an unavailable video or a zone of type None leaves isError true, so the
		// callback fires at once with true and Show returns false.
		if(m_hashVideoZones.TryGetValue(zoneKey, out videoZone) == true && AdColony.IsVideoAvailable(videoZone.zoneId) == true)
		{
			switch(videoZone.zoneType)
			{
			case ADCVideoZoneType.Interstitial:
				AdColony.ShowVideoAd(videoZone.zoneId);
				isError = false;
				break;
			case ADCVideoZoneType.V4VC:
				// offerV4VCBeforePlay chooses OfferV4VC over ShowV4VC; showPopUpAfter goes to
				// either.
				if (offerV4VCBeforePlay == true)
				{
	                AdColony.OfferV4VC(showPopUpAfter, videoZone.zoneId);
				}
				else
				{
                	AdColony.ShowV4VC(showPopUpAfter, videoZone.zoneId);
				}
				isError = false;
				break;
			}
		}
		
		if(true == isError && null != m_onShowAd)
		{
			m_onShowAd(isError);
		}
		
		return !isError;
	}
	
	void Pause()
	{
		Time.timeScale = 0;
		// The volume is saved before muting so Resume can put the same level back.
		m_fSoundVolume = AudioListener.volume;
		AudioListener.volume = 0;
	}
	
	void Resume()
	{
		Time.timeScale = 1;
		AudioListener.volume = m_fSoundVolume;
	}
	
	//비디오가 재생시 사용됨
	//비디오 사용 끝난후의 처리를 넣어주면됨. ex)게임 시간의 정지, 배경 음악 플레이 시간 정지 등등
	void OnVideoStarted()
	{
		Pause();
	}
	
	//비디오가 끝나면 실행되는 함수
	void OnVideoFinished(bool adWasShown) {
		GC.Collect();
		
		Resume();
		
		// 강제로 처리
		// 비정상적인 종료시 리턴되지 않는 경우가 발생하므로 처리
		if(null != m_onShowAd)
		{
			m_onShowAd(false);
		}
	}
	
	//인터스킬이 끝나면 실행됨, https://github.com/AdColony/AdColony-Unity-SDK/wiki/In-App-Purchase-Support-(IAP),-(iOS-Only)에서 자세한 내용을 볼수 있음!
	void OnVideoFinishedWithInfo(AdColonyAd ad)
	{
		if (ad.iapEnabled)
		{
            AdColony.NotifyIAPComplete("ProductID", "TransactionID", null, 0.0, 1); //참고 사이트 확인                                
		}
		
		Resume();
		
		// 강제로 처리
		// 비정상적인 종료시 리턴되지 않는 경우가 발생하므로 처리
		if(null != m_onShowAd)
		{
			m_onShowAd(false);
		}
	}
	
	//V4VC 나 동영상 사용시 서버를 통해 광고 보상이 지급된후 실행
	void OnV4VCResult(bool success, string name, int amount)
	{
		if(null != m_onShowAd)
		{
			// The callback's flag means error, so a successful reward is reported as false.
			m_onShowAd(!success);
		}	
	}
	
	void OnAdAvailabilityChange(bool avail, string zoneId)
	{            
	}                               
}
