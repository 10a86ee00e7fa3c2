/*
 * Drives the login scene by counting the startup tasks it starts against the callbacks that report
 * back, and moves to the lobby once the two match. Start resets user and storage state and
 * schedules OnInitSDK a moment later. OnInitSDK starts the game-service login, billing setup and,
 * when connected, Facebook data loads; each callback may add further tasks before counting itself
 * done. Update checks the counters each frame together with the delay and the storage wait flag.
 */
using UnityEngine;
using VoxelBusters.NativePlugins.LocalUser;

public class LJSceneLogin : MonoBehaviour
{
	public float delay;
	private float m_fTime = 0;
	
	/// <summary>
	/// m_nCompleteCount counts tasks finished and m_nMaxComplete counts tasks started; each start
	/// increments m_nMaxComplete before its callback can increment m_nCompleteCount.
	/// </summary>
	private int m_nCompleteCount = 0;
	private int m_nMaxComplete = 0;
	
	private bool m_IsLVLEnable = false;
	
	private void Start()
	{
		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
		GSingletonMono<GUIManager>.Inst.Get<LJUITitle>().Show( true, GUIBase.E_SHOW_TYPE.Destroy );
		
		GSingletonMono<LJUserManager>.Inst.Release();
		
		GSingletonMono<LJStorage>.Inst.isEnabled = false;
		GSingletonMono<LJStorage>.Inst.wait = true;
		
		m_IsLVLEnable = GLVLCheckManager.Inst.isEnabled;
		
		Invoke( "OnInitSDK" , 0.02f );
		
		if( GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin == false ) {
			GSingletonMono<GIgawManager>.Inst.firstTimeExperience("Login");
			GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin = true;
		}
	}
	
	public void Update()
	{
		m_fTime += Time.deltaTime;
		// Both counters start at 0, so the 0 < m_nMaxComplete test holds back the change until
		// OnInitSDK has run. enabled is cleared so the scene change is issued only once.
		if( 0 < m_nMaxComplete && m_nMaxComplete <= m_nCompleteCount && delay <= m_fTime && GSingletonMono<LJStorage>.Inst.wait == false ) {
			enabled = false;
			
			LJLoadingStageCSV.pause = true;
			
			GChangeScene.Run("SceneLobby", true);
		}
	}

	private void OnInitSDK()
	{
		m_nMaxComplete ++;
		
		if( !GSingletonMono<GVBGameServicesManager>.Inst.authenticated ) {
			// 구글플레이 서비스 로그인
			GSingletonMono<GVBGameServicesManager>.Inst.Login( new AuthenticationCompletion(OnGameServiceLoginCB) , 10f );
		}
		else {
			// When already authenticated, the callback runs at once; m_nMaxComplete was
			// incremented first, so this completion has a matching start.
			OnGameServiceLoginCB( true, null );
		}
		
		// 마켓 결제 인증
		if( m_IsLVLEnable == true ) {
			m_nMaxComplete ++;
			
			GSingletonMono<GVBBillingManager>.Inst.Init( new GVBBillingManager.funcInit(OnBillingInitCB) , 3f );
		}

		if( GSingletonMono<GFaceBookManager>.Inst.connected == true ) {
			GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(null);
            GSingletonMono<GFaceBookManager>.Inst.LoadFriend(null);
		}

	}
	
	public void OnBillingInitCB( bool success )
	{
		m_nCompleteCount ++;
	}
	
	public void OnGameServiceLoginCB( bool success, string error )
	{
		if( string.IsNullOrEmpty( error ) == false ) {
		}
		
		// local time 체크, 어시브먼트 로딩중에도 화면을 누를수 있도록 이쪽으로 이동
		GSingletonMono<LJStorage>.Inst.Load();
		
		if( success ) {
			// 업적 갱신
			m_nMaxComplete ++;
			
			GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievements( OnGameServiceCB );
			
			// 업적 텍스트
			m_nMaxComplete ++;
			
			GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievementDescriptions( OnGameServiceCB );
			
			if( GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin == false ) {
				GSingletonMono<GIgawManager>.Inst.firstTimeExperience("GameServiceLogin");
				GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin = true;
			}
		}
		
		// With LVL off at Start and a successful login, this method ends at 4 started and 1 done.
		// The LVL callback later adds one of each, and the two achievement loads and the billing
		// init each add a completion, ending at 5 of 5.
		if( m_IsLVLEnable == false ) {
				m_nMaxComplete ++;

				if( GLVLCheckManager.Inst.isEnabled ) {
					OnLVLCheckCB(false);
				} else {
					GLVLCheckManager.Inst.Process( new GLVLCheckManager.func(OnLVLCheckCB) );
				}
		}
		
		m_nCompleteCount ++;
	}

	public void OnGameServiceCB( bool error )
	{
		m_nCompleteCount ++;
	}

	private void OnLVLCheckCB( bool error )
	{
		// LVL OK 후 재시도
		m_nMaxComplete ++;
		
		GSingletonMono<GVBBillingManager>.Inst.Reset();
		GSingletonMono<GVBBillingManager>.Inst.Init( new GVBBillingManager.funcInit(OnBillingInitCB) , 3f );
		
		m_nCompleteCount ++;
	}

	private void OnMessageBoxGPGSYes()
	{
		GSingletonMono<GVBGameServicesManager>.Inst.Login( new AuthenticationCompletion(OnGameServiceLoginCB) , 0f );
	}
	
	private void OnMessageBoxGPGSNo()
	{
		// Loads storage and counts one completion without logging in.
		GSingletonMono<LJStorage>.Inst.Load();
		
		m_nCompleteCount ++;
	}
}
