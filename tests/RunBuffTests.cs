// A run's character passives through the player: the obstacle-ignore charge and the passive timers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunBuffTests
{
	static LJStageManager Stage { get { return GSingletonMono<LJStageManager>.Inst; } }
	static LJUserManager User { get { return GSingletonMono<LJUserManager>.Inst; } }
	static LJObjChar Larva { get { return Stage.objChar; } }
	static LJMap Map { get { return GSingletonMono<LJMap>.Inst; } }
	static bool Has(LJCSVUpgrade.E_TYPE eType) { return GSingletonMono<LJBuffManager>.Inst.HasBuff(eType); }
	static bool Standing(int nFloor) { return LJObjChar.E_STATE.Moving == Larva.state && nFloor == Map.floorNow; }
	static string Seen(PlayerSession s) { return string.Format("floor {0} {1}/{2} death {3} gold {4}", Map.floorNow, Larva.state, Larva.jump, Larva.deathType, Stage.gold); }
	static void NoException(PlayerSession s) { Assert.DoesNotContain("[Exception]", s.output); }

	// From the first scene into a run of mode 0 as a player whose tutorial is done; before the start the
	// test may set the player's state (a character owned and selected...). The seed makes each run the same.
	static PlayerSession Start(Action<PlayerSession> before = null)
	{
		PlayerSession s = new PlayerSession();
		s.ToLobby();
		GSingletonMono<LJTutorialManager>.Inst.currentID = 3;
		if (null != before) before(s);
		UnityEngine.Random.InitState(7);
		s.Run("click LJUIMenu.OnClickStart", "wait 6");
		Assert.Equal(LJStageManager.E_STATE.Play, Stage.state);
		return s;
	}

	static void Until(PlayerSession s, Func<bool> cond, float fSeconds)
	{
		for (int n = (int)(fSeconds * 60f); n > 0 && !cond(); n--) s.Run("wait 0.02");
		Assert.True(cond(), "not reached: " + Seen(s));
	}

	// Taps whenever the larva stands and nothing is in the way of the jump (as RunPlayTests does).
	static void Climb(PlayerSession s, int nFloor)
	{
		for (int n = 0; n < 6000 && Map.floorNow < nFloor; n++)
		{
			Assert.True(LJObjChar.E_DEATH.Total == Larva.deathType, "died climbing: " + Seen(s));
			s.Run(LJObjChar.E_STATE.Moving == Larva.state && RunPlayTests.Clear() && (Map.floorNow + 1 == nFloor ? !Has(LJCSVUpgrade.E_TYPE.Spring) : true) ? "tap" : "wait 0.02");
		}
		Until(s, () => Standing(Map.floorNow), 2f);
		Assert.True(Map.floorNow >= nFloor, Seen(s));
	}


	static List<Dictionary<string, string>> Screens(PlayerSession s, string strType)
	{
		return s.Run("screen").Split('\n').Where(l => l.StartsWith("[Screen] " + strType + ":"))
			.Select(l => l.Substring(l.IndexOf(':') + 1).Split(" | ", StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim().Split('=', 2))
				.Where(a => a.Length == 2).GroupBy(a => a[0]).ToDictionary(g => g.Key, g => g.First()[1])).ToList();
	}
	static string[] BuffIcons(PlayerSession s) { return Screens(s, "LJUIBuffItem").Select(d => d.GetValueOrDefault("labelDesc")).ToArray(); }
	static int Items(int nFloor) { LJMap.S_Floor floor; return Map.hashFloor.TryGetValue(nFloor, out floor) ? floor.listItem.Count(i => i.gameObject.activeSelf) : 0; }
	static string BuffName(LJCSVUpgrade.E_TYPE eType) { return Localization.Get(GSingleton<LJCSVManager>.Inst.upgrade.GetData(eType, 0).strSimpleInfo); }

	[Fact]
	public void BluesIgnoreChargeSurvivesOneObstacleForACoinAndItsTimerGivesMagnetEveryTenSeconds()
	{
		using PlayerSession s = Start(t => { User.SetCharacter(4); User.userInfo.nSelCharID = 4; });
		Assert.Equal(1, Stage.obstacleIgnore);
		// the HUD shows the owned characters' passives: Yellow's and Blue's
		Assert.Equal(new[] { 2, 4 }, UnityEngine.Object.FindObjectsOfType<LJUIIngamePassiveItem>().Where(i => i.gameObject.activeInHierarchy).Select(i => i.sData.nID).OrderBy(n => n));
		Assert.False(Has(LJCSVUpgrade.E_TYPE.Magnet));

		// floor 4: the fixed obstacle is passed with the charge, for a coin
		Climb(s, 4);
		LJObjObstacle obj = Map.hashFloor[4].listObstacle.Single();
		int nGold = Stage.gold, nCoins = Items(4);
		Until(s, () => !obj.GetComponent<Collider>().enabled, 4f);
		Assert.Equal(LJObjChar.E_DEATH.Total, Larva.deathType);
		// a coin for the hit, beside the floor's coin if it was taken meanwhile
		Assert.Equal(nGold + 1 + nCoins - Items(4), Stage.gold);
		Assert.Equal(0, Stage.obstacleIgnore);

		// ten seconds of play after the start, the timer gives the magnet with its icon, and starts again
		Until(s, () => Has(LJCSVUpgrade.E_TYPE.Magnet), 10f);
		Assert.InRange(Stage.autoMagnetTime, 0f, 0.1f);
		Assert.Contains(BuffName(LJCSVUpgrade.E_TYPE.Magnet), BuffIcons(s));

		// with the charge spent, the moving obstacle on floor 7 kills
		Climb(s, 7);
		Until(s, () => LJObjChar.E_DEATH.Total != Larva.deathType, 8f);
		Assert.Equal(7, Map.floorNow);

		// a character skill's move-speed buff carries its effect on the larva
		GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.MoveSpeed, 1f);
		Assert.Contains(Larva.tmCache.GetComponentsInChildren<ParticleSystem>(), p => p.gameObject.name.StartsWith("Effect_Buff_MoveSpeed"));
		NoException(s);
	}
}
