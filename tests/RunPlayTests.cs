// A run, played through the player: jumping and climbing, pick-ups, buffs, obstacles and deaths.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunPlayTests
{
	static LJStageManager Stage { get { return GSingletonMono<LJStageManager>.Inst; } }
	static LJObjChar Larva { get { return Stage.objChar; } }
	static LJMap Map { get { return GSingletonMono<LJMap>.Inst; } }
	static bool Has(LJCSVUpgrade.E_TYPE eType) { return GSingletonMono<LJBuffManager>.Inst.HasBuff(eType); }
	static bool Standing(int nFloor) { return LJObjChar.E_STATE.Moving == Larva.state && nFloor == Map.floorNow; }
	static string Seen(PlayerSession s) { return string.Format("floor {0} {1}/{2} death {3} gold {4} fp {5} sp {6}", Map.floorNow, Larva.state, Larva.jump, Larva.deathType, Stage.gold, Stage.fp, Stage.sp); }

	static int g_nSeed = 7;

	// From the first scene into a run of the mode (its index in the lobby), as a player whose tutorial (three talks) is done.
	static PlayerSession Start(int nMode = 0, string strData = null)
	{
		PlayerSession s = new PlayerSession(strData);
		s.ToLobby();
		GSingletonMono<LJTutorialManager>.Inst.currentID = 3;
		for (int i = 0; i < nMode; i++) s.Run("click LJUIMenu.OnClikNext");
		// the same run each time: the lobby's wait on the network takes a varying number of frames
		UnityEngine.Random.InitState(g_nSeed);
		s.Run("click LJUIMenu.OnClickStart", "wait 6");
		Assert.Equal(LJStageManager.E_STATE.Play, Stage.state);
		return s;
	}

	static void Until(PlayerSession s, Func<bool> cond, float fSeconds)
	{
		for (int n = (int)(fSeconds * 60f); n > 0 && !cond(); n--) s.Run("wait 0.02");
		Assert.True(cond(), "not reached: " + Seen(s));
	}

	// Taps as a player does: whenever the larva stands and nothing is in the way of the jump (nor a spring
	// would carry it past the floor). Reading the game's values draws on Random (GCryptValue), so a run
	// repeats only as long as the same values are read.
	static void Climb(PlayerSession s, int nFloor)
	{
		for (int n = 0, nNow; n < 6000 && (nNow = Map.floorNow) < nFloor; n++)
		{
			Assert.True(LJObjChar.E_DEATH.Total == Larva.deathType, "died climbing: " + Seen(s));
			s.Run(LJObjChar.E_STATE.Moving == Larva.state && Clear() && (nNow + 1 == nFloor ? !Has(LJCSVUpgrade.E_TYPE.Spring) : true) ? "tap" : "wait 0.02");
		}
		Until(s, () => Standing(Map.floorNow), 2f);
		Assert.True(Map.floorNow >= nFloor, Seen(s));
	}

	// Nothing in the way of a jump from where the larva stands (the other run tests climb with it too).
	internal static bool Clear()
	{
		Vector3 vChar = Larva.transform.position;
		foreach (LJObjObstacle obj in UnityEngine.Object.FindObjectsOfType<LJObjObstacle>())
		{
			if (!obj.gameObject.activeInHierarchy) continue;
			Vector3 v = obj.transform.position;
			float fUp = v.y - vChar.y, fSide = Mathf.Abs(v.x - vChar.x);
			if (fUp > -0.5f && fUp < (obj is LJObjObstacleFloorMove ? 7f : 3.2f) && fSide < 1.1f) return false;
		}
		return true;
	}

	// The labels of every shown screen of the type (the HUD can show several items of one type).
	static List<Dictionary<string, string>> Screens(PlayerSession s, string strType)
	{
		return s.Run("screen").Split('\n').Where(l => l.StartsWith("[Screen] " + strType + ":"))
			.Select(l => l.Substring(l.IndexOf(':') + 1).Split(" | ", StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim().Split('=', 2))
				.Where(a => a.Length == 2).GroupBy(a => a[0]).ToDictionary(g => g.Key, g => g.First()[1])).ToList();
	}
	static string[] BuffIcons(PlayerSession s) { return Screens(s, "LJUIBuffItem").Select(d => d.GetValueOrDefault("labelDesc")).ToArray(); }
	static bool Shown(PlayerSession s, string strType) { return s.Run("screen").Contains("[Screen] " + strType + ":"); }
	static void NoException(PlayerSession s) { Assert.DoesNotContain("[Exception]", s.output); }

	[Fact]
	public void TapF1AndASwipeEachClimbAFloorWhileFloorsStreamInAndTheSpeedRises()
	{
		using PlayerSession s = Start();
		int nLoaded = Map.loadedFloor;
		Assert.Equal("0", s.Screen("LJUIIngame")["labelFloor"]);

		s.Run("tap");
		Until(s, () => Standing(1), 1.5f);
		// the first speed is set without the speed-up text
		Assert.Equal(0.4f, Map.groundSpeed, 3);
		Assert.False(Shown(s, "LJUITextSpeedUp"));

		s.Run("key F1");
		Until(s, () => Standing(2), 1.5f);

		// a swipe from the screen's lower edge: LJInputPlay takes it (the tap path only jumps inside the view)
		EngineLoop.Swipe(new Vector2(360f, -10f), new Vector2(360f, 400f));
		Until(s, () => Standing(3), 1.5f);

		Climb(s, 10);
		s.Run("wait 0.1");
		Assert.Equal("10", s.Screen("LJUIIngame")["labelFloor"]);
		Assert.True(Map.loadedFloor > Map.floorNow + 3 && Map.loadedFloor >= nLoaded + 6, "loaded " + Map.loadedFloor);
		Assert.Equal(0.6f, Map.groundSpeed, 3);
		Assert.True(Shown(s, "LJUITextSpeedUp"));
		NoException(s);
	}

	[Fact]
	public void NoJumpBeforeTheRunMovesNorOnAWidgetNorByF1WithTheCursorOffTheView()
	{
		using PlayerSession s = new PlayerSession();
		s.ToLobby();
		GSingletonMono<LJTutorialManager>.Inst.currentID = 3;
		UnityEngine.Random.InitState(7);
		s.Run("click LJUIMenu.OnClickStart", "wait 4", "tap", "key F1");
		Assert.Equal(LJObjChar.E_STATE.Ready, Larva.state);
		Until(s, () => Standing(0), 4f);

		// a press on a widget: NGUI selects it, and neither the tap nor the swipe input jumps
		GameObject goRoot = new GameObject("UI Root");
		goRoot.AddComponent<UIRoot>();
		try
		{
			UICamera.selectedObject = GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().labelFloor.gameObject;
			s.Run("tap", "wait 1");
			Assert.True(Standing(0), Seen(s));
		}
		finally
		{
			UICamera.selectedObject = null;
			UnityEngine.Object.Destroy(goRoot);
		}
		s.Run("tap");
		Until(s, () => Standing(1), 1.5f);

		// F1 acts only while the cursor is in the view: a press off the view leaves it there
		EngineLoop.Tap(new Vector2(360f, -10f));
		Until(s, () => Standing(2), 1.5f);
		s.Run("key F1", "wait 1");
		Assert.True(Standing(2), Seen(s));
		NoException(s);
	}

	static int Items(int nFloor) { LJMap.S_Floor floor; return Map.hashFloor.TryGetValue(nFloor, out floor) ? floor.listItem.Count(i => i.gameObject.activeSelf) : 0; }
	static string BuffName(LJCSVUpgrade.E_TYPE eType) { return Localization.Get(GSingleton<LJCSVManager>.Inst.upgrade.GetData(eType, 0).strSimpleInfo); }
	static LJCSVUpgrade.E_TYPE[] Buffs() { return GSingletonMono<LJBuffManager>.Inst.GetComponentsInChildren<LJBuff>().Select(b => b.type).ToArray(); }

	// One jump up, taken where the larva stands at x inside [fMin, fMax], one floor unless a spring is wanted.
	static void JumpFrom(PlayerSession s, float fMin, float fMax, bool IsSpring = false)
	{
		int nFloor = Map.floorNow;
		Until(s, () => LJObjChar.E_STATE.Moving == Larva.state && Clear() && fMin <= Larva.transform.position.x && fMax >= Larva.transform.position.x && (IsSpring || !Has(LJCSVUpgrade.E_TYPE.Spring)), 5f);
		s.Run("tap");
		Until(s, () => LJObjChar.E_STATE.Moving == Larva.state && Map.floorNow > nFloor, 2f);
	}

	[Fact]
	public void CoinsJellySpBoxGiftBoxCandyAndSpringEachGiveWhatTheyHold()
	{
		using PlayerSession s = Start();
		// floor 1: three coins, a coin and a fever point each
		Climb(s, 1);
		Until(s, () => 0 == Items(1), 4f);
		Assert.Equal(3, Stage.gold);
		Assert.Equal(3, Stage.fp);
		// floor 2: a jelly, five fever points and no coin
		JumpFrom(s, -2f, 2f);
		Until(s, () => 0 == Items(2), 4f);
		Assert.Equal(3, Stage.gold);
		Assert.Equal(8, Stage.fp);
		// floor 3: a coin and an SP box, taken walking: one SP with its text
		JumpFrom(s, -0.8f, 0.8f);
		Until(s, () => 1 == Stage.sp, 3f);
		Assert.True(Shown(s, "LJUITextSP"));
		Until(s, () => 0 == Items(3), 3f);
		Assert.Equal(4, Stage.gold);
		Assert.Equal(9, Stage.fp);

		// floor 6: the gift box patrolling at the larva's head gives one of its buffs, shown with its icon
		Climb(s, 6);
		LJCSVUpgrade.E_TYPE[] arrBefore = Buffs();
		Until(s, () => 0 == Items(6), 6f);
		LJCSVUpgrade.E_TYPE eGift = Buffs().Except(arrBefore).Single();
		Assert.Contains(eGift, new[] { LJCSVUpgrade.E_TYPE.Giant, LJCSVUpgrade.E_TYPE.Magnet, LJCSVUpgrade.E_TYPE.Shadow, LJCSVUpgrade.E_TYPE.Shield, LJCSVUpgrade.E_TYPE.ChangeItem, LJCSVUpgrade.E_TYPE.Spring });
		Assert.Contains(BuffName(eGift), BuffIcons(s));

		// floor 8: a candy gives five coins; the spring gives its buff, and the next jump climbs two floors
		Climb(s, 7);
		int nGold = Stage.gold;
		JumpFrom(s, -0.8f, 0.8f);
		Until(s, () => 0 == Items(8), 4f);
		Assert.Equal(nGold + 5, Stage.gold);
		Assert.True(Has(LJCSVUpgrade.E_TYPE.Spring));
		Assert.Contains("Spring", BuffIcons(s));
		JumpFrom(s, -2.5f, 2.5f, true);
		Assert.Equal(10, Map.floorNow);
		NoException(s);
	}

	static T Item<T>(int nFloor) where T : LJObjItem { LJMap.S_Floor floor; return Map.hashFloor.TryGetValue(nFloor, out floor) ? floor.listItem.OfType<T>().FirstOrDefault(i => i.gameObject.activeSelf) : null; }

	[Fact]
	public void FeverGiantSurvivesAHitAndDoublesTheSuperJumpUpToTheRandomBoxAndTheMegaBox()
	{
		using PlayerSession s = Start();
		Climb(s, 19);
		// floor 20: a pile of fifteen jellies brings the fever to 75 and starts the Giant buff, which survives the obstacle
		JumpFrom(s, -2.5f, -0.7f);
		Until(s, () => Has(LJCSVUpgrade.E_TYPE.Giant), 3f);
		Assert.Equal(75, Stage.fp);
		Assert.Contains("Giant", BuffIcons(s));
		int nGold = Stage.gold;
		LJObjObstacle obj = Map.hashFloor[20].listObstacle.Single();
		Until(s, () => !obj.GetComponent<Collider>().enabled, 3f);
		Assert.Equal(nGold + 1, Stage.gold);
		Assert.Equal(LJObjChar.E_DEATH.Total, Larva.deathType);
		// floor 21: five SP boxes make a super jump, doubled by the Giant: ten floors, to floor 31
		JumpFrom(s, -2.5f, -0.7f);
		Until(s, () => LJObjChar.E_JUMP.Super == Larva.jump, 3f);
		Assert.True(Shown(s, "LJUITextSuperJump"));
		// floor 31, just loaded: the random box slides by at the larva's height, the mega box at the height of a jump
		Until(s, () => Standing(31), 4f);
		Assert.Equal(0, Stage.sp);
		Assert.True(Has(LJCSVUpgrade.E_TYPE.Unbeatable));
		Until(s, () => Stage.isGetRandomBox, 3f);
		LJObjItemSSuperBox box = Item<LJObjItemSSuperBox>(31);
		Until(s, () => LJObjChar.E_STATE.Moving == Larva.state && Mathf.Abs(box.transform.position.x - Larva.transform.position.x) < 0.3f, 3f);
		s.Run("tap");
		// the mega box: a star jump of twenty floors
		Until(s, () => LJObjChar.E_JUMP.Star == Larva.jump, 1f);
		Assert.True(Shown(s, "LJUITextMegaJump"));
		Until(s, () => Standing(51), 8f);
		NoException(s);
	}

	// After a run, the Back key goes through the continue offer and the result screens to the lobby.
	static void BackToLobby(PlayerSession s)
	{
		for (int n = 0; n < 12 && !Shown(s, "LJUIMenu"); n++) s.Run("wait 1", "key Escape", "wait 1");
		s.Run("wait 2");
		Assert.True(Shown(s, "LJUIMenu"));
	}

	// Walks on (no tap) until the larva dies.
	static void WalkToDeath(PlayerSession s, float fSeconds) { Until(s, () => LJObjChar.E_DEATH.Total != Larva.deathType, fSeconds); }

	[Fact]
	public void TheTombOnTheBestFloorGivesShadowThatPassesThroughTheObstacle()
	{
		using PlayerSession s = Start();
		// the first run ends on floor 4 against the fixed obstacle, and the result makes it the best floor
		Climb(s, 4);
		WalkToDeath(s, 4f);
		Assert.Equal(LJObjChar.E_DEATH.Normal, Larva.deathType);
		Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 12f);
		BackToLobby(s);
		Assert.Equal("4", s.Screen("LJUIBestScore")["uiLabelScore"]);

		// the next run: the tomb lies on floor 4
		UnityEngine.Random.InitState(7);
		s.Run("click LJUIMenu.OnClickStart", "wait 6");
		Assert.NotNull(Item<LJObjItemTomb>(4));
		Climb(s, 4);
		Until(s, () => Has(LJCSVUpgrade.E_TYPE.Shadow), 3f);
		Assert.True(Shown(s, "LJUITextGhost"));
		Assert.Contains(BuffName(LJCSVUpgrade.E_TYPE.Shadow), BuffIcons(s));
		Until(s, () => 0 == Items(4), 3f);
		int nGold = Stage.gold;
		s.Run("wait 2");
		Assert.True(Standing(4), Seen(s));
		Assert.Equal(nGold, Stage.gold);
		NoException(s);
	}

	[Fact]
	public void TheMovingObstacleACannonBallAndTheRollingBlockEachKill()
	{
		// floor 7: the obstacle walking to and fro
		using (PlayerSession s = Start())
		{
			Climb(s, 7);
			WalkToDeath(s, 8f);
			Assert.Equal(7, Map.floorNow);
			Assert.Equal(LJObjChar.E_DEATH.Normal, Larva.deathType);
			Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 12f);
			Assert.True(Shown(s, "LJUIRelay"));
			NoException(s);
		}
		// floor 11: the cannon shoots balls across the floor
		using (PlayerSession s = Start())
		{
			Climb(s, 11);
			WalkToDeath(s, 8f);
			Assert.Equal(11, Map.floorNow);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<LJObjObstacle>(), o => o is LJObjObstacleBullet && o.gameObject.activeInHierarchy && Mathf.Abs(o.transform.position.x - Larva.transform.position.x) < 0.8f);
			NoException(s);
		}
		// floor 10: the block rolling down the floors hits from above: a death that flies up
		using (PlayerSession s = Start())
		{
			Climb(s, 10);
			WalkToDeath(s, 12f);
			Assert.Equal(LJObjChar.E_DEATH.Up, Larva.deathType);
			Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 12f);
			NoException(s);
		}
	}

	[Fact]
	public void FallingOffTheViewTheHunterAndTheClockEachEndARun()
	{
		// standing on floor 1, the view climbs away: the larva falls off
		using (PlayerSession s = Start())
		{
			Climb(s, 1);
			WalkToDeath(s, 40f);
			Assert.Equal(LJObjChar.E_DEATH.FloorDrop, Larva.deathType);
			Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 12f);
			NoException(s);
		}
		// a run past floor 30 (fever and super jump on floors 20-21) that ends standing on floor 31
		using (PlayerSession s = Start())
		{
			Climb(s, 19);
			JumpFrom(s, -2.5f, -0.7f);
			Until(s, () => Has(LJCSVUpgrade.E_TYPE.Giant), 3f);
			JumpFrom(s, -2.5f, -0.7f);
			Until(s, () => Standing(31), 6f);
			WalkToDeath(s, 40f);
			Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 12f);
			BackToLobby(s);

			// the 31 floors open the bomb mode: from floor 5 the hunter comes with its text after 1.5 s of walking, and eats the larva
			s.Run("click LJUIMenu.OnClikNext", "click LJUIMenu.OnClikNext", "click LJUIMenu.OnClikNext");
			Assert.True(GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().uiBtnStart.GetComponent<BoxCollider>().enabled);
			UnityEngine.Random.InitState(7);
			s.Run("click LJUIMenu.OnClickStart", "wait 6");
			Assert.Equal(3, Stage.mode);
			Climb(s, 5);
			Assert.False(Shown(s, "LJUITextHurryup"));
			Until(s, () => Shown(s, "LJUITextHurryup"), 2f);
			Assert.True(Stage.objHunt.gameObject.activeSelf);
			WalkToDeath(s, 6f);
			Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 6f);
			NoException(s);
		}
		// the time mode: when its minute is over the run ends where the larva stands (a run of seed 8 that Survive lives through)
		g_nSeed = 8;
		using (PlayerSession s = Start(1))
		{
			g_nSeed = 7;
			Assert.Equal("01:00", s.Screen("LJUIIngame")["labelTime"]);
			Survive(s, 58f);
			WalkToDeath(s, 6f);
			Assert.Equal(LJObjChar.E_DEATH.DeathJumpEnd, Larva.deathType);
			Assert.Equal(0, Stage.leftTime);
			Until(s, () => LJStageManager.E_STATE.GameOver == Stage.state, 6f);
			NoException(s);
		}
	}

	// Keeps the larva alive for the time: it climbs a floor whenever the view has drawn near or an obstacle shares its floor.
	static void Survive(PlayerSession s, float fSeconds)
	{
		float fEnd = Time.time + fSeconds, fLanded = Time.time;
		while (Time.time < fEnd)
		{
			Assert.True(LJObjChar.E_DEATH.Total == Larva.deathType, "died: " + Seen(s));
			LJMap.S_Floor floor;
			bool IsBusy = Map.hashFloor.TryGetValue(Map.floorNow, out floor) && 0 < floor.listObstacle.Count;
			if (LJObjChar.E_STATE.Moving == Larva.state && Clear() && (IsBusy || Time.time - fLanded > 2f)) { s.Run("tap"); fLanded = Time.time + 0.8f; }
			else s.Run("wait 0.02");
		}
	}

	// A run whose gift box on floor 6 gives the buff: the gift is random, so the runs are tried from a seed that gives it.
	static PlayerSession GiftRun(LJCSVUpgrade.E_TYPE eType, int nSeed)
	{
		for (int n = 0; n < 30; n++, nSeed++)
		{
			g_nSeed = nSeed;
			PlayerSession s = Start();
			g_nSeed = 7;
			try
			{
				Climb(s, 6);
				Until(s, () => 0 == Items(6), 6f);
			}
			catch { s.Dispose(); throw; }
			if (Has(eType)) return s;
			s.Dispose();
		}
		throw new Exception("no gift box gave " + eType);
	}

	[Fact]
	public void AShieldTakesOneHitAndLeavesTwoSecondsUnbeatableThenAHitKills()
	{
		using PlayerSession s = GiftRun(LJCSVUpgrade.E_TYPE.Shield, 11);
		Assert.Contains(BuffName(LJCSVUpgrade.E_TYPE.Shield), BuffIcons(s));
		Assert.True(Shown(s, "LJUITextShield"));
		// floor 7: the moving obstacle meets the shield
		Climb(s, 7);
		int nGold = Stage.gold;
		Until(s, () => !Has(LJCSVUpgrade.E_TYPE.Shield), 8f);
		Assert.True(Has(LJCSVUpgrade.E_TYPE.Unbeatable));
		Assert.Equal(LJObjChar.E_DEATH.Total, Larva.deathType);
		Assert.Equal(nGold, Stage.gold);
		s.Run("wait 1.5");
		Assert.Equal(LJObjChar.E_DEATH.Total, Larva.deathType);
		// with the shield spent, the next meeting kills
		WalkToDeath(s, 8f);
		Assert.Equal(7, Map.floorNow);
		NoException(s);
	}

	[Fact]
	public void TheMagnetDrawsCoinsFromTheFloorAbove()
	{
		using PlayerSession s = GiftRun(LJCSVUpgrade.E_TYPE.Magnet, 4);
		Assert.Contains(BuffName(LJCSVUpgrade.E_TYPE.Magnet), BuffIcons(s));
		Climb(s, 7);
		// the coin on floor 9 comes down to the larva as it reaches floor 8 (the candy beside it there gives five)
		int nGold = Stage.gold;
		JumpFrom(s, -0.5f, 0.5f);
		Until(s, () => 0 == Items(9), 3f);
		Assert.Equal(8, Map.floorNow);
		Assert.Contains(Stage.gold - nGold, new[] { 1, 6 });
		NoException(s);
	}

	[Fact]
	public void SuperCandyChangeItemAndCoinCreatorGiveWhatTheyHold()
	{
		using PlayerSession s = Start();
		// floor 12: the super candy gives a candy point
		Climb(s, 12);
		Until(s, () => null == Item<LJObjItemSuperCandy>(12), 4f);
		Assert.Equal(1, Stage.cp);
		// floor 14: the change item turns the obstacles that hold coins into coins, with its icon
		Climb(s, 14);
		LJObjObstacle obj = Map.hashFloor[13].listObstacle.Single();
		Until(s, () => Has(LJCSVUpgrade.E_TYPE.ChangeItem), 4f);
		Assert.Contains(BuffName(LJCSVUpgrade.E_TYPE.ChangeItem), BuffIcons(s));
		Assert.False(obj.gameObject.activeSelf);
		Assert.Equal(3, Map.hashFloor[13].listItem.Count(i => i is LJObjItemGold && i.gameObject.activeSelf));
		// and the coin creator spills five coins onto floor 15
		Until(s, () => 5 <= Map.hashFloor[15].listItem.Count(i => i is LJObjItemGold), 4f);
		NoException(s);
	}
}
