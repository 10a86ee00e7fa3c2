/*
 * Runs the play scene. Start sets up the stage with the user's upgrade status and shows the
 * in-game panels for the current mode. Update turns taps into jumps and Escape into pause or
 * result navigation. OnApplicationPause shows the pause panel when the app resumes mid-game,
 * unless an ad is on screen.
 */
using UnityEngine;

public class LJScenePlay : MonoBehaviour
{
	// The mode's extra HUD: the rank panel for Survival, the reward panel for the floor-reward modes.
	enum MODE_TYPE { Survival = 0, LimitDist = 2, LimitTime = 3 }

	private void Start()
	{
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log( "connect", "Play");

		if( GSingletonMono<LJUserManager>.Inst.bFirstTimePlay == false ) {
			GSingletonMono<GIgawManager>.Inst.firstTimeExperience("Play");
			GSingletonMono<LJUserManager>.Inst.bFirstTimePlay = true;
		}

		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";

		// A selected character ID of 0 falls back to character 2 before the stage is set up.
		if( GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID == 0 ) {
			GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = 2;
		}

		GSingletonMono<LJStageManager>.Inst.Init( LJStatus.zero , GSingletonMono<LJUserManager>.Inst.GetUpgradeStatus() );

		GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show( false , GUIBase.E_SHOW_TYPE.Hide );
        GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show( false , GUIBase.E_SHOW_TYPE.Hide );
        GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngamePassive>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<LJUserManager>.Inst.rank.isChange = false;
		// Modes other than 0, 2 and 3 get neither extra panel.
		if( GSingletonMono<LJStageManager>.Inst.mode ==  (int)MODE_TYPE.Survival ) {
			GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRank>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
		} else if( GSingletonMono<LJStageManager>.Inst.mode == (int)MODE_TYPE.LimitDist 
            || GSingletonMono<LJStageManager>.Inst.mode == (int)MODE_TYPE.LimitTime ) {
			GSingletonMono<GUIManager>.Inst.Get<LJUIIngameModeReward>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
		}

		// The retention event name is the current mode string with _start appended, so a mode
		// string X logs X_start.
		GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_start" , GSingletonMono<LJStageManager>.Inst.strCurrnetMode) );
	}

	private void Update()
	{
		// F1 also uses the mouse position for the check below.
		if( Input.GetKeyDown( KeyCode.F1 ) || Input.GetMouseButtonDown(0) ) {
			if( GInputManager.IsCheckNGUIEvent() == false ) {
				// viewport with rect 체크
				Vector3 v = Camera.main.ScreenToViewportPoint( Input.mousePosition );
				if( 0.0f <= v.x && 1.0f >= v.x && 0.0f <= v.y && 1.0f >= v.y ) {
					GSingletonMono<LJStageManager>.Inst.Jump();
				}
			}
		}

		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			// After game over, Escape closes the message box, shop or relay panel, whichever is
			// found first, and returns; if none is shown it acts for the current result screen. In
			// any other stage state, Escape toggles the pause panel.
			if( GSingletonMono<LJStageManager>.Inst.state == LJStageManager.E_STATE.GameOver ) {
				if( GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().isShow ) {
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show( false , GUIBase.E_SHOW_TYPE.Hide );
					return ;
				}

				if( GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow ) {
					GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show( false , GUIBase.E_SHOW_TYPE.Hide );
					return ;
				}

				if( GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().isShow ) {
					GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().ResultNext();
					return ;
				}

				switch( GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState ) {
				case LJUIResult.E_ResultState.ChallengeComplete:
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().OnCLickTab();
					break;
				case LJUIResult.E_ResultState.NewRecord:
					GSingletonMono<GUIManager>.Inst.Get<LJUIResultNewRecord>().OnClickTab();
					break;
				case LJUIResult.E_ResultState.OpenRandomBox:
					GSingletonMono<GUIManager>.Inst.Get<LJUIResultRandomBox>().OnCLickTab();
					break;
				case LJUIResult.E_ResultState.RankChange:
					GSingletonMono<GUIManager>.Inst.Get<LJUIResultRankChange>().OnClickOk();
					break;
				case LJUIResult.E_ResultState.Result:
					GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().OnClickHome();
					break;
				}
			} else {
				GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show( !GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().isShow , GUIBase.E_SHOW_TYPE.Hide );
			}
		}
	}

	private void OnApplicationPause( bool pause )
	{
		// Only resume is handled. Returning from an ad is left to the ad flow, and a game that is
		// not over is paused so play does not restart at once.
		if( pause == false ) {
			if( GSingletonMono<LJAdsManager>.Inst.isShow == true ) {
				return ;
			}

			if( GSingletonMono<LJStageManager>.Inst.state != LJStageManager.E_STATE.GameOver ) {
				GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
			}
		}
	}
}
