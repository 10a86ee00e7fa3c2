// A daily-mission fruit picked up in a run.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunFruitTests
{
	static LJStageManager Stage { get { return GSingletonMono<LJStageManager>.Inst; } }
	static LJObjChar Larva { get { return Stage.objChar; } }
	static LJMap Map { get { return GSingletonMono<LJMap>.Inst; } }
	static int FruitFloor() { return (int)typeof(LJStageManager).GetField("m_nCreateFruitFloorID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Stage); }
	static bool Has(LJCSVUpgrade.E_TYPE eType) { return GSingletonMono<LJBuffManager>.Inst.HasBuff(eType); }
	static bool Standing(int nFloor) { return LJObjChar.E_STATE.Moving == Larva.state && nFloor == Map.floorNow; }
	static string Seen() { return string.Format("floor {0} {1}/{2} death {3}", Map.floorNow, Larva.state, Larva.jump, Larva.deathType); }

	static void Until(PlayerSession s, Func<bool> cond, float fSeconds)
	{
		for (int n = (int)(fSeconds * 60f); n > 0 && !cond(); n--) s.Run("wait 0.02");
		Assert.True(cond(), "not reached: " + Seen());
	}
	static void Climb(PlayerSession s, int nFloor)
	{
		for (int n = 0, nNow; n < 6000 && (nNow = Map.floorNow) < nFloor; n++)
		{
			Assert.True(LJObjChar.E_DEATH.Total == Larva.deathType, "died climbing: " + Seen());
			s.Run(LJObjChar.E_STATE.Moving == Larva.state && RunPlayTests.Clear() && (nNow + 1 == nFloor ? !Has(LJCSVUpgrade.E_TYPE.Spring) : true) ? "tap" : "wait 0.02");
		}
		Until(s, () => Standing(Map.floorNow), 2f);
	}
	static void JumpFrom(PlayerSession s, float fMin, float fMax)
	{
		int nFloor = Map.floorNow;
		Until(s, () => LJObjChar.E_STATE.Moving == Larva.state && RunPlayTests.Clear() && fMin <= Larva.transform.position.x && fMax >= Larva.transform.position.x && !Has(LJCSVUpgrade.E_TYPE.Spring), 5f);
		s.Run("tap");
		Until(s, () => LJObjChar.E_STATE.Moving == Larva.state && Map.floorNow > nFloor, 2f);
	}

	// A run whose first fruit is planned on floor 51, where the mega box's star jump lands. The floor is drawn at the run's
	// start; seed 199 plans it there, but the first session of a test process draws differently, so it is tried twice.
	static PlayerSession FruitRun()
	{
		for (int n = 0; n < 2; n++)
		{
			PlayerSession s = new PlayerSession();
			s.ToLobby();
			GSingletonMono<LJTutorialManager>.Inst.currentID = 3;
			UnityEngine.Random.InitState(199);
			s.Run("click LJUIMenu.OnClickStart", "wait 6");
			if (51 == FruitFloor()) return s;
			s.Dispose();
		}
		throw new Exception("seed 199 plans no fruit on floor 51");
	}

	static bool Lit(UISprite sp) { return sp.gameObject.activeInHierarchy && 1f == sp.color.a; }

	[Fact]
	public void AFruitCaughtOnTheMegaJumpsLandingFloorLightsItsMissionSlotInTheRunAndOnTheChallengePanel()
	{
		using PlayerSession s = FruitRun();
		LJUserManager.S_Challenge challenge = GSingletonMono<LJUserManager>.Inst.challenge;
		Assert.Equal(LJUserManager.S_Challenge.E_ChallengeState.enable, challenge.eChallengeState);
		Assert.True(challenge.nMissionitemCount > 1);
		LJUIIngame ingame = GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>();
		Assert.False(Lit(ingame.spFruit[0]));
		// the climb of RunPlayTests: fever Giant on floor 20, a doubled super jump to 31, the mega box's star jump of twenty floors
		Climb(s, 19);
		JumpFrom(s, -2.5f, -0.7f);
		Until(s, () => Has(LJCSVUpgrade.E_TYPE.Giant), 3f);
		JumpFrom(s, -2.5f, -0.7f);
		Until(s, () => LJObjChar.E_JUMP.Super == Larva.jump, 3f);
		Until(s, () => Standing(31), 4f);
		Until(s, () => Stage.isGetRandomBox, 3f);
		LJObjItemSSuperBox box = Map.hashFloor[31].listItem.OfType<LJObjItemSSuperBox>().First(i => i.gameObject.activeSelf);
		Until(s, () => LJObjChar.E_STATE.Moving == Larva.state && Mathf.Abs(box.transform.position.x - Larva.transform.position.x) < 0.3f, 3f);
		s.Run("tap");
		// floor 51 loads during the star jump with the mission's next fruit sliding at the height of a jump; the larva
		// jumps as it lands, where the fruit passes. Each step reads the same values, so the run repeats.
		LJObjItemFruit fruit = null;
		string strSeen = "";
		for (int i = 0; i < 300 && 0 == challenge.nCurrentGetFruitIndex; i++)
		{
			s.Run("wait 0.05");
			LJObjItemFruit f = UnityEngine.Object.FindObjectsOfType<LJObjItemFruit>().FirstOrDefault(o => o.gameObject.activeInHierarchy);
			fruit = fruit ?? f;
			strSeen = string.Format("{0} fruit {1} {2} loaded {3}", Seen(), null == f ? "-" : f.floorID + " " + f.transform.position, Larva.transform.position, Map.loadedFloor);
			if (LJObjChar.E_STATE.Moving == Larva.state && Map.floorNow >= 51 && (null == f || Mathf.Abs(f.transform.position.x - Larva.transform.position.x) < 1f)) s.Run("tap");
		}
		Assert.True(null != fruit && 51 == fruit.floorID, "no fruit on floor 51");
		Assert.Equal(1, challenge.nCurrentGetFruitIndex);
		Assert.True(challenge.listItem[0].isGetItem && !challenge.listItem[1].isGetItem, strSeen);
		Assert.False(fruit.gameObject.activeInHierarchy);
		// the HUD's first fruit slot is lit, the next stays dimmed
		Assert.True(Lit(ingame.spFruit[0]));
		Assert.False(Lit(ingame.spFruit[1]));
		Assert.Equal(LJUserManager.S_Challenge.E_ChallengeState.enable, challenge.eChallengeState);

		// the run ends; in the lobby the challenge panel shows the fruit lit
		Until(s, () => LJObjChar.E_DEATH.Total != Larva.deathType, 40f);
		Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 12f);
		for (int n = 0; n < 12 && !s.Run("screen").Contains("[Screen] LJUIMenu:"); n++) s.Run("wait 1", "key Escape", "wait 1");
		s.Run("wait 2", "click LJUIMenuSub.OnClickChallenge", "wait 1");
		Assert.Contains("[Screen] LJUIChallenge:", s.Run("screen"));
		LJUIChallenge panel = GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>();
		Assert.True(Lit(panel.spFruit[0]));
		Assert.False(Lit(panel.spFruit[1]));
		Assert.Equal(GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().GetSpriteName(challenge.listItem[0].nID), panel.spFruit[0].spriteName);
		Assert.DoesNotContain("[Exception]", s.output);
	}
}
