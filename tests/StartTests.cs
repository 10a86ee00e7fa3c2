// The start: from the first scene through the lobby, a run and its result, and a second start.
using System.Collections.Generic;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Removes thousands commas and any F before parsing, so "1,200" gives 1200 and "12F" gives 12;
    /// any other text makes int.Parse throw and fails the test.
    /// </summary>
    static int Number(string strText) { return int.Parse(strText.Replace(",", "").Replace("F", "").Trim()); }

    [Fact]
    public void FirstStartPlaysARunAndTheLobbyKeepsItsGoldOnTheNextStart()
    {
        string strData;
        int nFloor, nGold;
        using (PlayerSession s = new PlayerSession())
        {
            // The data path is kept so the second session starts on the same saved data.
            strData = s.dataPath;
            s.Run("wait 2");
            Assert.NotNull(s.Screen("LJUIPermission"));
            s.Run("click LJUIPermission.OnClickRequestPermission", "wait 15");
            Dictionary<string, string> state = s.Screen("LJUIState");
            Assert.Equal(1000, Number(state["labelJelly"]));
            Assert.Equal(30, Number(state["labelJewel"]));

            s.Run("click LJUIMenu.OnClickStart", "wait 15");
            Assert.Contains("[Scene] ScenePlay", s.output);
            int nClimbed = 0;
            // Taps jump; the first run's tutorial talks are clicked away, until the character dies.
            for (int i = 0; i < 60 && null == s.Screen("LJUIRelay"); i++)
            {
                // At most eight talk pages are clicked per pass, so a talk that never closes
                // cannot stall the loop.
                for (int j = 0; j < 8 && null != s.Screen("LJUITalk"); j++) s.Run("click LJUITalk.OnClickNext", "wait 0.3");
                s.Run("tap", "wait 0.5");
                Dictionary<string, string> hud = s.Screen("LJUIIngame");
                // Keeps the highest floor seen, since the HUD may be gone once the character dies.
                if (null != hud) nClimbed = System.Math.Max(nClimbed, Number(hud["labelFloor"]));
            }
            Assert.True(nClimbed > 0, "taps climb floors");
            Assert.NotNull(s.Screen("LJUIRelay"));

            // The continue offer times out into the result chain.
            for (int i = 0; i < 30 && null == s.Screen("LJUIResultNewRecord"); i++) s.Run("wait 1");
            Assert.Equal(nClimbed, Number(s.Screen("LJUIResultNewRecord")["uiLabelFloor"]));
            s.Run("click LJUIResultNewRecord.OnClickTab", "wait 2");
            Dictionary<string, string> result = s.Screen("LJUIResult");
            nFloor = Number(result["labelFloor"]);
            nGold = Number(result["labelGold"]);
            // The result screen must agree with the floor tracked from the HUD, not just with the
            // record screen.
            Assert.Equal(nClimbed, nFloor);
            Assert.True(nGold > 0);

            s.Run("click LJUIResult.OnClickHome", "wait 10");
            // Run gold is added to the starting 1000 jelly: a run paying 35 gold leaves 1035.
            Assert.Equal(1000 + nGold, Number(s.Screen("LJUIState")["labelJelly"]));
            Assert.DoesNotContain("[Exception]", s.output);
        }

        // Passing the saved path makes this a second start rather than a fresh install.
        using (PlayerSession s = new PlayerSession(strData))
        {
            s.Run("wait 2");
            Assert.Null(s.Screen("LJUIPermission"));
            s.Run("wait 15");
            Assert.Equal(1000 + nGold, Number(s.Screen("LJUIState")["labelJelly"]));
            // The best score kept from the first run equals the floor it reached.
            Assert.Equal(nFloor, Number(s.Screen("LJUIBestScore")["uiLabelScore"]));
            Assert.DoesNotContain("[Exception]", s.output);
        }
    }
}
