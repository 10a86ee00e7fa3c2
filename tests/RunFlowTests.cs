// A run's boosters, pause, continue and result chain, driven through the player as a user would.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunFlowTests
{
    internal static int Number(string strText) { return int.Parse(strText.Replace(",", "").Replace("F", "").Trim()); }
    static LJUserManager User { get { return GSingletonMono<LJUserManager>.Inst; } }
    static LJStageManager Stage { get { return GSingletonMono<LJStageManager>.Inst; } }
    internal static int Floor(PlayerSession s) { return Number(s.Screen("LJUIIngame")["labelFloor"]); }

    // The first run's tutorial talks are clicked away (each line takes two clicks).
    static void Talks(PlayerSession s)
    {
        for (int j = 0; j < 8 && null != s.Screen("LJUITalk"); j++) s.Run("click LJUITalk.OnClickNext", "wait 0.2");
    }

    // From the lobby into a run of the mode (the lobby's Next arrow nMode times), until play starts.
    internal static void StartRun(PlayerSession s, int nMode)
    {
        for (int i = 0; i < nMode; i++) s.Run("click LJUIMenu.OnClikNext", "wait 0.5");
        Assert.Contains("[Scene] ScenePlay", s.Run("click LJUIMenu.OnClickStart", "wait 2"));
        for (int i = 0; i < 40 && LJStageManager.E_STATE.Play != Stage.state; i++) s.Run("wait 0.25");
    }

    // Waits (clearing talks) until the condition holds, at most the seconds given.
    static void WaitFor(PlayerSession s, System.Func<bool> cond, float fMax)
    {
        for (float t = 0; t < fMax && !cond(); t += 0.25f) { Talks(s); s.Run("wait 0.25"); }
        Assert.True(cond());
    }

    // Taps (clearing talks) until the character dies and the continue offer shows.
    internal static void TapToDeath(PlayerSession s)
    {
        for (int i = 0; i < 160 && null == s.Screen("LJUIRelay"); i++) { Talks(s); s.Run("tap", "wait 0.25"); }
        // A frame for the offer to write its labels.
        s.Run("wait 0.1");
        Assert.NotNull(s.Screen("LJUIRelay"));
    }

    // Taps until the first run's tutorial has had its three talks (the last comes with the first coin).
    static void PastTutorial(PlayerSession s)
    {
        for (int i = 0; i < 20 && GSingletonMono<LJTutorialManager>.Inst.currentID < 3; i++) { Talks(s); s.Run("tap", "wait 0.5"); }
        Talks(s);
        Assert.Equal(3, GSingletonMono<LJTutorialManager>.Inst.currentID);
    }

    [Fact]
    public void StartBoostersDashAndWarpUpAndAreUsedUp()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        s.Run("click LJUIMenu.OnClickBooster", "click LJUIBoosterItem#0.OnClickBuy", "wait 0.5");
        StartRun(s, 0);
        // The start dash bought in the lobby is offered and dashes 30 floors up.
        Assert.Equal("1", s.Screen("LJUIIngameBoosterStart")["labelCount"]);
        s.Run("click LJUIIngameBoosterStart.OnClickUse");
        Assert.Null(s.Screen("LJUIIngameBoosterStart"));
        Assert.Equal(0, User.GetItemAmount(1));
        WaitFor(s, () => Floor(s) >= 30, 10);
        Assert.Equal(30, Floor(s));

        s.Run("key Escape", "click LJUIPause.OnClickHome", "wait 8");
        // Two pipes (as if bought): a speed run offers the warp, and again after it the next pipe.
        User.SetItemAmount(4, 1);
        User.SetItemAmount(5, 1);
        StartRun(s, 2);
        Assert.Equal("1", s.Screen("LJUIIngameBoosterStart")["labelCount"]);
        s.Run("click LJUIIngameBoosterStart.OnClickUse");
        WaitFor(s, () => null != s.Screen("LJUIIngameBoosterStart"), 10);
        Assert.Equal(25, Floor(s));
        Assert.Equal(0, User.GetItemAmount(4));
        s.Run("click LJUIIngameBoosterStart.OnClickUse");
        WaitFor(s, () => Floor(s) >= 75, 10);
        s.Run("wait 3");
        Assert.Equal(75, Floor(s));
        Assert.Equal(0, User.GetItemAmount(5));
        // None left: no more offer.
        Assert.Null(s.Screen("LJUIIngameBoosterStart"));
        Assert.DoesNotContain("[Exception]", s.output);
    }

    [Fact]
    public void DownSwipeUsesTheSlowBoosterAndWithNoneLeftOnlyJumps()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        s.Run("click LJUIMenu.OnClickBooster", "click LJUIBoosterItem#2.OnClickBuy", "wait 0.5");
        StartRun(s, 0);
        PastTutorial(s);
        // The HUD's slot holds the one slow booster; a down-swipe uses it and the slot goes.
        Assert.Equal("1", s.Screen("LJUIIngame")["labelCount"]);
        s.Run("swipe down", "wait 0.1");
        Assert.False(s.Screen("LJUIIngame").ContainsKey("labelCount"));
        Assert.NotNull(s.Screen("LJUITextSlow"));
        Assert.Equal(0.5f, Stage.timeSacle);
        Assert.Equal(0, User.GetItemAmount(3));
        // Once its time is over, a down-swipe with none left is only a jump.
        s.Run("wait 10.5");
        Assert.Equal(1f, Stage.timeSacle);
        int nFloor = Floor(s);
        s.Run("swipe down", "wait 1");
        Assert.Equal(1f, Stage.timeSacle);
        Assert.Equal(0, User.GetItemAmount(3));
        Assert.True(Floor(s) > nFloor);
        Assert.DoesNotContain("[Exception]", s.output);
    }

    [Fact]
    public void PauseFreezesTheRunContinueCountsDownAndHomeDropsTheRun()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        StartRun(s, 0);
        PastTutorial(s);
        Assert.True(Stage.gold > 0);
        s.Run("key Escape");
        Assert.NotNull(s.Screen("LJUIPause"));
        Assert.Equal(0f, Time.timeScale);
        Vector3 vPos = Stage.objChar.transform.position;
        s.Run("wait 2");
        Assert.Equal(vPos, Stage.objChar.transform.position);

        // Continue counts 3-2-1, then time runs again; a pause during the count stops it.
        s.Run("click LJUIPause.OnClickContinue");
        Assert.Null(s.Screen("LJUIPause"));
        Assert.Equal("3", s.Screen("LJUIPauseCount")["uiLabelCount"]);
        s.Run("wait 1.05");
        Assert.Equal("2", s.Screen("LJUIPauseCount")["uiLabelCount"]);
        s.Run("key Escape");
        Assert.Null(s.Screen("LJUIPauseCount"));
        s.Run("wait 3");
        Assert.Equal(0f, Time.timeScale);
        s.Run("key Escape");
        Assert.Equal("3", s.Screen("LJUIPauseCount")["uiLabelCount"]);
        s.Run("wait 2.2");
        Assert.Equal("1", s.Screen("LJUIPauseCount")["uiLabelCount"]);
        Assert.Equal(0f, Time.timeScale);
        s.Run("wait 1");
        Assert.Null(s.Screen("LJUIPauseCount"));
        Assert.Equal(1f, Time.timeScale);
        s.Run("wait 0.5");
        Assert.NotEqual(vPos, Stage.objChar.transform.position);

        // The HUD's pause button, then home: the run's gold and floors are dropped.
        s.Run("click LJUIIngame.OnClickPause");
        Assert.NotNull(s.Screen("LJUIPause"));
        Assert.Contains("[Scene] SceneLobby", s.Run("click LJUIPause.OnClickHome", "wait 8"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1000, Number(s.Screen("LJUIState")["labelJelly"]));
        Assert.Equal(0, Number(s.Screen("LJUIBestScore")["uiLabelScore"]));
        Assert.DoesNotContain("[Exception]", s.output);
    }

    [Fact]
    public void ContinueCostsOneTwoFourEightDonutsOrAnAdOnceThenTimesOutToTheResult()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        StartRun(s, 0);
        TapToDeath(s);
        Dictionary<string, string> relay = s.Screen("LJUIRelay");
        Assert.Equal("1", relay["lbDonut"]);
        Assert.Equal("30", relay["userDonut"]);
        Assert.True(GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().goFree.activeSelf);
        // At game over the HUD's pause button does nothing.
        s.Run("click LJUIIngame.OnClickPause");
        Assert.Null(s.Screen("LJUIPause"));
        // Offline the ad is refused with a message; the offer's time stands while it shows.
        string strOut = s.Run("offline", "click LJUIRelay.OnClickFreeRelay", "wait 12");
        Assert.DoesNotContain("ad shown", strOut);
        Assert.Equal("Network is not connected.", s.Screen("LJUIMessageBox")["uiLabelContents"]);
        Assert.NotNull(s.Screen("LJUIRelay"));
        s.Run("key Escape", "online");
        Assert.Null(s.Screen("LJUIMessageBox"));
        Assert.NotNull(s.Screen("LJUIRelay"));

        // One donut: the character comes back five floors up.
        int nFloor = Floor(s);
        s.Run("click LJUIRelay.OnClickDonutRelay");
        Assert.Null(s.Screen("LJUIRelay"));
        WaitFor(s, () => Floor(s) == nFloor + 5, 6);
        TapToDeath(s);
        relay = s.Screen("LJUIRelay");
        Assert.Equal("2", relay["lbDonut"]);
        Assert.Equal("29", relay["userDonut"]);
        // The ad continue, once a run.
        strOut = s.Run("click LJUIRelay.OnClickFreeRelay", "wait 1.5");
        Assert.Contains("ad shown", strOut);
        Assert.Null(s.Screen("LJUIRelay"));
        TapToDeath(s);
        Assert.False(GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().goFree.activeSelf);
        Assert.Equal("2", s.Screen("LJUIRelay")["lbDonut"]);
        foreach (int nPrice in new[] { 2, 4, 8 })
        {
            Assert.Equal(nPrice.ToString(), s.Screen("LJUIRelay")["lbDonut"]);
            s.Run("click LJUIRelay.OnClickDonutRelay");
            TapToDeath(s);
        }
        // 15 donuts left, 16 asked: the paid button is off.
        relay = s.Screen("LJUIRelay");
        Assert.Equal("16", relay["lbDonut"]);
        Assert.Equal("15", relay["userDonut"]);
        LJUIRelay ui = GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>();
        Assert.Equal(UIButtonColor.State.Disabled, ui.btnDonut.state);
        Assert.False(ui.btnDonut.GetComponent<BoxCollider>().enabled);
        Assert.Equal(15, User.userInfo.nCash);

        // The shop's donut page; the offer waits while it is open, Back closes it first.
        s.Run("click LJUIRelay.OnClickDonut", "wait 12");
        Assert.Equal("Donut Shop", s.Screen("LJUIShop")["labelName"]);
        Assert.NotNull(s.Screen("LJUIRelay"));
        s.Run("key Escape");
        Assert.Null(s.Screen("LJUIShop"));
        Assert.NotNull(s.Screen("LJUIRelay"));
        // Then its time runs out into the result chain.
        nFloor = Floor(s);
        s.Run("wait 10.5");
        Assert.Null(s.Screen("LJUIRelay"));
        Assert.Equal(nFloor, Number(s.Screen("LJUIResultNewRecord")["uiLabelFloor"]));
        Assert.DoesNotContain("[Exception]", s.output);
    }

    [Fact]
    public void ResultChainAddsTheGoldKeepsTheBestAndRetriesInPlace()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        s.Run("click LJUIMenu.OnClickBooster", "click LJUIBoosterItem#0.OnClickBuy", "wait 0.5");
        StartRun(s, 0);
        s.Run("click LJUIIngameBoosterStart.OnClickUse");
        WaitFor(s, () => Floor(s) >= 30, 10);
        // Past the first friend (30 floors), then down.
        TapToDeath(s);
        int nFloor = Floor(s), nGold = Stage.gold;
        Assert.True(nFloor > 30);
        // Back passes the offer on, then moves the chain: new record, (a random box if one was
        // picked up: opened, then on), rank change, result.
        s.Run("key Escape");
        Assert.Null(s.Screen("LJUIRelay"));
        Assert.Equal(nFloor, Number(s.Screen("LJUIResultNewRecord")["uiLabelFloor"]));
        s.Run("key Escape");
        Assert.Null(s.Screen("LJUIResultNewRecord"));
        if (null != s.Screen("LJUIResultRandomBox")) s.Run("key Escape", "key Escape");
        Assert.Equal("30 F", s.Screen("LJUIResultRankChange")["uiLabelTargetFloor"]);
        int nHeld = User.userInfo.nGold;
        s.Run("click LJUIResultRankChange.OnClickOk", "wait 2");
        Dictionary<string, string> result = s.Screen("LJUIResult");
        Assert.Equal(nFloor, Number(result["labelFloor"]));
        Assert.Equal(nGold, Number(result["labelGold"]));
        Assert.Equal(nHeld + nGold, User.userInfo.nGold);
        Assert.Equal(nFloor, User.highScore.GetFloor(0));

        // Retry: a new run in the same scene.
        string strOut = s.Run("click LJUIResult.OnClickReTry", "wait 0.5");
        Assert.DoesNotContain("[Scene]", strOut);
        Assert.Null(s.Screen("LJUIResult"));
        Assert.Equal(0, Floor(s));
        Assert.Equal(0, Stage.gold);
        for (int i = 0; i < 40 && LJStageManager.E_STATE.Play != Stage.state; i++) s.Run("wait 0.25");
        TapToDeath(s);
        int nGold2 = Stage.gold;
        Assert.True(Floor(s) < nFloor);
        // No record this time: straight to the result, then the lobby's booster page.
        nHeld = User.userInfo.nGold;
        s.Run("key Escape", "wait 2");
        if (null != s.Screen("LJUIResultRandomBox")) { s.Run("key Escape"); nHeld = User.userInfo.nGold; s.Run("key Escape", "wait 2"); }
        Assert.Null(s.Screen("LJUIResultNewRecord"));
        Assert.Equal(nGold2, Number(s.Screen("LJUIResult")["labelGold"]));
        Assert.Contains("[Scene] SceneLobby", s.Run("click LJUIResult.OnClickBooster", "wait 10"));
        Assert.NotNull(s.Screen("LJUIBooster"));
        Assert.Equal(nHeld + nGold2, Number(s.Screen("LJUIState")["labelJelly"]));
        Assert.Equal(nFloor, Number(s.Screen("LJUIBestScore")["uiLabelScore"]));
        Assert.DoesNotContain("[Exception]", s.output);
    }

    [Fact]
    public void ChallengeAndRandomBoxJoinTheChainAndTheBoxGivesOnceAndDoublesByAd()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        StartRun(s, 0);
        // As if this run had brought the day's last fruit and a random box (they lie 50 to 300 floors up).
        User.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie;
        Stage.isGetRandomBox = true;
        TapToDeath(s);
        s.Run("key Escape");
        s.Run("click LJUIResultNewRecord.OnClickTab");
        Assert.NotNull(s.Screen("LJUIChallengeComplete"));
        s.Run("key Escape");
        Assert.Null(s.Screen("LJUIChallengeComplete"));
        Dictionary<string, string> box = s.Screen("LJUIResultRandomBox");
        Assert.Equal("Tap to open", box["labelTap"]);
        Assert.False(box.ContainsKey("labelCount"));

        // Opening grants the reward (gold, donuts or a booster) and shows its amount.
        System.Func<int> nHeld = () => User.userInfo.nGold + User.userInfo.nCash + User.GetItemAmount(1) + User.GetItemAmount(2) + User.GetItemAmount(3);
        int nBefore = nHeld();
        s.Run("click LJUIResultRandomBox.OnCLickTab", "wait 1.5");
        box = s.Screen("LJUIResultRandomBox");
        int nAmount = Number(box["labelCount"]);
        Assert.True(nAmount > 0);
        Assert.Equal(nBefore + nAmount, nHeld());
        Assert.Equal("Tap to continue", box["labelTap"]);
        // Double: offline refused with a message, then by an ad the same again.
        s.Run("offline", "click LJUIResultRandomBox.OnClickDouble", "wait 0.5");
        Assert.Equal("Network is not connected.", s.Screen("LJUIMessageBox")["uiLabelContents"]);
        s.Run("key Escape", "online");
        Assert.Equal(nBefore + nAmount, nHeld());
        Assert.Contains("ad shown", s.Run("click LJUIResultRandomBox.OnClickDouble", "wait 1.5"));
        Assert.Equal(2 * nAmount, Number(s.Screen("LJUIResultRandomBox")["labelCount"]));
        Assert.Equal(nBefore + 2 * nAmount, nHeld());
        // The next tap moves on without granting again.
        s.Run("click LJUIResultRandomBox.OnCLickTab", "wait 0.5");
        Assert.Null(s.Screen("LJUIResultRandomBox"));
        Assert.NotNull(s.Screen("LJUIResult"));
        Assert.Equal(nBefore + 2 * nAmount + Stage.gold, nHeld());
        Assert.Contains("[Scene] SceneLobby", s.Run("key Escape", "wait 10"));
        Assert.DoesNotContain("[Exception]", s.output);
    }
}
