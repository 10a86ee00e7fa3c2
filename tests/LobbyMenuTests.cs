// Lobby menus driven through the player as a user would: ranks, achievements, Facebook, options,
// unlock notices, tips, Back and quit.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyMenuTests
{
	static T Get<T>() where T : GUIBase { return GSingletonMono<GUIManager>.Inst.Get<T>(); }

	static LJUserManager user { get { return GSingletonMono<LJUserManager>.Inst; } }

	static bool Shown<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().Any(c => c.gameObject.activeInHierarchy);
	}

	static void NoException(PlayerSession s)
	{
		Assert.DoesNotContain("Exception", s.output);
	}

	// A session in the lobby; the engine's random numbers start alike whatever ran before.
	static PlayerSession Lobby(string strData = null)
	{
		PlayerSession s = new PlayerSession(strData);
		Random.InitState(7);
		s.ToLobby();
		return s;
	}

	// The shown rank rows, top first: "<medal or number> <name> <floor>".
	static string[] RankRows()
	{
		return Object.FindObjectsOfType<LJUIRankItem>().Where(r => r.gameObject.activeInHierarchy).OrderBy(r => r.m_nRank)
			.Select(r => (r.spriteRank.enabled ? r.spriteRank.spriteName : r.labelRank.text) + " " + r.labelNickName.text + " " + r.labelFloor.text).ToArray();
	}

	// Whether an obstacle stands on the floor nUp above the character's, within fRange of it across.
	static bool Near(int nUp, float fRange)
	{
		Transform tm = GSingletonMono<LJStageManager>.Inst.objChar.transform;
		int nFloor = GSingletonMono<LJMap>.Inst.floorNow + nUp;
		return Object.FindObjectsOfType<LJObjObstacle>().Any(o => o.gameObject.activeInHierarchy && o.floorID == nFloor && Mathf.Abs(o.transform.position.x - tm.position.x) < fRange);
	}

	// One classic run as a player plays it: talks clicked through, a tap to jump when the floor above is
	// clear or an obstacle is close, up to nTarget floors; then no more taps until the fall ends the run.
	// Back in the lobby, the floor reached.
	static int PlayRun(PlayerSession s, int nTarget)
	{
		s.Run("click LJUIMenu.OnClickStart", "wait 5");
		for (int i = 0; i < 40 && (!Shown<LJUIIngame>() || null == GSingletonMono<LJStageManager>.Inst.objChar); i++)
			s.Run("wait 0.5");
		for (int i = 0; i < 3000 && GSingletonMono<LJMap>.Inst.floorNow < nTarget && !Shown<LJUIRelay>(); i++)
		{
			if (Shown<LJUITalk>()) s.Run("click LJUITalk.OnClickNext", "wait 0.2");
			else if (GSingletonMono<LJStageManager>.Inst.objChar.state == LJObjChar.E_STATE.Moving && (Near(0, 1.5f) || !Near(1, 1.5f))) s.Run("tap", "wait 0.05");
			else s.Run("wait 0.05");
		}
		// Then a jump onto an obstacle ends it sooner than the fall.
		for (int i = 0; i < 1500 && !Shown<LJUIRelay>() && !Shown<LJUIResultNewRecord>() && !Shown<LJUIResult>(); i++)
			s.Run(GSingletonMono<LJStageManager>.Inst.objChar.state == LJObjChar.E_STATE.Moving && Near(1, 0.5f) ? "tap" : "wait 0.05");
		for (int i = 0; i < 30 && !Shown<LJUIResultNewRecord>() && !Shown<LJUIResult>(); i++)
			s.Run("wait 0.5");
		int nFloor = GSingletonMono<LJMap>.Inst.floorNow;
		// The result chain's panels, each tapped on, up to the plain result.
		for (int i = 0; i < 10 && !Shown<LJUIResult>(); i++)
		{
			if (Shown<LJUIResultNewRecord>()) s.Run("click LJUIResultNewRecord.OnClickTab");
			else if (Shown<LJUIResultRandomBox>()) s.Run("click LJUIResultRandomBox.OnCLickTab");
			else if (Shown<LJUIResultRankChange>()) s.Run("click LJUIResultRankChange.OnClickOk");
			else if (Shown<LJUIChallengeComplete>()) s.Run("click LJUIChallengeComplete.OnCLickTab");
			s.Run("wait 1.5");
		}
		s.Run("click LJUIResult.OnClickHome", "wait 8");
		Assert.Contains("[Scene] SceneLobby", s.output.Substring(s.output.LastIndexOf("[Scene] ScenePlay")));
		return nFloor;
	}

	//-------------------------------------------------------------------------------
	// Ranks and leaderboards
	//-------------------------------------------------------------------------------
	[Fact]
	public void RankListsThePlayerAmongFriendsByBestFloor()
	{
		using PlayerSession s = Lobby();
		s.Run("click LJUIMenu.OnClickRanking", "wait 1");
		Assert.Equal(new[] { "no1 Bobo 80", "no2 Mimi 30", "no3 Me 0" }, RankRows());
		Assert.True(Get<LJUIRank>().goConnect.activeSelf, "the connect row shows while Facebook is not connected");

		Assert.Contains("[GameServices] leaderboard lb_mode_normal: best 0", s.Run("click LJUIRank.OnClickLeaderBoard", "wait 0.5"));
		s.Run("click LJUIRank.OnClickAll", "click LJUIRank.OnClickClose", "wait 1");
		Assert.False(Shown<LJUIRank>());
		Assert.Equal(LJUIMenu.E_MENU.Total, Get<LJUIMenu>().eMenu);

		// After a run of 35 floors the player passes Mimi; the platform leaderboard has the best floor.
		int nFloor = 0;
		for (int i = 0; i < 3 && nFloor < 31; i++)
			nFloor = System.Math.Max(nFloor, PlayRun(s, 35));
		Assert.InRange(nFloor, 31, 79);
		s.Run("click LJUIMenu.OnClickRanking", "wait 1");
		Assert.Equal(new[] { "no1 Bobo 80", "no2 Me " + nFloor, "no3 Mimi 30" }, RankRows());
		Assert.Contains("leaderboard lb_mode_normal: best " + nFloor, s.Run("click LJUIRank.OnClickLeaderBoard", "wait 0.5"));
		s.Run("click LJUIRank.OnClickClose", "wait 1");

		// The lobby's crown for another mode opens that mode's leaderboard.
		s.Run("click LJUIMenu.OnClikNext", "wait 1");
		Assert.True(Get<LJUIMenu>().goLeaderBoard.activeSelf);
		Assert.Contains("[GameServices] leaderboard lb_mode_time: best 0", s.Run("click LJUIMenu.OnClickLeaderBoard", "wait 0.5"));
		NoException(s);
	}

	//-------------------------------------------------------------------------------
	// Achievements
	//-------------------------------------------------------------------------------
	[Fact]
	public void ARunAdvancesAchievementsAndTheScreenCountsThem()
	{
		using PlayerSession s = Lobby();
		Assert.Contains("[GameServices] achievements: 0 completed", s.Run("click LJUIMenuSub.OnClickAchieve", "wait 0.5"));

		int nFloor = PlayRun(s, 22);
		int nGold = user.userInfo.nGold - LJConfig.INIT_GOLD;
		LJAchievementsManager ach = GSingletonMono<LJAchievementsManager>.Inst;
		Assert.Equal(1, ach.GetProgress(LJCSVAchievements.E_TYPE.Play));
		Assert.Equal(nFloor, ach.GetProgress(LJCSVAchievements.E_TYPE.MaxFloor));
		Assert.Equal(nGold, ach.GetProgress(LJCSVAchievements.E_TYPE.Coin_InGame));
		Assert.Contains("[GameServices] achievement ach_play_1 completed", s.output);
		Assert.Contains("[GameServices] achievement ach_floor_20 completed", s.output);
		Assert.Equal(nGold >= 100, s.output.Contains("achievement ach_coin_100 completed"));
		int nDone = nGold >= 100 ? 3 : 2;
		Assert.Contains("achievements: " + nDone + " completed", s.Run("click LJUIMenuSub.OnClickAchieve", "wait 0.5"));

		// A second, shorter run: plays and coins add up, the best floor stays; what is complete is not reported again.
		int nCut = s.output.Length;
		PlayRun(s, 3);
		Assert.Equal(2, ach.GetProgress(LJCSVAchievements.E_TYPE.Play));
		Assert.Equal(nFloor, ach.GetProgress(LJCSVAchievements.E_TYPE.MaxFloor));
		Assert.Equal(user.userInfo.nGold - LJConfig.INIT_GOLD, ach.GetProgress(LJCSVAchievements.E_TYPE.Coin_InGame));
		Assert.DoesNotContain("ach_play_1 completed", s.output.Substring(nCut));
		Assert.DoesNotContain("ach_floor_20 completed", s.output.Substring(nCut));
		NoException(s);
	}

	//-------------------------------------------------------------------------------
	// Facebook
	//-------------------------------------------------------------------------------
	[Fact]
	public void FacebookConnectsFromOptionsAndDisconnects()
	{
		using PlayerSession s = Lobby();
		s.Run("click LJUIMenuSub.OnClickOption", "wait 1");
		Assert.Equal("Log in", s.Screen("LJUIOption")["listLabel2"]);

		// The prompt's Cancel leaves it unconnected.
		s.Run("click LJUIOption.OnClickFaceBook", "wait 0.5");
		Assert.True(Shown<LJUIFacebookAlarm>());
		s.Run("click LJUIFacebookAlarm.OnClickCancel", "wait 0.5");
		Assert.False(Shown<LJUIFacebookAlarm>());
		Assert.False(GSingletonMono<GFaceBookManager>.Inst.connected);

		// OK: signed in, the notice slides in and leaves after 2 s, the button reads Log out, the cat is selected.
		s.Run("click LJUIOption.OnClickFaceBook", "click LJUIFacebookAlarm.OnClickOK", "wait 0.5");
		Assert.Contains("[Facebook] signed in as local player", s.output);
		Assert.Contains("[IGAWorks] retention fb_connect", s.output);
		Assert.True(Shown<LJUIFaceBookLog>());
		Assert.True(Get<LJUIFaceBookLog>().goLogin.activeSelf);
		Assert.False(Shown<LJUIWait>());
		Assert.Equal("Log out", s.Screen("LJUIOption")["listLabel2"]);
		Assert.Equal(3, user.userInfo.nSelCharID);
		s.Run("wait 4");
		Assert.False(Shown<LJUIFaceBookLog>());

		// Again: signed out, the logout notice, which its close button hides.
		s.Run("click LJUIOption.OnClickFaceBook", "wait 0.5");
		Assert.False(GSingletonMono<GFaceBookManager>.Inst.connected);
		Assert.Equal("Log in", s.Screen("LJUIOption")["listLabel2"]);
		Assert.True(Get<LJUIFaceBookLog>().goLogout.activeSelf);
		s.Run("click LJUIFaceBookLog.OnClickClose", "wait 0.1");
		Assert.False(Shown<LJUIFaceBookLog>());

		// Offline, no prompt: the network notice.
		s.Run("offline", "click LJUIOption.OnClickFaceBook", "wait 0.5");
		Assert.False(Shown<LJUIFacebookAlarm>());
		Assert.Equal("Network is not connected.", s.Screen("LJUIMessageBox")["uiLabelContents"]);
		NoException(s);
	}

	[Fact]
	public void FacebookFromCharactersSelectsTheCatAndFromRanksAddsThePlayerByName()
	{
		using PlayerSession s = Lobby();
		// A tap on the cat's card centres it; it shows the Facebook button, whose sign-in selects it.
		s.Run("click LJUIMenu.OnClickCharacter", "wait 1");
		List<UICenterOnClick> listCard = Object.FindObjectsOfType<UICenterOnClick>().Where(c => c.gameObject.activeInHierarchy).ToList();
		s.Run("click UICenterOnClick#" + listCard.FindIndex(c => c.GetComponent<LJUICharacterItem>()?.data.nID == 3) + ".OnClick", "wait 1.5");
		LJUICharacter character = Get<LJUICharacter>();
		Assert.Equal(3, character.selectID);
		Assert.Equal(LJUICharacter.E_ButtonState.FaceBook, character.btnState);
		Assert.Equal(LJConfig.INIT_CHARID, user.userInfo.nSelCharID);
		s.Run("click LJUICharacter.OnClickFaceBook", "click LJUIFacebookAlarm.OnClickOK", "wait 1");
		Assert.True(GSingletonMono<GFaceBookManager>.Inst.connected);
		Assert.True(user.HasCharacter((int)LJCSVCharacter.E_ID.Angler));
		Assert.Equal((int)LJCSVCharacter.E_ID.Angler, user.userInfo.nSelCharID);
		Assert.Equal(LJUICharacter.E_ButtonState.Selected, character.btnState);
		Assert.True(Shown<LJUIFaceBookLog>());
		s.Run("click LJUICharacter.OnclickClose", "wait 0.5");

		// Signed out in the options, then in from the ranks' connect row: offline first, the network notice.
		s.Run("click LJUIMenuSub.OnClickOption", "wait 1", "click LJUIOption.OnClickFaceBook", "wait 0.5", "click LJUIOption.OnClickClose", "wait 0.5");
		Assert.False(GSingletonMono<GFaceBookManager>.Inst.connected);
		s.Run("click LJUIMenu.OnClickRanking", "wait 1");
		Assert.True(Get<LJUIRank>().goConnect.activeSelf);
		s.Run("offline", "click LJUIRank.OnClickConnetFaceBook", "wait 0.5");
		Assert.False(Shown<LJUIFacebookAlarm>());
		Assert.Equal("Network is not connected.", s.Screen("LJUIMessageBox")["uiLabelContents"]);
		s.Run("click LJUIMessageBox.OnClickOK", "online", "click LJUIRank.OnClickConnetFaceBook", "click LJUIFacebookAlarm.OnClickOK", "wait 1");
		Assert.True(GSingletonMono<GFaceBookManager>.Inst.connected);
		Assert.Contains("[Facebook] score 0", s.output);
		Assert.Equal(new[] { "no1 Bobo 80", "no2 Mimi 30", "no3 Local Player 0" }, RankRows());
		Assert.False(Get<LJUIRank>().goConnect.activeSelf);
		Assert.False(Shown<LJUILoadingCircle>());
		// Connected already: the row's button does nothing.
		s.Run("click LJUIRank.OnClickConnetFaceBook", "wait 0.5");
		Assert.False(Shown<LJUIFacebookAlarm>());
		NoException(s);
	}

	//-------------------------------------------------------------------------------
	// Options
	//-------------------------------------------------------------------------------
	[Fact]
	public void OptionsSwitchSoundRelocaliseAndOpenThePages()
	{
		try { _Options(); }
		// The language and the volume are the process's (the loader reads the language once): the sessions
		// after this one start in English, with sound.
		finally { Localization.language = "English"; AudioListener.volume = 1f; }
	}

	void _Options()
	{
		using PlayerSession s = Lobby();
		s.Run("click LJUIMenuSub.OnClickOption", "wait 1");
		Assert.Equal("On", s.Screen("LJUIOption")["listLabel0"]);
		s.Run("click LJUIOption.OnClickMusic");
		Assert.Equal("Off", s.Screen("LJUIOption")["listLabel0"]);
		Assert.Equal(0f, AudioListener.volume);
		s.Run("click LJUIOption.OnClickMusic");
		Assert.Equal("On", s.Screen("LJUIOption")["listLabel0"]);
		Assert.Equal(1f, AudioListener.volume);
		s.Run("click LJUIOption.OnClickEffect");
		Assert.Equal("Off", s.Screen("LJUIOption")["listLabel1"]);
		Assert.Equal(1f, AudioListener.volume);

		// Japanese: the picker opens and closes, the labels here and on the menu are translated again.
		s.Run("click LJUIOption.OnClickLanguage");
		Assert.True(Get<LJUIOption>().goLanguage.activeSelf);
		s.Run("click LJUIOption.OnClickLanguageSelect 2");
		Assert.False(Get<LJUIOption>().goLanguage.activeSelf);
		Dictionary<string, string> option = s.Screen("LJUIOption");
		Assert.Equal("日本語", option["labelLanguage"]);
		Assert.Equal("オン", option["listLabel0"]);
		Assert.Equal("クラシック", s.Screen("LJUIMenu")["uiLabelStart"]);
		// Korean, after the picker was closed without a choice.
		s.Run("click LJUIOption.OnClickLanguage", "click LJUIOption.OnClickCloseLanguage");
		Assert.False(Get<LJUIOption>().goLanguage.activeSelf);
		Assert.Equal("日本語", s.Screen("LJUIOption")["labelLanguage"]);
		s.Run("click LJUIOption.OnClickLanguage", "click LJUIOption.OnClickLanguageSelect 0");
		Assert.Equal("한국어", s.Screen("LJUIOption")["labelLanguage"]);
		Assert.Equal("로그인", s.Screen("LJUIOption")["listLabel2"]);

		string strOut = s.Run("click LJUIOption.OnClickAgrement", "click LJUIOption.OnClickPolicy");
		Assert.Equal(2, strOut.Split('\n').Count(l => l == "[Application] OpenURL http://forum.example/legal_policy.html"));
		s.Run("click LJUIOption.OnClickClose", "wait 0.5");
		Assert.False(Shown<LJUIOption>());
		NoException(s);

		// The language and the sound are the install's: a later start keeps them.
		s.Run("click LJUIMenuSub.OnClickOption", "wait 1", "click LJUIOption.OnClickMusic");
		using PlayerSession s2 = Lobby(s.dataPath);
		s2.Run("click LJUIMenuSub.OnClickOption", "wait 1");
		Assert.Equal("Korean", PlayerPrefs.GetString("Language"));
		Assert.Equal("Off", s2.Screen("LJUIOption")["listLabel0"]);
		s2.Run("click LJUIOption.OnClickLanguage", "click LJUIOption.OnClickLanguageSelect 1", "click LJUIOption.OnClickMusic");
		Assert.Equal("Log in", s2.Screen("LJUIOption")["listLabel2"]);
		Assert.Equal(1f, AudioListener.volume);
		NoException(s2);
	}

	[Fact]
	public void ResetAccountReturnsToTheLoginWithANewPlayer()
	{
		using PlayerSession s = Lobby();
		int nFloor = PlayRun(s, 5);
		s.Run("click LJUIMenuSub.OnClickOption", "wait 1", "click LJUIOption.OnClickFaceBook", "click LJUIFacebookAlarm.OnClickOK", "wait 1");
		Assert.Equal(nFloor.ToString(), s.Screen("LJUIBestScore")["uiLabelScore"]);
		Assert.NotEqual("1,000", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal(3, user.userInfo.nSelCharID);
		// A chest won as the daily mission's last fruit grants it: its notification waits beside the free gift's.
		user.fortuneCookie.SetFortuneCookie();

		int nCut = s.output.Length;
		s.Run("click LJUIOption.OnClickResetAccount", "wait 1");
		string strReset = s.output.Substring(nCut);
		Assert.Contains("[GameServices] signed out", strReset);
		Assert.Contains("[Facebook] signed out", strReset);
		Assert.Contains("[Scene] SceneLogin", strReset);
		s.Run("wait 15");
		Assert.Contains("[Scene] SceneLobby", s.output.Substring(nCut));
		Assert.Equal("0", s.Screen("LJUIBestScore")["uiLabelScore"]);
		Assert.Equal("1,000", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal(LJConfig.INIT_CHARID, user.userInfo.nSelCharID);
		Assert.Equal(0, GSingletonMono<LJAchievementsManager>.Inst.GetProgress(LJCSVAchievements.E_TYPE.Play));
		// The old player's notifications are gone: only the new player's free gift is scheduled.
		string[] arrNotification = System.IO.File.ReadAllLines(System.IO.Path.Combine(s.dataPath, "notifications.txt"));
		Assert.Equal(new[] { user.timeReward.strNotificationID + "\tLarva Climb: Your free gift is ready!" }, arrNotification.Select(l => l.Split(" @ ")[0]));
		NoException(s);

		// Saved so: a later start has the new player too.
		using PlayerSession s2 = Lobby(s.dataPath);
		Assert.Equal("0", s2.Screen("LJUIBestScore")["uiLabelScore"]);
		Assert.Equal("1,000", s2.Screen("LJUIState")["labelJelly"]);
		NoException(s2);
	}

	//-------------------------------------------------------------------------------
	// Unlock notices and tips
	//-------------------------------------------------------------------------------
	// The shown unlock notices one at a time, each taken there by "move to"; their texts in the order shown.
	static List<string> TakeNotices(PlayerSession s)
	{
		List<string> listSeen = new List<string>();
		for (int i = 0; i < 8 && Shown<LJUILimit>(); i++)
		{
			Dictionary<string, string> limit = s.Screen("LJUILimit");
			string strText = limit.ContainsKey("uiLabelMode") ? limit["uiLabelMode"] : limit["uiLabelName"];
			listSeen.Add(strText);
			LJUIMenu.E_MENU eMenu = Get<LJUIMenu>().eMenu;
			// Back on the silver pipe works as "next": marked seen, it moves on without going there.
			bool IsBack = "Silver Pipe unlocked!" == strText;
			s.Run(IsBack ? "key Escape" : "click LJUILimit.OnclickMoveTo", "wait 0.5");
			if (IsBack)
			{
				Assert.True(user.HasBoostUnlock(5));
				Assert.Equal(eMenu, Get<LJUIMenu>().eMenu);
				continue;
			}
			switch (strText)
			{
			case "Bomb Bug unlocked!":
				Assert.True(user.HasModeUnlock(3));
				Assert.Equal(LJUIMenu.E_MENU.Total, Get<LJUIMenu>().eMenu);
				Assert.Equal("Bomb Bug", s.Screen("LJUIMenu")["uiLabelStart"]);
				break;
			case "Mega Jump unlocked!":
				Assert.True(user.HasUpgradeUnlock(8));
				Assert.Equal(LJUIMenu.E_MENU.Booster, Get<LJUIMenu>().eMenu);
				Assert.Equal(LJUIBooster.E_BoosterType.Upgrade, Get<LJUIBooster>().eBoostType);
				break;
			case "Green unlocked!":
				Assert.True(user.HasCharUnlock(5));
				Assert.Equal(LJUIMenu.E_MENU.Character, Get<LJUIMenu>().eMenu);
				break;
			case "Green Pipe unlocked!":
				Assert.True(user.HasBoostUnlock(4));
				Assert.Equal(LJUIMenu.E_MENU.Booster, Get<LJUIMenu>().eMenu);
				Assert.Equal(LJUIBooster.E_BoosterType.Booster, Get<LJUIBooster>().eBoostType);
				break;
			}
		}
		return listSeen;
	}

	[Fact]
	public void UnlockNoticesFollowARunAndTakeThePlayerThere()
	{
		using PlayerSession s = Lobby();
		Assert.False(Shown<LJUILimit>());
		// Runs up to 50 floors in all and a best of 30 or more (but under 60).
		List<string> listSeen = new List<string>();
		for (int i = 0; i < 4 && user.totalScore.nFloor < 50; i++)
		{
			PlayRun(s, 52 - user.totalScore.nFloor);
			listSeen.AddRange(TakeNotices(s));
		}
		Assert.InRange(user.highScore.GetFloor(0), 30, 59);
		Assert.False(Shown<LJUILimit>());
		Assert.Equal(new[] { "Bomb Bug unlocked!", "Green Pipe unlocked!", "Green unlocked!", "Mega Jump unlocked!", "Silver Pipe unlocked!" }, listSeen.OrderBy(t => t).ToArray());
		NoException(s);

		// Announced once: the next start shows none.
		using PlayerSession s2 = Lobby(s.dataPath);
		Assert.False(Shown<LJUILimit>());
		NoException(s2);
	}

	[Fact]
	public void TipsOpenOnTheFirstPageAndClose()
	{
		using PlayerSession s = Lobby();
		s.Run("click LJUIMenuSub.OnClickTip", "wait 0.5");
		Assert.True(Shown<LJUITip>());
		LJUITip tip = Get<LJUITip>();
		Assert.Equal(0, tip.nCurrentPage);
		Assert.True(tip.arrTipPageItem[0].IsShowPage());
		Assert.False(tip.arrTipPageItem[1].IsShowPage());
		s.Run("click LJUITip.OnClose", "wait 0.5");
		Assert.False(Shown<LJUITip>());
		NoException(s);
	}

	//-------------------------------------------------------------------------------
	// Back and quit
	//-------------------------------------------------------------------------------
	[Fact]
	public void BackClosesPopupsThenMenusThenAsksToQuit()
	{
		using PlayerSession s = Lobby();
		// The shop, the tips and the language picker over the options: one Back each, then the options, then the quit box.
		s.Run("click LJUIMenuSub.OnClickOption", "wait 1", "click LJUIOption.OnClickLanguage", "click LJUIMenuSub.OnClickTip", "click LJUIMenuSub.OnClickFree", "wait 0.5");
		s.Run("key Escape");
		Assert.False(Shown<LJUIShop>());
		Assert.True(Shown<LJUITip>());
		s.Run("key Escape");
		Assert.False(Shown<LJUITip>());
		Assert.True(Get<LJUIOption>().goLanguage.activeSelf);
		s.Run("key Escape");
		Assert.False(Get<LJUIOption>().goLanguage.activeSelf);
		Assert.True(Shown<LJUIOption>());
		s.Run("key Escape");
		Assert.False(Shown<LJUIOption>());
		Assert.Null(s.Screen("LJUIMessageBox"));
		s.Run("key Escape");
		Assert.Equal("Quit the game?", s.Screen("LJUIMessageBox")["uiLabelContents"]);

		// Cancel keeps the game; Back over the box closes it; OK quits.
		s.Run("click LJUIMessageBox.OnClickCancel", "wait 0.5");
		Assert.Null(s.Screen("LJUIMessageBox"));
		s.Run("key Escape", "key Escape");
		Assert.Null(s.Screen("LJUIMessageBox"));
		Assert.False(EngineLoop.quitRequested);

		// The Facebook prompt over the ranks closes first; the ranks stay while the friends load.
		s.Run("click LJUIMenu.OnClickRanking", "wait 1", "click LJUIRank.OnClickConnetFaceBook", "key Escape");
		Assert.False(Shown<LJUIFacebookAlarm>());
		Assert.False(GSingletonMono<GFaceBookManager>.Inst.connected);
		s.Run("click LJUIRank.OnClickConnetFaceBook", "click LJUIFacebookAlarm.OnClickOK");
		Assert.True(Shown<LJUILoadingCircle>());
		s.Run("key Escape");
		Assert.True(Shown<LJUIRank>());
		s.Run("wait 3", "key Escape");
		Assert.False(Shown<LJUIRank>());

		s.Run("key Escape");
		string strOut = s.Run("click LJUIMessageBox.OnClickOK");
		Assert.Contains("[Application] Quit", strOut);
		Assert.True(EngineLoop.quitRequested);
		NoException(s);
	}
}
