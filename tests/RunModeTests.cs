// The play modes from the lobby to their result (Classic, Time Attack, Speed, Bomb Bug), the first run's
// tutorial and the rival race, driven through the player.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunModeTests
{
    static int Number(string strText) { return int.Parse(strText.Replace(",", "").Replace("F", "").Trim()); }

    static bool Shown<T>() where T : MonoBehaviour { return Object.FindObjectsOfType<T>().Any(t => t.gameObject.activeInHierarchy); }

    // A start that reaches the lobby, from the stand-in's seed whatever ran before, so a run repeats.
    static PlayerSession Lobby(string strData = null)
    {
        Random.InitState(12345);
        PlayerSession s = new PlayerSession(strData);
        s.ToLobby();
        return s;
    }

    // Arrows to the mode whose name the Start button shows.
    static void Mode(PlayerSession s, string strName)
    {
        for (int i = 0; i < 3 && s.Screen("LJUIMenu")["uiLabelStart"] != strName; i++) s.Run("click LJUIMenu.OnClikPrev");
        for (int i = 0; i < 3 && s.Screen("LJUIMenu")["uiLabelStart"] != strName; i++) s.Run("click LJUIMenu.OnClikNext");
        Assert.Equal(strName, s.Screen("LJUIMenu")["uiLabelStart"]);
    }

    // No obstacle in the floor band [fY, fY + 2) comes within fGap of x in the next second (and with a direction, none
    // lies ahead that way).
    static bool Clear(Dictionary<LJObjObstacle, float> hashSpeed, float fY, float x, float fGap, float fDir)
    {
        return Object.FindObjectsOfType<LJObjObstacle>().All(o =>
        {
            Vector3 v = o.transform.position;
            if (!o.gameObject.activeInHierarchy || v.y < fY || v.y >= fY + 2f) return true;
            float fSpeed;
            hashSpeed.TryGetValue(o, out fSpeed);
            for (float t = 0f; t <= 1f; t += 0.25f)
                if (Mathf.Abs(v.x + fSpeed * t - x) <= fGap) return false;
            return (v.x - x) * fDir <= 0f;
        });
    }

    // Climbs as a careful player does, looking where obstacles are: jumps when none is over the landing spot or
    // coming at it, or when one comes at the character; stops jumping at nStopFloor. Returns when the character is
    // dead, with the number of talks it clicked away; onStep looks on after each step.
    static int Play(PlayerSession s, int nStopFloor = int.MaxValue, System.Action onStep = null)
    {
        LJStageManager stage = GSingletonMono<LJStageManager>.Inst;
        Dictionary<LJObjObstacle, float> hashX = new Dictionary<LJObjObstacle, float>(), hashSpeed = new Dictionary<LJObjObstacle, float>();
        int nTalk = 0;
        for (int i = 0; i < 3000 && LJStageManager.E_STATE.GameOver != stage.state; i++)
        {
            if (Shown<LJUITalk>()) { s.Run("click LJUITalk.OnClickNext", "wait 0.1"); nTalk++; continue; }
            foreach (LJObjObstacle o in Object.FindObjectsOfType<LJObjObstacle>())
            {
                float x = o.transform.position.x, fLast;
                hashSpeed[o] = hashX.TryGetValue(o, out fLast) ? (x - fLast) / 0.1f : 0f;
                hashX[o] = x;
            }
            LJObjChar objChar = stage.objChar;
            if (LJObjChar.E_STATE.Moving == objChar.state && GSingletonMono<LJMap>.Inst.floorNow < nStopFloor)
            {
                float x = objChar.transform.position.x, y = objChar.transform.position.y;
                bool IsAway = Clear(hashSpeed, y + 1f, x, 1.2f, objChar.dir), IsClear = Clear(hashSpeed, y + 1f, x, 1.2f, 0f);
                bool IsDanger = !Clear(hashSpeed, y - 0.5f, x + objChar.dir * 0.8f, 1f, 0f);
                if (IsAway || (IsDanger && (IsClear || Clear(hashSpeed, y + 1f, x, 0.7f, 0f)))) s.Run("tap");
            }
            s.Run("wait 0.1");
            onStep?.Invoke();
        }
        Assert.Equal(LJStageManager.E_STATE.GameOver, stage.state);
        return nTalk;
    }

    // Plays on after a death below nFloor by taking the continue offer, the free one (an ad) first, then donuts.
    static void PlayTo(PlayerSession s, int nFloor, int nStopFloor = int.MaxValue)
    {
        Play(s, nStopFloor);
        for (int i = 0; i < 4 && GSingletonMono<LJMap>.Inst.floorNow < nFloor; i++)
        {
            s.Run("wait 1");
            if (!Shown<LJUIRelay>()) break;
            s.Run(0 == i ? "click LJUIRelay.OnClickFreeRelay" : "click LJUIRelay.OnClickDonutRelay", "wait 1.5");
            Play(s, nStopFloor);
        }
    }

    // Lets the continue offer go and steps through the result chain; returns the result's labels once counted up,
    // with the panels passed on the way.
    static Dictionary<string, string> ToResult(PlayerSession s, List<string> listPassed = null)
    {
        s.Run("wait 1");
        if (Shown<LJUIRelay>()) s.Run("click LJUIRelay.OnClose");
        for (int i = 0; i < 5 && !Shown<LJUIResult>(); i++)
        {
            s.Run("wait 1");
            if (Shown<LJUIResultNewRecord>()) { listPassed?.Add("NewRecord " + s.Screen("LJUIResultNewRecord")["uiLabelFloor"]); s.Run("click LJUIResultNewRecord.OnClickTab"); }
            else if (Shown<LJUIResultRankChange>()) { listPassed?.Add("RankChange " + s.Screen("LJUIResultRankChange")["uiLabelTargetName"]); s.Run("click LJUIResultRankChange.OnClickOk"); }
            else if (Shown<LJUIChallengeComplete>()) s.Run("click LJUIChallengeComplete.OnCLickTab");
            else if (Shown<LJUIResultRandomBox>()) s.Run("click LJUIResultRandomBox.OnCLickTab");
        }
        s.Run("wait 3");
        return s.Screen("LJUIResult");
    }

    [Fact]
    public void FirstRunPlaysTheTutorialOnceAndOnlyItsEndOutlivesARestart()
    {
        string strData;
        // A quit while the second step's talk types...
        using (PlayerSession s = Lobby())
        {
            strData = s.dataPath;
            s.Run("click LJUIMenu.OnClickStart", "wait 8", "click LJUITalk.OnClickNext", "wait 1");
            Assert.NotNull(s.Screen("LJUITalk"));
        }

        // ...and the next start's run goes through Ready and Fly into the tutorial from its start.
        using (PlayerSession s = Lobby(strData))
        {
            s.Run("click LJUIMenu.OnClickStart", "wait 8");
            // The first step waits for the player's word with the run frozen.
            Assert.Equal("Tap the screen to jump up to the next floor!", s.Screen("LJUITalk")["uiLabelText"]);
            s.Run("wait 2");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("0", s.Screen("LJUIIngame")["labelFloor"]);
            // Next closes it and the character jumps; the next step's text is still typing, so Next only finishes it.
            s.Run("click LJUITalk.OnClickNext");
            Assert.Equal("I", s.Screen("LJUITalk")["uiLabelText"]);
            s.Run("click LJUITalk.OnClickNext");
            Assert.Equal("I run by myself and turn around at the walls.", s.Screen("LJUITalk")["uiLabelText"]);
            s.Run("click LJUITalk.OnClickNext", "wait 2");
            Assert.Equal("Keep climbing before the floors fall away.", s.Screen("LJUITalk")["uiLabelText"]);
            s.Run("click LJUITalk.OnClickNext");
            Assert.Null(s.Screen("LJUITalk"));
            // The first coin starts the last step.
            for (int i = 0; i < 20 && !Shown<LJUITalk>(); i++) s.Run("wait 0.25");
            Assert.Equal("1", s.Screen("LJUIIngame")["labelGold"]);
            s.Run("wait 2");
            Assert.Equal("Coins fill the fever gauge. Fill it to grow giant!", s.Screen("LJUITalk")["uiLabelText"]);
            s.Run("click LJUITalk.OnClickNext", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("1", s.Screen("LJUIIngame")["labelFloor"]);
            // The same talk shown again starts from its first line.
            LJUITalk talk = GSingletonMono<GUIManager>.Inst.Get<LJUITalk>();
            talk.id = 3;
            talk.Show(true);
            s.Run("wait 2");
            Assert.Equal("Coins fill the fever gauge. Fill it to grow giant!", s.Screen("LJUITalk")["uiLabelText"]);
            s.Run("click LJUITalk.OnClickNext");

            // No step is left for the rest of the run, which ends in Classic's result.
            Assert.Equal(0, Play(s));
            Dictionary<string, string> result = ToResult(s);
            Assert.True(Number(result["labelFloor"]) > 1);
            s.Run("click LJUIResult.OnClickHome", "wait 10");
            Assert.NotNull(s.Screen("LJUIMenu"));
            Assert.DoesNotContain("[Exception]", s.output);
        }

        // The next start remembers the finished tutorial.
        using (PlayerSession s = Lobby(strData))
        {
            s.Run("click LJUIMenu.OnClickStart", "wait 8");
            Assert.Null(s.Screen("LJUITalk"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, Play(s, 3));
            Assert.DoesNotContain("[Exception]", s.output);
        }
    }

    [Fact]
    public void ClassicRunRacesTheFriendJustAheadAndPassingHimPaysThreeDonuts()
    {
        using PlayerSession s = Lobby();
        // A Facebook friend on floor 5 joins the ranking.
        s.Run("click LJUIMenu.OnClickRanking", "wait 1", "click LJUIRank.OnClickConnetFaceBook", "wait 1", "click LJUIFacebookAlarm.OnClickOK", "wait 2");
        GSingletonMono<GFaceBookManager>.Inst.listFriend.Add(new GFaceBookManager.User { id = "101", name = "Rival", score = 5, url = "https://graph.example/101/picture" });
        s.Run("click LJUIFaceBookLog.OnClickClose", "click LJUIRank.OnClickClose", "wait 1");
        Assert.Equal(30, Number(s.Screen("LJUIState")["labelJewel"]));

        // Without a best floor there is no rival.
        s.Run("click LJUIMenu.OnClickStart", "wait 8");
        Assert.False(Shown<LJUIRival>());
        Play(s, 3);
        ToResult(s);
        Assert.Equal(4, GSingletonMono<LJUserManager>.Inst.rank.nRank);

        // With one, a retry may bring the rival race (one in four).
        for (int i = 0; i < 12 && !Shown<LJUIRival>(); i++)
        {
            if (i > 0)
            {
                Play(s, 3);
                ToResult(s);
            }
            s.Run("click LJUIResult.OnClickReTry", "wait 1.5");
        }
        Dictionary<string, string> rival = s.Screen("LJUIRival");
        Assert.Equal("Rival", rival["labelNickName"]);
        Assert.Equal("5", rival["labelFloor"]);
        Assert.Equal("3", rival["rewardDonut"]);
        Assert.Equal("5F", s.Screen("LJUIIngameRival")["labelFloor"]);
        s.Run("wait 3");
        Assert.False(Shown<LJUIRival>());

        // Passing the rival's floor marks the win and sets the next friend as the target.
        LJUIIngameRival ingameRival = GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRival>();
        Assert.False(ingameRival.goWin.activeSelf);
        PlayTo(s, 6, 7);
        Assert.True(ingameRival.goWin.activeSelf);
        Assert.Equal("30F", s.Screen("LJUIIngameRank")["uiLabelRankFloor"]);

        int nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash;
        List<string> listPassed = new List<string>();
        Dictionary<string, string> result = ToResult(s, listPassed);
        Assert.Contains("RankChange Rival", listPassed);
        Assert.Equal("3", result["labelRival"]);
        s.Run("click LJUIResult.OnClickHome", "wait 10");
        Assert.Equal(nCash + 3, Number(s.Screen("LJUIState")["labelJewel"]));
        Assert.DoesNotContain("[Exception]", s.output);
    }

    [Fact]
    public void TimeAttackEndsWhenTimeRunsOutAndItsFloorsUnlockTheBombBug()
    {
        using PlayerSession s = Lobby();
        // The Bomb Bug is locked until 30 floors in all.
        Mode(s, "Bomb Bug");
        Assert.Equal("Unlocks at floor 30", s.Screen("LJUIMenu")["uiLabelLimit"]);
        Assert.False(GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().uiBtnStart.GetComponent<BoxCollider>().enabled);

        Mode(s, "Time Attack");
        Assert.Equal("Climb as high as you can in 60 seconds.", s.Screen("LJUIMenu")["uiLabelInfo"]);
        s.Run("click LJUIMenu.OnClickStart", "wait 8");
        Assert.Equal("01:00", s.Screen("LJUIIngame")["labelTime"]);
        // Played on through any death until the time is out; then there is no continue offer, straight to the new record.
        PlayTo(s, int.MaxValue);
        s.Run("wait 1");
        Assert.Equal("00:00", s.Screen("LJUIIngame")["labelTime"]);
        Assert.False(Shown<LJUIRelay>());
        Assert.Equal(LJObjChar.E_DEATH.DeathJumpEnd, GSingletonMono<LJStageManager>.Inst.objChar.deathType);
        int nFloor = GSingletonMono<LJMap>.Inst.floorNow;
        Assert.True(nFloor >= 30, "floors " + nFloor);
        List<string> listPassed = new List<string>();
        Assert.Equal(nFloor + " F", ToResult(s, listPassed)["labelFloor"]);
        Assert.Equal("NewRecord " + nFloor, listPassed[0]);
        s.Run("click LJUIResult.OnClickHome", "wait 10");

        // Now the Bomb Bug starts; its bug comes for a climber who lingers from floor 5.
        Mode(s, "Bomb Bug");
        Assert.True(GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().uiBtnStart.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Escape the bomb bug and win rewards by floor", s.Screen("LJUIMenu")["uiLabelReward"]);
        s.Run("click LJUIMenu.OnClickStart", "wait 8");
        Assert.Null(s.Screen("LJUIIngame").GetValueOrDefault("labelTime"));
        bool IsHurry = false;
        Play(s, 5, () => IsHurry |= Shown<LJUITextHurryup>() && Shown<LJObjETCHunt>());
        Assert.True(IsHurry);
        Assert.Equal(5, GSingletonMono<LJMap>.Inst.floorNow);
        Assert.Equal("5 F", ToResult(s)["labelFloor"]);
        Assert.DoesNotContain("[Exception]", s.output);
    }

    [Fact]
    public void SpeedAndBombBugPayEveryFloorRewardOnTheResult()
    {
        using PlayerSession s = Lobby();
        // A silver pipe for each run (as if bought) warps it 50 floors up, past every reward row: 100, 300 and 500 gold.
        GSingletonMono<LJUserManager>.Inst.SetItemAmount(5, 2);
        int nGold = 1000;
        foreach (string strMode in new[] { "Speed", "Bomb Bug" })
        {
            Mode(s, strMode);
            s.Run("click LJUIMenu.OnClickStart", "wait 8");
            Dictionary<string, string> reward = s.Screen("LJUIIngameModeReward");
            Assert.Equal("10", reward["labelFloor"]);
            Assert.Equal("100", reward["labelAmount"]);
            s.Run("click LJUIIngameBoosterStart.OnClickUse");
            Play(s, 0);
            int nFloor = GSingletonMono<LJMap>.Inst.floorNow;
            Assert.True(nFloor >= 50, strMode + " floors " + nFloor);
            // Every row taken, the panel shows none.
            Assert.False(s.Screen("LJUIIngameModeReward").ContainsKey("labelFloor"));
            nGold += GSingletonMono<LJStageManager>.Inst.gold + 900;

            Dictionary<string, string> result = ToResult(s);
            Assert.Equal("900", result["labelModeReward"]);
            Assert.False(result.ContainsKey("labelRival"));
            s.Run("click LJUIResult.OnClickHome", "wait 10");
            Assert.Equal(nGold, Number(s.Screen("LJUIState")["labelJelly"]));
            Assert.Equal("30", s.Screen("LJUIState")["labelJewel"]);
        }
        Assert.DoesNotContain("[Exception]", s.output);
    }
}
