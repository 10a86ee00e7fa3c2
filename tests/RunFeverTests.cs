// The final-fever booster at a death, driven through the player as a user would.
using UnityEngine;
using Xunit;

public class RunFeverTests
{
    static LJUserManager User { get { return GSingletonMono<LJUserManager>.Inst; } }
    static LJStageManager Stage { get { return GSingletonMono<LJStageManager>.Inst; } }

    [Fact]
    public void FinalFeverAtADeathRevivesAsGiantAndItsEndEndsTheRun()
    {
        using PlayerSession s = new PlayerSession();
        s.ToLobby();
        s.Run("click LJUIMenu.OnClickBooster", "click LJUIBoosterItem#1.OnClickBuy", "wait 0.5");
        Assert.Equal(1, User.GetItemAmount(2));
        RunFlowTests.StartRun(s, 0);
        // A death offers the one final fever owned; using it brings the larva back as Giant.
        RunFlowTests.TapToDeath(s);
        Assert.Equal("1", s.Screen("LJUIRelay")["labelCount"]);
        int nFloor = RunFlowTests.Floor(s);
        s.Run("click LJUIIngameBoosterItem.OnClick", "wait 0.1");
        Assert.Null(s.Screen("LJUIRelay"));
        Assert.Equal("Giant", s.Screen("LJUIBuffItem")["labelDesc"]);
        Assert.Equal(0, User.GetItemAmount(2));
        s.Run("wait 2");
        Assert.Equal(LJStageManager.E_STATE.Play, Stage.state);
        Assert.Equal(LJObjChar.E_MODEL.Hulk, Stage.objChar.model);
        for (int i = 0; i < 6; i++) s.Run("tap", "wait 0.5");
        Assert.True(RunFlowTests.Floor(s) > nFloor + 5);
        // When the Giant ends the run ends, past the continue offer, into the result.
        for (int i = 0; i < 40 && null == s.Screen("LJUIResultNewRecord"); i++) s.Run("wait 0.25");
        Assert.Null(s.Screen("LJUIRelay"));
        Assert.Equal(RunFlowTests.Floor(s), RunFlowTests.Number(s.Screen("LJUIResultNewRecord")["uiLabelFloor"]));

        // Retry with none owned: a death offers no final fever.
        for (int i = 0; i < 6 && null == s.Screen("LJUIResult"); i++) s.Run("key Escape", "wait 1");
        s.Run("click LJUIResult.OnClickReTry", "wait 0.5");
        for (int i = 0; i < 40 && LJStageManager.E_STATE.Play != Stage.state; i++) s.Run("wait 0.25");
        RunFlowTests.TapToDeath(s);
        Assert.False(s.Screen("LJUIRelay").ContainsKey("labelCount"));
        Assert.False(GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().uiBoosterItem.gameObject.activeSelf);
        Assert.DoesNotContain("[Exception]", s.output);
    }
}
