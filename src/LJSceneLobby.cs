/*
 * Sets up the lobby scene when it loads and handles its per-frame input. Start resets global
 * state, shows the lobby panels, sets up a daily challenge when none is active, and requests a
 * one-time notice placement. Update routes the Escape key to whichever panel is on top and moves
 * pending offerwall currency into the user's gold. Awake publishes the instance through Inst
 * before Start runs. The static g_menuState lets a value set before the scene loads choose the
 * opening menu.
 */
using UnityEngine;


public class LJSceneLobby : MonoBehaviour
{
	// Singleton
	private static LJSceneLobby g_Inst = null;
	
	/// <summary>
	/// Read once in Start. Only Booster is copied to the menu, after which it is reset to Total so
	/// a later lobby load opens normally; any other value is left as it is and ignored.
	/// </summary>
	public static LJUIMenu.E_MENU g_menuState = LJUIMenu.E_MENU.Total;

	// Instance
	public static LJSceneLobby Inst { get { return g_Inst; } }
	

	public void Start()
	{
		// Time.timeScale is global and outlives scene changes, so it is set back to normal speed
		// here whatever a previous scene left it at.
		Time.timeScale = 1;

		// analytics
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log( "connect", "Lobby");
		
		// The flag is set right after the event, so the first-time event fires only while
		// bFirstTimeLobby is still false.
		if( GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby == false ) {
			GSingletonMono<GIgawManager>.Inst.firstTimeExperience("Lobby");
			GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby = true;
		}

		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenuSub>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIState>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUIBestScore>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
		GSingletonMono<GUIManager>.Inst.Get<LJUILimit>().Show( true , GUIBase.E_SHOW_TYPE.Hide );

		if (g_menuState == LJUIMenu.E_MENU.Booster) {
			GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = g_menuState;
			g_menuState = LJUIMenu.E_MENU.Total;
		}
		// An ID of 0 means no mission is set, so a new one is taken from the daily mission table
		// and the fruit collection index starts over at 0.
		if( GSingletonMono<LJUserManager>.Inst.challenge.data.nID == 0 ) {
			GSingletonMono<LJUserManager>.Inst.challenge.SetMission( GSingleton<LJCSVManager>.Inst.dailyMission.GetID() );
			GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex = 0;
		
			// Five fruit slots are filled on each of the three panels, and slots past the
			// mission's item count get -1. With nMissionitemCount 3, slots 0-2 get the IDs of
			// listItem 0-2 and slots 3-4 get -1.
			for( int nIndex = 0 ; nIndex < 5 ; ++nIndex ) {
				if( nIndex < GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount ) {
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit( nIndex , GSingletonMono<LJUserManager>.Inst.challenge.listItem[nIndex].nID );	
					GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit( nIndex , GSingletonMono<LJUserManager>.Inst.challenge.listItem[nIndex].nID );	
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit( nIndex , GSingletonMono<LJUserManager>.Inst.challenge.listItem[nIndex].nID );	
				}
				else {
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit( nIndex , -1 );
					GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit( nIndex , -1 );
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit( nIndex , -1 );
				}
			}
		
			GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetTimelabel();
		}
		
		// A challenge left in the gain_fortunecookie state is moved to complete once a fortune
		// cookie with a nonzero ID is held.
		if( GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.nID != 0 && GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie ) {
			GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.complete;
		}

		// todayADFirstShow is cleared only on the day's first login, so later lobby visits that
		// day do not reset it.
		if( GSingletonMono<LJUserManager>.Inst.isFirstLoginToday ) {
			GSingletonMono<LJUserManager>.Inst.todayADFirstShow = false;
		}

		GSingletonMono<LJStorage>.Inst.isEnabled = true;

		// m_IsNotice is static and keeps its value across scene loads, so the notice placement is
		// requested only on the first lobby Start of the process.
		if( m_IsNotice ) {
			GSingletonMono<GTapJoyManager>.Inst.ShowPlacement("Notice",null);
			m_IsNotice = false;
		}
	}
	
	private static bool m_IsNotice = true;

	private void Update()
	{
		// Escape closes the topmost overlay first, checked in this order: message box, limit, ad
		// reward, shop, Facebook alarm, tip. Only when none of them is shown does it act on the
		// current menu.
		if( Input.GetKeyDown(KeyCode.Escape) ) {
			if( GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().isShow ) {
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show( false , GUIBase.E_SHOW_TYPE.Hide );
			}
			else if( GSingletonMono<GUIManager>.Inst.Get<LJUILimit>().isShow ) {
				GSingletonMono<GUIManager>.Inst.Get<LJUILimit>().OnClickNextClear();
			}
			else if( GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().isShow ) {
				// Calling the tab handler and then Show(false) closes the panel in any state,
				// because OnCLickTab alone hides it only once it has reached Get.
				GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().OnCLickTab();
				GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().Show(false , GUIBase.E_SHOW_TYPE.Hide );
			}
			else if( GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow ) {
				GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show( false , GUIBase.E_SHOW_TYPE.Hide );
			}
			else if( GSingletonMono<GUIManager>.Inst.Get<LJUIFacebookAlarm>().isShow ) {
				GSingletonMono<GUIManager>.Inst.Get<LJUIFacebookAlarm>().OnClickCancel();
			}
			else if( GSingletonMono<GUIManager>.Inst.Get<LJUITip>().isShow ) {
				GSingletonMono<GUIManager>.Inst.Get<LJUITip>().Show( false , GUIBase.E_SHOW_TYPE.Hide );
			}
			else {
				switch( GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu ) {
				// At the top-level menu, Escape asks to quit: the message box is set up as
				// QuitCancel and its OK button calls OnMessageBoxOKExit.
				case LJUIMenu.E_MENU.Total:
					
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().callbackOK				= OnMessageBoxOKExit;
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type						= LJUIMessageBox.E_TYPE.QuitCancel;
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text		= Localization.Get("messagebox");
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text		= Localization.Get("quit_desc");
					GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show( true , GUIBase.E_SHOW_TYPE.Hide );
					break;
				case LJUIMenu.E_MENU.Option:
					// An open language panel is closed first, and a second Escape returns to the
					// top menu.
					if( GSingletonMono<GUIManager>.Inst.Get<LJUIOption>().goLanguage.activeSelf ) {
						GSingletonMono<GUIManager>.Inst.Get<LJUIOption>().goLanguage.SetActive(false);		
					} else {
						GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
					}
					break;
				case LJUIMenu.E_MENU.Rank:
					// Back navigation is held while the loading circle is shown.
					if( GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().isShow == false ) {
						GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
					}
					break;
				case LJUIMenu.E_MENU.ChallengeReward:
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeReward>().OnCLickTab();
					GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
					break;
				case LJUIMenu.E_MENU.TimeReward:
					GSingletonMono<GUIManager>.Inst.Get<LJUITimeReward>().OnCLickTab();
					GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
					break;
				default:
					GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
					break;
				}
			}
		}		
		
		// Pending offerwall currency is moved into gold: the balance is added, the same amount is
		// spent on the service, and the local balance is zeroed so the next frame does not add it
		// again. A balance of 0 or less does nothing.
		if( GSingletonMono<GTapJoyManager>.Inst.reqCurrency == true ) {
			if( 0 < GSingletonMono<GTapJoyManager>.Inst.currencyBalance ) {
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += GSingletonMono<GTapJoyManager>.Inst.currencyBalance;
				GSingletonMono<GTapJoyManager>.Inst.SpendCurrency( GSingletonMono<GTapJoyManager>.Inst.currencyBalance );
				GSingletonMono<GTapJoyManager>.Inst.currencyBalance = 0;
			}
		}
	}
	
	public Transform tmParentChar;
	
	private void Awake()
	{
		// Set in Awake so Inst is valid before any Start runs, including this scene's own.
		g_Inst = this;
	}
	
	public void OnMessageBoxOKExit()
	{
		Application.Quit();
	}
}
