// The final-fever booster at a death, driven through the player as a user would.
using UnityEngine;
using Xunit;

public class RunFeverTests
{
    /// <summary>
    /// Strips thousands commas and the letter F before parsing, so "1,204F" reads as 1204.
    /// </summary>
    static int Number(string strText) { return int.Parse(strText.Replace(",", "").Replace("F", "").Trim()); }
    static LJUserManager User { get { return GSingletonMono<LJUserManager>.Inst; } }
    static LJStageManager Stage { get { return GSingletonMono<LJStageManager>.Inst; } }
    static int Floor(PlayerSession s) { return Number(s.Screen("LJUIIngame")["labelFloor"]); }

    static void Talks(PlayerSession s)
    {
        // At most eight clicks per call, so a talk that never closes cannot hang the test.
        for (int j = 0; j < 8 && null != s.Screen("LJUITalk"); j++) s.Run("click LJUITalk.OnClickNext", "wait 0.2");
    }

    static void StartRun(PlayerSession s)
    {
        Assert.Contains("[Scene] ScenePlay", s.Run("click LJUIMenu.OnClickStart", "wait 2"));
        for (int i = 0; i < 40 && LJStageManager.E_STATE.Play != Stage.state; i++) s.Run("wait 0.25");
    }

    static void TapToDeath(PlayerSession s)
    {
        // Talks are cleared before each tap so they do not swallow it; the cap of 160 taps bounds
        // a run that never dies.
        for (int i = 0; i < 160 && null == s.Screen("LJUIRelay"); i++) { Talks(s); s.Run("tap", "wait 0.25"); }
        s.Run("wait 0.1");
        Assert.NotNull(s.Screen("LJUIRelay"));
    }

    [Fact]
    public void FinalFeverAtADeathRevivesAsGiantAndItsEndEndsTheRun()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        s.Run("click LJUIMenu.OnClickBooster", "click LJUIBoosterItem#1.OnClickBuy", "wait 0.5");
        // Exactly one must be owned, which the continue offer shows as its count below.
        Assert.Equal(1, User.GetItemAmount(2));
        StartRun(s);
        // A death offers the one final fever owned; using it brings the larva back as Giant.
        TapToDeath(s);
        Assert.Equal("1", s.Screen("LJUIRelay")["labelCount"]);
        // The death floor is the baseline for measuring the Giant's climb.
        int nFloor = Floor(s);
        s.Run("click LJUIIngameBoosterItem.OnClick", "wait 0.1");
        Assert.Null(s.Screen("LJUIRelay"));
        Assert.Equal("Giant", s.Screen("LJUIBuffItem")["labelDesc"]);
        Assert.Equal(0, User.GetItemAmount(2));
        s.Run("wait 2");
        Assert.Equal(LJStageManager.E_STATE.Play, Stage.state);
        Assert.Equal(LJObjChar.E_MODEL.Hulk, Stage.objChar.model);
        for (int i = 0; i < 6; i++) s.Run("tap", "wait 0.5");
        // Six taps as Giant must carry the larva more than five floors past the death floor.
        Assert.True(Floor(s) > nFloor + 5);
        // When the Giant ends the run ends, past the continue offer, into the result.
        for (int i = 0; i < 40 && null == s.Screen("LJUIResultNewRecord"); i++) s.Run("wait 0.25");
        Assert.Null(s.Screen("LJUIRelay"));
        // The new-record screen reports the floor the HUD shows.
        Assert.Equal(Floor(s), Number(s.Screen("LJUIResultNewRecord")["uiLabelFloor"]));

        // Retry with none owned: a death offers no final fever.
        for (int i = 0; i < 6 && null == s.Screen("LJUIResult"); i++) s.Run("key Escape", "wait 1");
        s.Run("click LJUIResult.OnClickReTry", "wait 0.5");
        for (int i = 0; i < 40 && LJStageManager.E_STATE.Play != Stage.state; i++) s.Run("wait 0.25");
        TapToDeath(s);
        // With nothing owned, the offer has neither a count label nor an active booster button.
        Assert.False(s.Screen("LJUIRelay").ContainsKey("labelCount"));
        Assert.False(GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().uiBoosterItem.gameObject.activeSelf);
        Assert.DoesNotContain("[Exception]", s.output);
    }
}
