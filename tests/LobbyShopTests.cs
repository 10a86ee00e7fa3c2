using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The lobby's shop (billing), free items, daily challenge, fortune-cookie chest and time reward, and
// the automatic jobs around them (Tapjoy, the interstitial home, notifications, analytics, the daily
// reset), driven through the player from the program's start. The chest and time-reward timers read
// DateTime.Now, so a test reaches "hours later" by moving the time stored in the save between two
// starts, as a player coming back later would find it.
public class LobbyShopTests
{
	static LJUserManager User { get { return GSingletonMono<LJUserManager>.Inst; } }
	static T UI<T>() where T : GUIBase { return GSingletonMono<GUIManager>.Inst.Get<T>(); }

	static PlayerSession Lobby(string strData = null)
	{
		PlayerSession s = new PlayerSession(strData);
		s.ToLobby();
		return s;
	}

	static void NoFault(PlayerSession s)
	{
		Assert.DoesNotContain("[Exception]", s.output);
		Assert.DoesNotContain("\n? ", "\n" + s.output);
	}

	// Rewrites one saved value between two starts; the next start reads it back.
	static void EditSave(string strData, string strKey, Func<string, string> edit)
	{
		Application.persistentDataPath = strData;
		GCryptPlayerPrefs.SetString(strKey, edit(GCryptPlayerPrefs.GetString(strKey)));
		GCryptPlayerPrefs.Save();
	}

	// The saved time reward or chest with its time moved to a given offset from now.
	static void MoveSavedTime(string strData, string strKey, int nField, TimeSpan offset)
	{
		EditSave(strData, strKey, v => { string[] a = v.Split('@'); a[nField] = DateTime.Now.Add(offset).ToString(); return string.Join("@", a); });
	}

	// Clicks the shown T that matches, by the index the player's "click Type#n" gives it.
	static string Click<T>(PlayerSession s, Func<T, bool> match, string strMethod) where T : Component
	{
		List<T> list = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToList();
		int n = list.FindIndex(x => match(x));
		Assert.True(n >= 0, typeof(T).Name + " not shown");
		return s.Run("click " + typeof(T).Name + "#" + n + "." + strMethod, "wait 0.2");
	}

	// Each shown screen of a type, as the `screen` command prints it.
	static List<string> Screens(PlayerSession s, string strType)
	{
		return s.Run("screen").Split('\n').Where(l => l.StartsWith("[Screen] " + strType + ":")).ToList();
	}

	static string Label(PlayerSession s, string strType, string strLabel)
	{
		Dictionary<string, string> screen = s.Screen(strType);
		return null == screen ? null : screen.GetValueOrDefault(strLabel);
	}

	// The amounts of the shop items shown.
	static IEnumerable<string> Values(PlayerSession s)
	{
		return Screens(s, "LJUIShopItem").Select(l => l.Split("labelValue=")[1].Split(" | ")[0]);
	}

	// A cookie won by the daily mission, as the last fruit's pick-up grants it (LJObjItemFruit.GetItem).
	static string WinCookie(PlayerSession s)
	{
		int nStart = s.output.Length;
		User.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie;
		User.fortuneCookie.SetFortuneCookie();
		s.Run("wait 0.1");
		return s.output.Substring(nStart);
	}

	//---------------------------------------------------------------------------------------------
	// Shop

	[Fact]
	public void ShopTabsShowTheirPagesAndPaidItemsStayDisabledWithoutLicence()
	{
		using PlayerSession s = Lobby();
		string strOut = s.Run("click LJUIState.OnClickJewel", "wait 0.2");
		Assert.Contains("[LVL] licence refused", strOut);
		Assert.Equal("Donut Shop", Label(s, "LJUIShop", "labelName"));
		Assert.Equal(new[] { "10", "55" }, Values(s));
		foreach (LJUIShopItem item in UnityEngine.Object.FindObjectsOfType<LJUIShopItem>())
		{
			Assert.Equal(UIButtonColor.State.Disabled, item.uiButton.state);
			Assert.False(item.boxCollider.enabled);
			Assert.Equal(string.Empty, item.labelPrice.text);
		}

		s.Run("click LJUIShop.OnClickGold");
		Assert.Equal("Coin Shop", Label(s, "LJUIShop", "labelName"));
		Assert.Equal(new[] { "5,000", "30,000" }, Values(s));
		s.Run("click LJUIShop.OnClickFreeItem");
		Assert.Equal("Free Items", Label(s, "LJUIShop", "labelName"));
		Assert.Empty(Values(s));
		Assert.Equal(3, Screens(s, "LJUIFreeItemShopItem").Count);
		s.Run("click LJUIShop.OnClickRelayDonut");
		Assert.Equal("Donut Shop", Label(s, "LJUIShop", "labelName"));
		s.Run("click LJUIShop.OnClickClose");
		Assert.Null(s.Screen("LJUIShop"));

		s.Run("click LJUIState.OnClickJelly", "wait 0.2");
		Assert.Equal("Coin Shop", Label(s, "LJUIShop", "labelName"));
		NoFault(s);
	}

	[Fact]
	public void TestPurchaseAddsDonutsOrGoldAndAnUnpaidOrOfflineOneAddsNothing()
	{
		using PlayerSession s = Lobby();
		int nBuy = User.buyCount;
		s.Run("click LJUIState.OnClickJewel", "wait 0.2");
		GSingletonMono<GVBBillingManager>.Inst.testPayNext = true;
		string strOut = Click<LJUIShopItem>(s, i => i.data.strProduct == "donut_10", "OnClilckBuy");
		Assert.Contains("[Billing] buy donut_10: paid (test)", strOut);
		Assert.Contains("[IGAWorks] buy buy_donut_10", strOut);
		Assert.Equal("40", Label(s, "LJUIState", "labelJewel"));
		Assert.Equal(nBuy + 1, User.buyCount);
		Assert.Null(s.Screen("LJUIWait"));
		Assert.Null(s.Screen("LJUIRelay"));

		strOut = Click<LJUIShopItem>(s, i => i.data.strProduct == "donut_55", "OnClilckBuy");
		Assert.Contains("[Billing] buy donut_55: unpaid", strOut);
		Assert.Equal("40", Label(s, "LJUIState", "labelJewel"));
		Assert.Null(s.Screen("LJUIWait"));

		s.Run("click LJUIShop.OnClickGold");
		GSingletonMono<GVBBillingManager>.Inst.testPayNext = true;
		Click<LJUIShopItem>(s, i => i.data.strProduct == "gold_30000", "OnClilckBuy");
		Assert.Equal("31,000", Label(s, "LJUIState", "labelJelly"));
		Assert.Equal(nBuy + 2, User.buyCount);

		s.Run("offline");
		GSingletonMono<GVBBillingManager>.Inst.testPayNext = true;
		strOut = Click<LJUIShopItem>(s, i => i.data.strProduct == "gold_5000", "OnClilckBuy");
		Assert.DoesNotContain("[Billing]", strOut);
		Assert.Equal("Network is not connected.", Label(s, "LJUIMessageBox", "uiLabelContents"));
		Assert.Equal("31,000", Label(s, "LJUIState", "labelJelly"));
		NoFault(s);
	}

	//---------------------------------------------------------------------------------------------
	// Free items

	[Fact]
	public void FreeItemsGiveTheFirstAdBonusThenAChestAndAVisitedLinkOnce()
	{
		using PlayerSession s = Lobby();
		s.Run("click LJUIMenuSub.OnClickFree", "wait 0.2");
		Assert.Equal("Free Items", Label(s, "LJUIShop", "labelName"));

		// The day's first ad: 3 donuts and a toast; the row becomes the chest ad.
		string strOut = Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_ad_first", "OnClickItem");
		Assert.Contains(" ad shown", strOut);
		Assert.Contains("[IGAWorks] retention free_ad_first", strOut);
		Assert.Equal("33", Label(s, "LJUIState", "labelJewel"));
		Assert.Equal("Ad reward received!", Label(s, "LJUIUpgradeComplete", "uiLabelComplete"));
		Assert.True(User.todayADFirstShow);
		LJUIFreeItemShopItem row = UnityEngine.Object.FindObjectsOfType<LJUIFreeItemShopItem>().Single(i => i.data.strIGAWorks == "free_ad_box");
		Assert.Equal("Get a free chest", row.labelSub.text);

		// The chest ad: the reward popup grants one ad reward (200 gold or 2 donuts) and closes only after 1 s.
		strOut = Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_ad_box", "OnClickItem");
		Assert.Contains("[IGAWorks] retention free_ad_box", strOut);
		(int nGold, int nCash) = (User.userInfo.nGold - 1000, User.userInfo.nCash - 33);
		Assert.True((nGold, nCash) == (200, 0) || (nGold, nCash) == (0, 2));
		s.Run("wait 0.3", "click LJUIADReward.OnCLickTab", "wait 1");
		Assert.Equal((nGold + nCash).ToString(), Label(s, "LJUIADReward", "labelCount"));
		s.Run("click LJUIADReward.OnCLickTab");
		Assert.Null(s.Screen("LJUIADReward"));
		Assert.Equal((1000 + nGold, 33 + nCash), (User.userInfo.nGold, User.userInfo.nCash));

		// The offerwall opens and credits nothing by itself.
		strOut = Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_offerwall", "OnClickItem");
		Assert.Contains("[Tapjoy] placement Free_Item shown", strOut);
		Assert.Equal((1000 + nGold, 33 + nCash), (User.userInfo.nGold, User.userInfo.nCash));

		// The link: 500 gold on the first visit only, then the row reads "Visited".
		strOut = Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_facebook", "OnClickItem");
		Assert.Contains("[Application] OpenURL http://www.facebook.com/ExampleStudio", strOut);
		Assert.Equal((1500 + nGold).ToString("N0"), Label(s, "LJUIState", "labelJelly"));
		strOut = Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_facebook", "OnClickItem");
		Assert.Contains("[Application] OpenURL", strOut);
		Assert.Equal((1500 + nGold).ToString("N0"), Label(s, "LJUIState", "labelJelly"));
		Assert.Contains(Screens(s, "LJUIFreeItemShopItem"), l => l.Contains("labelName=Like us on Facebook | labelShowType=Visited"));
		NoFault(s);
	}

	[Fact]
	public void FreeItemsOfflineShowNetworkDisconnectAndGrantNothing()
	{
		using PlayerSession s = Lobby();
		s.Run("click LJUIMenuSub.OnClickFree", "wait 0.2", "offline");
		string strOut = Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_ad_first", "OnClickItem")
			+ Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_facebook", "OnClickItem");
		Assert.DoesNotContain(" ad shown", strOut);
		Assert.DoesNotContain("OpenURL", strOut);
		Assert.Equal("Network is not connected.", Label(s, "LJUIMessageBox", "uiLabelContents"));
		Assert.Equal("30", Label(s, "LJUIState", "labelJewel"));
		Assert.Equal("1,000", Label(s, "LJUIState", "labelJelly"));
		Assert.False(User.todayADFirstShow);
		Assert.False(User.IsURLView(4));
		NoFault(s);
	}

	//---------------------------------------------------------------------------------------------
	// Daily challenge, fortune-cookie chest, time reward

	[Fact]
	public void ChallengePanelShowsTheMissionFruitsLitOnceCollected()
	{
		using PlayerSession s = Lobby();
		s.Run("click LJUIMenuSub.OnClickChallenge");
		LJUIChallenge panel = UI<LJUIChallenge>();
		Assert.Equal("Next challenge in 3 hours", Label(s, "LJUIChallenge", "labelTime"));
		Assert.Equal(new[] { "ic_apple", "ic_banana", "ic_strawberry" }, panel.spFruit.Where(f => f.gameObject.activeSelf).Select(f => f.spriteName));
		Assert.All(panel.spFruit.Take(3), f => Assert.Equal(0.55f, f.color.a));
		s.Run("click LJUIChallenge.OnClickClose");
		Assert.Null(s.Screen("LJUIChallenge"));

		// The first fruit picked up in a run (LJObjItemFruit.GetItem marks its slot), then the top bar's button with the shop open.
		User.challenge.listItem[0].isGetItem = true;
		s.Run("click LJUIState.OnClickJewel", "click LJUIState.OnClickChallenge");
		Assert.Null(s.Screen("LJUIShop"));
		Assert.Equal(new[] { 1f, 0.55f, 0.55f }, panel.spFruit.Take(3).Select(f => f.color.a));
		NoFault(s);
	}

	[Fact]
	public void ChestPaidEarlyWithDonutsGrantsItsRewardOnceAndRemovesItsNotification()
	{
		string strData;
		using (PlayerSession s = Lobby())
		{
			strData = s.dataPath;
			Assert.Contains("[Notifications] scheduled \"Larva Climb\" in 10800 s", WinCookie(s));
			NoFault(s);
		}

		using (PlayerSession s = Lobby(strData))
		{
			s.Run("wait 0.1");
			Assert.StartsWith("02:59:", Label(s, "LJUIChallengeRewardItem", "lbReminingTime"));
			Assert.Equal("3", Label(s, "LJUIChallengeRewardItem", "lbImmediateDonutAmount"));
			s.Run("click LJUIChallengeRewardItem.OnClickSlot");
			Assert.Equal("Open it now for 3 donuts?", Label(s, "LJUIMessageBox", "uiLabelContents"));
			string strOut = s.Run("click LJUIMessageBox.OnClickOK", "wait 1.2");
			Assert.Contains("[IGAWorks] retention collect_reward", strOut);
			Assert.Contains("[Notifications] removed", strOut);
			Assert.Null(s.Screen("LJUIMessageBox"));
			// 30 - 3 paid + 5, the first chest's fixed reward (row 999)
			Assert.Equal("32", Label(s, "LJUIState", "labelJewel"));
			Assert.Equal("5", Label(s, "LJUIChallengeReward", "labelCount"));

			strOut = s.Run("click LJUIChallengeReward.OnClickDouble", "wait 1.2");
			Assert.Contains("[IGAWorks] retention double_reward_1", strOut);
			Assert.Equal("37", Label(s, "LJUIState", "labelJewel"));
			Assert.Equal("10", Label(s, "LJUIChallengeReward", "labelCount"));
			s.Run("click LJUIChallengeReward.OnCLickTab");
			Assert.Null(s.Screen("LJUIChallengeReward"));
			Assert.Null(Label(s, "LJUIChallengeRewardItem", "lbReminingTime"));
			Assert.Equal(0, User.fortuneCookie.FortuneCookie.nID);
			Assert.Equal(LJUserManager.S_Challenge.E_ChallengeState.enable, User.challenge.eChallengeState);

			// The slot is empty now: another tap grants nothing.
			s.Run("click LJUIChallengeRewardItem.OnClickSlot", "wait 0.2");
			Assert.Null(s.Screen("LJUIChallengeReward"));
			Assert.Null(s.Screen("LJUIMessageBox"));
			Assert.Equal("37", Label(s, "LJUIState", "labelJewel"));

			// The next mission completed in this run wins a new chest.
			Assert.Contains("[Notifications] scheduled \"Larva Climb\" in 10800 s", WinCookie(s));
			Assert.Equal(1, User.fortuneCookie.FortuneCookie.nID);
			// Shown again as on the way back from that run and paid early too, its reward offers the double again.
			GameObject goSlot = GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem>().gameObject;
			goSlot.SetActive(false);
			goSlot.SetActive(true);
			s.Run("click LJUIChallengeRewardItem.OnClickSlot", "click LJUIMessageBox.OnClickOK", "wait 1.2");
			Assert.True(GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeReward>().goDouble.activeSelf);
			NoFault(s);
		}
	}

	[Fact]
	public void ChestRefusesShortDonutsOpensFreeWhenReadyAndItsDoubleNeedsTheNetwork()
	{
		string strData;
		using (PlayerSession s = Lobby())
		{
			strData = s.dataPath;
			WinCookie(s);
		}
		EditSave(strData, "cash", v => "2");
		using (PlayerSession s = Lobby(strData))
		{
			s.Run("click LJUIChallengeRewardItem.OnClickSlot");
			Assert.Equal("Not enough donuts.", Label(s, "LJUIMessageBox", "uiLabelContents"));
			s.Run("click LJUIMessageBox.OnClickOK", "wait 0.2");
			Assert.Null(s.Screen("LJUIChallengeReward"));
			Assert.Equal("2", Label(s, "LJUIState", "labelJewel"));
			NoFault(s);
		}

		MoveSavedTime(strData, "fortuneCookie", 1, TimeSpan.FromSeconds(-1));
		using (PlayerSession s = Lobby(strData))
		{
			s.Run("wait 0.1");
			Assert.Null(Label(s, "LJUIChallengeRewardItem", "lbReminingTime"));
			string strOut = s.Run("click LJUIChallengeRewardItem.OnClickSlot", "wait 1.2");
			Assert.Contains("[Notifications] removed", strOut);
			Assert.Null(s.Screen("LJUIMessageBox"));
			Assert.Equal("7", Label(s, "LJUIState", "labelJewel"));

			s.Run("offline", "click LJUIChallengeReward.OnClickDouble", "wait 0.2");
			Assert.Equal("Network is not connected.", Label(s, "LJUIMessageBox", "uiLabelContents"));
			Assert.Equal("7", Label(s, "LJUIState", "labelJewel"));
			Assert.True(UI<LJUIChallengeReward>().goDouble.activeSelf);
			NoFault(s);
		}
	}

	[Fact]
	public void TimeRewardOpensWhenItsTimeHasComeDoublesByAnAdAndStartsTheNextTimer()
	{
		string strData;
		using (PlayerSession s = Lobby())
		{
			strData = s.dataPath;
			Assert.Contains("[Notifications] scheduled \"Larva Climb\" in 10800 s", s.output);
			s.Run("click LJUITimeRewardItem.OnClickSlot", "wait 0.2");
			Assert.Null(s.Screen("LJUITimeReward"));
			Assert.StartsWith("02:59:", Label(s, "LJUITimeRewardItem", "lbReminingTime"));
		}

		MoveSavedTime(strData, "timeReward", 0, TimeSpan.FromSeconds(-1));
		using (PlayerSession s = Lobby(strData))
		{
			s.Run("wait 0.1");
			Assert.Null(Label(s, "LJUITimeRewardItem", "lbReminingTime"));
			int nGold = User.userInfo.nGold, nSlow = User.GetItemAmount(3);
			string strOut = s.Run("click LJUITimeRewardItem.OnClickSlot", "wait 1.2");
			Assert.Contains("[IGAWorks] retention collect_free", strOut);
			Assert.Contains("[Notifications] removed", strOut);
			Assert.Contains("[Notifications] scheduled \"Larva Climb\" in 10800 s", strOut);
			// Reward row 4: 100 gold or one slow booster.
			(int nGot, int nItem) = (User.userInfo.nGold - nGold, User.GetItemAmount(3) - nSlow);
			Assert.True((nGot, nItem) == (100, 0) || (nGot, nItem) == (0, 1));
			Assert.Equal((nGot + nItem).ToString(), Label(s, "LJUITimeReward", "labelCount"));
			Assert.StartsWith("02:59:", Label(s, "LJUITimeRewardItem", "lbReminingTime"));

			s.Run("offline", "click LJUITimeReward.OnClickDouble", "wait 0.2");
			Assert.Equal("Network is not connected.", Label(s, "LJUIMessageBox", "uiLabelContents"));
			Assert.True(UI<LJUITimeReward>().goDouble.activeSelf);
			s.Run("click LJUIMessageBox.OnClickOK", "online");
			strOut = s.Run("click LJUITimeReward.OnClickDouble", "wait 1.2");
			Assert.Contains("[IGAWorks] retention double_reward_2", strOut);
			Assert.Equal((nGold + 2 * nGot, nSlow + 2 * nItem), (User.userInfo.nGold, User.GetItemAmount(3)));
			Assert.Equal((2 * (nGot + nItem)).ToString(), Label(s, "LJUITimeReward", "labelCount"));
			Assert.False(UI<LJUITimeReward>().goDouble.activeSelf);
			s.Run("click LJUITimeReward.OnCLickTab");
			Assert.Null(s.Screen("LJUITimeReward"));
			NoFault(s);
		}
	}

	//---------------------------------------------------------------------------------------------
	// Automatic jobs (A1-A5)

	// The Tapjoy notice flag is a static of the lobby: a new program starts with it set.
	static void NewProgram()
	{
		typeof(LJSceneLobby).GetField("m_IsNotice", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
	}

	// A run started from the lobby and left through the pause screen's Home.
	static string RunAndGoHome(PlayerSession s)
	{
		s.Run("click LJUIMenu.OnClickStart", "wait 4", "click LJUIIngame.OnClickPause", "wait 0.2");
		Assert.NotNull(s.Screen("LJUIPause"));
		string strOut = s.Run("click LJUIPause.OnClickHome", "wait 2");
		Assert.Contains("[Scene] SceneLobby", strOut);
		return strOut;
	}

	[Fact]
	public void TapjoyNoticeShowsOnTheFirstLobbyVisitAndItsCurrencyGoesToGold()
	{
		NewProgram();
		using PlayerSession s = Lobby();
		Assert.Single(s.output.Split('\n'), l => l == "[Tapjoy] placement Notice shown");
		Assert.True(s.output.IndexOf("[Tapjoy] placement Notice shown") > s.output.IndexOf("[Scene] SceneLobby"));

		// The SDK reports a balance earned on the offerwall: it is added to gold once and spent.
		GSingletonMono<GTapJoyManager>.Inst.currencyBalance = 120;
		string strOut = s.Run("wait 0.5");
		Assert.Contains("[Tapjoy] spent 120", strOut);
		Assert.Equal(0, GSingletonMono<GTapJoyManager>.Inst.currencyBalance);
		Assert.Equal("1,120", Label(s, "LJUIState", "labelJelly"));
		NoFault(s);
	}

	[Fact]
	public void InterstitialOnTheWayHomeIsWaitedForWhenItsQuarterChanceComes()
	{
		NewProgram();
		using PlayerSession s = Lobby();
		UnityEngine.Random.InitState(1);
		// Trips home until one had the interstitial and one had none (one in four has it).
		int nAd = 0, nNone = 0;
		for (int n = 0; n < 16 && (0 == nAd || 0 == nNone); n++)
		{
			string strOut = RunAndGoHome(s);
			// The Tapjoy notice was for the first lobby visit of this run only.
			Assert.DoesNotContain("[Tapjoy] placement Notice", strOut);
			if (!strOut.Contains("[AdMob] interstitial shown")) { nNone++; continue; }
			nAd++;
			Assert.True(strOut.IndexOf("[AdMob] interstitial shown") < strOut.IndexOf("[Scene] SceneLobby"));
		}
		Assert.True(nAd > 0 && nNone > 0);
		Assert.NotNull(s.Screen("LJUIMenu"));
		NoFault(s);
	}

	[Fact]
	public void AnalyticsSendFirstTimeStepsOnceAndConnectOnEveryEntry()
	{
		string strData;
		using (PlayerSession s = Lobby())
		{
			strData = s.dataPath;
			Assert.Equal(new[] { "firstTimeExperience:Login", "firstTimeExperience:GameServiceLogin", "firstTimeExperience:Lobby" }, GSingletonMono<GIgawManager>.Inst.events);
			Assert.Equal(new[] { "connect/Lobby" }, GSingletonMono<GGoogleAnalyticsManager>.Inst.events);
			s.Run("click LJUIMenu.OnClickStart", "wait 6");
			Assert.Contains("firstTimeExperience:Play", GSingletonMono<GIgawManager>.Inst.events);
			Assert.Contains("connect/Play", GSingletonMono<GGoogleAnalyticsManager>.Inst.events);
		}
		using (PlayerSession s = Lobby(strData))
		{
			Assert.DoesNotContain(GSingletonMono<GIgawManager>.Inst.events, e => e.StartsWith("firstTimeExperience"));
			Assert.Equal(new[] { "connect/Lobby" }, GSingletonMono<GGoogleAnalyticsManager>.Inst.events);
			NoFault(s);
		}
	}

	[Fact]
	public void FirstLobbyEntryOfADayReArmsTheFirstAdBonus()
	{
		string strData;
		using (PlayerSession s = Lobby())
		{
			strData = s.dataPath;
			s.Run("click LJUIMenuSub.OnClickFree", "wait 0.2");
			Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_ad_first", "OnClickItem");
			Assert.True(User.todayADFirstShow);
		}

		// Later the same day: the bonus stays used and the shop lists the chest ad.
		using (PlayerSession s = Lobby(strData))
		{
			Assert.True(User.todayADFirstShow);
			s.Run("click LJUIMenuSub.OnClickFree", "wait 0.2");
			Assert.Contains(Screens(s, "LJUIFreeItemShopItem"), l => l.Contains("labelSub=Get a free chest"));
			Assert.DoesNotContain(Screens(s, "LJUIFreeItemShopItem"), l => l.Contains("labelSub=Free donuts"));
		}

		// The next day (the saved first entry is yesterday's): the first ad gives donuts again.
		EditSave(strData, "todayFirstLoginTime", v => DateTime.Today.AddDays(-1).AddHours(12).ToString());
		using (PlayerSession s = Lobby(strData))
		{
			Assert.False(User.todayADFirstShow);
			s.Run("click LJUIMenuSub.OnClickFree", "wait 0.2");
			Assert.Contains(Screens(s, "LJUIFreeItemShopItem"), l => l.Contains("labelSub=Free donuts"));
			Click<LJUIFreeItemShopItem>(s, i => i.data.strIGAWorks == "free_ad_first", "OnClickItem");
			Assert.Equal("36", Label(s, "LJUIState", "labelJewel"));
			NoFault(s);
		}
	}
}
