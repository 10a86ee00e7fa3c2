/*
 * Runs the loading scene chosen by the static state, then switches to the static scene. In Loading
 * it hides the in-game UI and waits for stage CSV data. It pre-creates pooled instances of every
 * effect, background, wall, ground, obstacle, bullet and item prefab, stops their audio and hands
 * them back to the map pool for later play. It then pads the load to loadingTime. In Temp it
 * releases the stage managers, may show an interstitial ad, and changes scene without prewarming.
 * The dictionaries keyed by prefab path make each prefab warm up once, even when several CSV rows
 * share it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LJSceneLoading : MonoBehaviour {
	public enum E_STATE {
		Loading,	// 맨 첨 로딩.
		Temp,		// 임시 로딩.

		Total
	}

	#region const, static
	/// <summary>
	/// Both statics must be set before this scene starts: Start reads state, and both coroutines
	/// pass scene to GChangeScene.Run.
	/// </summary>
	public static string	scene;
	public static E_STATE	state					= E_STATE.Loading;
	/// <summary>
	/// Minimum length of the whole load in seconds, measured in unscaled time.
	/// </summary>
	public float loadingTime = 1.0f;

	List<string>									m_listBG		= new List<string>();
	Dictionary<string, LJCSVWall.S_Data>			m_hashWall		= new Dictionary<string, LJCSVWall.S_Data>();
	Dictionary<string, LJCSVGround.S_Data>			m_hashGround	= new Dictionary<string, LJCSVGround.S_Data>();
	Dictionary<string, LJCSVItemObject.S_Data>		m_hashItem		= new Dictionary<string, LJCSVItemObject.S_Data>();
	Dictionary<string, LJCSVObstacle.S_Data>		m_hashObstacle	= new Dictionary<string, LJCSVObstacle.S_Data>();
	Dictionary<string, LJCSVBullet.S_Data>			m_hashBullet	= new Dictionary<string, LJCSVBullet.S_Data>();
	List<GParticleManager.S_Data>					m_listParticle	= new List<GParticleManager.S_Data>();
	#endregion

	#region vars.
	/// <summary>
	/// Set by the ad callback to end the wait in OnRun.
	/// </summary>
	bool									m_IsAdClosed;
	/// <summary>
	/// Every pre-created object, handed back to the map pool near the end of OnLoading.
	/// </summary>
	List<GameObject>						m_listLoad	= new List<GameObject>();
	#endregion

	void	Start() {
		// Clears the character UI pool left from the previous scene before either path runs.
		LJObjCharacterUI.pool.Destroy();

		switch( state ) {
		case E_STATE.Loading:
			GSingletonMono<GUIManager>.Inst.Get<LJUILoading>().Show( true, GUIBase.E_SHOW_TYPE.Hide );

			StartCoroutine( OnLoading() );
			break;
		case E_STATE.Temp:
			// 각 Manager 릴리즈.
			GSingletonMono<LJBuffManager>.Inst.Release();
			GSingletonMono<LJStageManager>.Inst.Release();
			GSingletonMono<LJMap>.Inst.Release();
			GSingletonMono<GParticleManager>.Inst.Release();

			GSingletonMono<GUIManager>.Inst.Get<LJUIBlank>().Show( true, GUIBase.E_SHOW_TYPE.Hide );

			StartCoroutine( OnRun() );
			break;
		}
	}

	/// <summary> _StopSound 함수
	/// <para> - 주석: 사운드가 비정상적으로 나오는 경우가 있어서 특별히 추가함. </para>
	/// </summary>
	void	_StopSound( GameObject go ) {
		AudioSource			aud;
		AudioSource[]		arrAud		= go.GetComponentsInChildren<AudioSource>();

		// Only sources returned by GetComponentsInChildren are stopped, which by default leaves
		// out inactive children.
		for( int i = 0 ; i < arrAud.Length ; i++ ) {
			aud		= arrAud[i];

			aud.Stop();
		}
	}

	IEnumerator OnRun() {
		yield return new WaitForEndOfFrame();
		// Random.Range with ints excludes the upper bound, so 25 of the values 0 to 99 (0 to 24)
		// lead to an ad.
		if( 25 > Random.Range( 0, 100 ) ) { // 25% 확률
			yield return new WaitForEndOfFrame();

			m_IsAdClosed		= false;
			GSingletonMono<GAdmobManager>.Inst.ShowInterstitial( OnAdmobInterstitialCB );
			// Polls once per frame until OnAdmobInterstitialCB sets the flag.
			while( false == m_IsAdClosed ) {
				yield return null;
			}
		}
		GChangeScene.Run( scene, true );
	}

	#region Loading
	IEnumerator	OnLoading() {
		// Start time in unscaled seconds, so a changed timeScale does not stretch the minimum load
		// time.
		float	fOldTime			= Time.unscaledTime;
		bool	IsLoadedStageCSV	= GSingleton<LJCSVManager>.Inst.IsLoadedStage( GSingletonMono<LJStageManager>.Inst.mode );

		LJObjCharacterUI.pool.Destroy();

		if( IsLoadedStageCSV ) {
			// An already loaded stage uses delay count 1, a stage still loading uses 5; pause is
			// cleared here and set again once the stage data is ready.
			LJLoadingStageCSV.delayCount	= 1;
		}
		else {
			LJLoadingStageCSV.delayCount	= 5;
		}
		LJLoadingStageCSV.pause			= false;

		// Hides the in-game texts and panels before the loading work begins.
		GSingletonMono<GUIManager>.Inst.Get<LJUITextBalloon>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextCoins>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextFever>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextFly>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextGhost>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextMagnet>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextMegaJump>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextReady>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextRevival>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextShield>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextSpeedUp>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextSlow>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextSuperJump>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUITextHurryup>().Show( false, GUIBase.E_SHOW_TYPE.Hide );

		GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRank>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameModeReward>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIPauseCount>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIResultNewRecord>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIResultRandomBox>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIResultRankChange>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIRival>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameModeReward>().Show( false, GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngamePassive>().Show( false, GUIBase.E_SHOW_TYPE.Hide );

		#region 수업
		// Each yield return null gives one frame back to Unity, which spreads the loading work
		// across several frames.
		yield return null;

		#region 랜덤박스
		GSingletonMono<LJStageManager>.Inst.MakeRandomBoxTable();
		#endregion

		#region 유저 정보
		GSingletonMono<LJUserManager>.Inst.SetRank();
		#endregion

		#region 맵 - 1
		GSingletonMono<LJMap>.Inst.enabled	= false;
		GSingletonMono<LJStageManager>.Inst.dataPlayMode	= GSingleton<LJCSVManager>.Inst.playMode.GetData( GSingletonMono<LJStageManager>.Inst.mode );
		#endregion

		#region 이펙트
		Object[]	effect	= Resources.LoadAll<Object>( "Prefabs/Effect" );
		for( int i = 0 ; i < effect.Length ; i++ ) {
			// Each effect prefab is spawned under the map's transform and kept in m_listParticle
			// so it can be handed back to the particle manager near the end.
			GParticleManager.S_Data		stParticle	= GSingletonMono<GParticleManager>.Inst.Add( string.Format( "Prefabs/Effect/{0}", effect[i].name ), GSingletonMono<LJMap>.Inst.tmCache );
			_StopSound( stParticle.go );
			m_listParticle.Add( stParticle );
		}
		#endregion
		#endregion

		#region 오브젝트
		yield return null;
		GSingletonMono<LJStageManager>.Inst.LoadObject();
		#endregion

		#region CSV 로딩 대기.
		if( false == IsLoadedStageCSV ) {
			// Waits only when the stage data was missing at the start, checking again once per
			// frame.
			while( false == GSingleton<LJCSVManager>.Inst.IsLoadedStage( GSingletonMono<LJStageManager>.Inst.mode ) ) {
				yield return null;
			}
		}
		// pause is set only after the stage data is confirmed loaded.
		LJLoadingStageCSV.pause			= true;
		#endregion

		#region 맵 - 2

		// 배경
		foreach( KeyValuePair<int, List<LJCSVMap.S_Data>> it in GSingleton<LJCSVManager>.Inst.map.hashData[GSingletonMono<LJStageManager>.Inst.mode] ) {
			for( int i = 0, iMax = it.Value.Count ; i < iMax ; i++ ) {
				if( true == string.IsNullOrEmpty( it.Value[i].strBG ) ) {
					continue;
				}

				if( false == m_listBG.Contains( it.Value[i].strBG ) ) {
					m_listBG.Add( it.Value[i].strBG );
				}
			}
		}

		for( int i = 0, iMax = m_listBG.Count ; i < iMax ; i++ ) {
			// One instance per background name and theme index; e.g. 4 names and nThemeCount 3
			// give 12.
			for( int j = 0 ; j < GSingletonMono<LJStageManager>.Inst.dataPlayMode.nThemeCount ; j++ ) {
				LJMapBG		obj	= LJMapBG.Create( m_listBG[i], j );
				if( null != obj ) {
					obj.enabled		= false;
					_StopSound( obj.gameObject );
					m_listLoad.Add( obj.gameObject );
				}
			}
		}
		m_listBG.Clear();

		yield return null;
		#endregion

		#region 벽
		foreach( KeyValuePair<int, LJCSVWall.S_Data> it in GSingleton<LJCSVManager>.Inst.wall.hashData ) {
			if( false == m_hashWall.ContainsKey( it.Value.strPrefab ) ) {
				m_hashWall.Add( it.Value.strPrefab, it.Value );
			}
		}

		foreach( KeyValuePair<string, LJCSVWall.S_Data> it in m_hashWall ) {
			// Themed walls get five instances per theme index, the others five in total; e.g.
			// nThemeCount 3 gives 15 instances of a themed wall.
			int		nLoop	= ( true == it.Value.IsTheme ) ? GSingletonMono<LJStageManager>.Inst.dataPlayMode.nThemeCount : 1;

			for( int i = 0 ; i < nLoop ; i ++ ) {
				for( int j = 0 ; j < 5 ; j++ ) {
					LJObjMapWall	obj	= LJObjMapWall.Create( it.Value.strPrefab, it.Value.IsTheme, i );
					if( null != obj ) {
						obj.enabled		= false;
						_StopSound( obj.gameObject );
						m_listLoad.Add( obj.gameObject );
					}
				}
			}
		}
		m_hashWall.Clear();

		yield return null;
		#endregion

		#region 땅
		foreach( KeyValuePair<int, LJCSVGround.S_Data> it in GSingleton<LJCSVManager>.Inst.ground.hashData ) {
			if( false == m_hashGround.ContainsKey( it.Value.strPrefab ) ) {
				m_hashGround.Add( it.Value.strPrefab, it.Value );
			}
		}

		foreach( KeyValuePair<string, LJCSVGround.S_Data> it in m_hashGround ) {
			int		nLoop	= ( true == it.Value.IsTheme ) ? GSingletonMono<LJStageManager>.Inst.dataPlayMode.nThemeCount : 1;

			for( int i = 0 ; i < nLoop ; i ++ ) {
				for( int j = 0 ; j < 8 ; j++ ) {
					LJObjMapGround	obj	= LJObjMapGround.Create( it.Value.strPrefab, it.Value.IsTheme, i );
					// A null result stops only the current theme's batch of eight; the outer loop
					// still tries the next theme.
					if( null == obj ) {
						break;
					}
					obj.enabled		= false;
					_StopSound( obj.gameObject );
					m_listLoad.Add( obj.gameObject );
				}
			}
		}
		m_hashGround.Clear();

		for( int i = 0 ; i < 3 ; i++ ) {
			// Three ground marks are also pre-created, directly under the map's transform.
			m_listLoad.Add( LJMapGroundMark.Create( GSingletonMono<LJMap>.Inst.tmCache ).gameObject );
		}
		yield return null;
		#endregion

		#region 장애물
		foreach( KeyValuePair<int, LJCSVObstacle.S_Data> it in GSingleton<LJCSVManager>.Inst.obstacle.hashData ) {
			if( false == m_hashObstacle.ContainsKey( it.Value.strPrefab ) ) {
				m_hashObstacle.Add( it.Value.strPrefab, it.Value );
			}
		}

		foreach( KeyValuePair<string, LJCSVObstacle.S_Data> it in m_hashObstacle ) {
			for( int i = 0 ; i < 5 ; i++ ) {
				// Up to five instances per obstacle prefab; a null result ends that prefab's loop.
				LJObjObstacle	obj	= LJObjObstacle.Create( it.Value );
				if( null == obj ) {
					break;
				}

				_StopSound( obj.gameObject );
				m_listLoad.Add( obj.gameObject );
				Destroy( obj );
			}
		}
		m_hashObstacle.Clear();

		yield return null;
		#endregion

		#region 불렛
		foreach( KeyValuePair<int, LJCSVBullet.S_Data> it in GSingleton<LJCSVManager>.Inst.bullet.hashData ) {
			if( false == m_hashBullet.ContainsKey( it.Value.strPrefab ) ) {
				m_hashBullet.Add( it.Value.strPrefab, it.Value );
			}
		}

		// Bullets are created at the origin facing +z, with a default-constructed obstacle row and
		// a last argument of 0, up to four per bullet prefab.
		LJCSVObstacle.S_Data	stCSVObstacle	= new LJCSVObstacle.S_Data();
		foreach( KeyValuePair<string, LJCSVBullet.S_Data> it in m_hashBullet ) {
			for( int i = 0 ; i < 4 ; i++ ) {
				LJObjObstacleBullet	obj	= LJObjObstacleBullet.Create( it.Value, Vector3.zero, Vector3.forward, stCSVObstacle, 0 );
				if( null == obj ) {
					break;
				}

				_StopSound( obj.gameObject );
				m_listLoad.Add( obj.gameObject );
				Destroy( obj );
			}
		}
		m_hashBullet.Clear();

		yield return null;
		#endregion 

		#region 아이템
		foreach( KeyValuePair<int, LJCSVItemObject.S_Data> it in GSingleton<LJCSVManager>.Inst.itemObject.hashData ) {
			if( false == m_hashItem.ContainsKey( it.Value.strPrefab ) ) {
				m_hashItem.Add( it.Value.strPrefab, it.Value );
			}
		}

		foreach( KeyValuePair<string, LJCSVItemObject.S_Data> it in m_hashItem ) {
			int		nLoop	= 0;
			// Instance counts by item type: one random box, two of each fruit and ten of any other
			// item.
			switch( it.Value.eType ) {
			case LJCSVItemObject.E_TYPE.RandomBox:
				nLoop	= 1;
				break;
			case LJCSVItemObject.E_TYPE.Fruit:
				nLoop	= 2;
				break;
			default:
				nLoop	= 10;
				break;
			}

			for( int i = 0 ; i < nLoop ; i++ ) {
				LJObjItem	obj	= LJObjItem.Create( it.Value.nID, 0, Vector3.zero, Vector3.zero );
				if( null == obj ) {
					break;
				}
				obj.enabled		= false;

				_StopSound( obj.gameObject );
				m_listLoad.Add( obj.gameObject );
			}
		}
		m_hashItem.Clear();

		yield return null;
		#endregion 

		#region 이펙트 재쿨링.
		// Hands the prewarmed effects back to the particle manager after all other objects have
		// been created.
		for( int i = 0, iMax = m_listParticle.Count ; i < iMax ; i++ ) {
			GSingletonMono<GParticleManager>.Inst.Remove( m_listParticle[i] );
		}
		m_listParticle.Clear();

		yield return null;
		#endregion

		#region 하이어라키 정리.
		for( int i = 0, iMax = m_listLoad.Count ; i < iMax ; i++ ) {
			// Every pre-created object goes back to the map pool under the map's transform, ready
			// for the stage to take again.
			GSingletonMono<LJMap>.Inst.pool.Remove( m_listLoad[i], GSingletonMono<LJMap>.Inst.tmCache );
		}
		yield return null;
		#endregion

		#region 가비지 컬렉터
		// Collects the garbage left by the creation work before the scene change.
		GGC.gc();
		yield return null;
		#endregion

		#region 1초
		// Pads the load to loadingTime; e.g. 1.0 s with 0.4 s elapsed waits 0.6 s, while 1.3 s
		// elapsed gives a negative value and no wait.
		float	fLeftTime	= loadingTime - ( Time.unscaledTime - fOldTime );

		if( 0f < fLeftTime ) {
			yield return new WaitForSeconds( fLeftTime );
		}

		GChangeScene.Run( scene, false );

		yield return null;
		#endregion 

	}
	#endregion

	void	OnAdmobInterstitialCB( bool error ) {
		// Set whatever the error flag says, so a failed ad still ends the wait in OnRun.
		m_IsAdClosed		= true;
	}
}
