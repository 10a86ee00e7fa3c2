/*
 * These xUnit tests drive the lobby through a PlayerSession script of commands ("click
 * Type#n.Method", "wait seconds", "screen"). After each step they check two things: the label text
 * the session reports through Screen, and the live singleton state behind it. The helpers turn a
 * predicate into the "#n" index the player expects, then check buttons by both their visual state
 * and their collider. Tests often write user fields directly (floors, gold, donut cash) to reach a
 * case without playing, then wait or re-centre a card so the UI re-reads them. Every test ends
 * with NoFault.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The lobby's play-mode carousel, the character shop (buy, select, upgrade) and the booster shop
// (boosters, stat upgrades), driven through the player from the program's start.
public class LobbyCharacterTests
{
	/// <summary>
	/// The tests read and write this singleton's fields directly to set up cases, and the running
	/// lobby sees those changes.
	/// </summary>
	static LJUserManager User { get { return GSingletonMono<LJUserManager>.Inst; } }
	static T UI<T>() where T : GUIBase { return GSingletonMono<GUIManager>.Inst.Get<T>(); }

	// The n the player's "click Type#n" gives the shown T that matches (the player's own lookup).
	static int Shown<T>(Func<T, bool> match)
	{
		// Objects that are not active in the hierarchy are dropped before indexing, so hidden
		// cards or items never shift the "#n" the player resolves.
		var arr = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToList();
		int n = arr.FindIndex(x => match(x));
		// FindIndex gives -1 when nothing matches; failing here names the type instead of sending
		// a click to a wrong or negative index.
		Assert.True(n >= 0, typeof(T).Name + " not shown");
		return n;
	}

	// A tap on a character card: its UICenterOnClick springs it to the centre, where it gets selected.
	static void TapCard(PlayerSession s, int nID)
	{
		// The null-conditional makes UICenterOnClick components without an LJUICharacterItem
		// compare null to nID and never match. The 1.5 s wait lets the spring finish before
		// selectID is read.
		s.Run("click UICenterOnClick#" + Shown<UICenterOnClick>(c => c.GetComponent<LJUICharacterItem>()?.data.nID == nID) + ".OnClick", "wait 1.5");
		Assert.Equal(nID, UI<LJUICharacter>().selectID);
	}

	/// <summary>
	/// First throws when no card with that nID is found, so a missing card fails the test at once.
	/// </summary>
	static LJUICharacterItem Card(int nID) { return UnityEngine.Object.FindObjectsOfType<LJUICharacterItem>().First(c => c.data.nID == nID); }

	static string Click<T>(PlayerSession s, Func<T, bool> match, string strMethod)
	{
		// Returns the session output for the click, with a short 0.2 s wait so the handler's
		// effects show before the caller asserts.
		return s.Run("click " + typeof(T).Name + "#" + Shown(match) + "." + strMethod, "wait 0.2");
	}

	static LJUIBoosterItem Booster(int nID) { return UnityEngine.Object.FindObjectsOfType<LJUIBoosterItem>().First(b => b.data.nID == nID); }

	static LJUIUpgradeItem Stat(LJCSVUpgrade.E_TYPE eType) { return UnityEngine.Object.FindObjectsOfType<LJUIUpgradeItem>().First(u => u.type == eType); }

	/// <summary>
	/// Both checks require the visual state and the collider to agree, so a button greyed out but
	/// still clickable (or the reverse) fails Enabled and Off alike.
	/// </summary>
	static bool Enabled(UIButton button) { return button.state != UIButtonColor.State.Disabled && button.GetComponent<BoxCollider>().enabled; }
	static bool Off(UIButton button) { return button.state == UIButtonColor.State.Disabled && !button.GetComponent<BoxCollider>().enabled; }

	static void NoFault(PlayerSession s)
	{
		Assert.DoesNotContain("[Exception]", s.output);
		// Prepending "\n" lets a line starting with "? " match even when it is the very first line
		// of the output.
		Assert.DoesNotContain("\n? ", "\n" + s.output);
	}

	[Fact]
	public void ArrowsAndCardsChangeTheModeNameInfoAndBestFloor()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		// Best floors are seeded per mode: mode 1 (Time Attack) shows 12, mode 2 (Speed) shows 7,
		// and Classic, left unset, shows "0".
		User.highScore.SetFloor(1, 12);
		User.highScore.SetFloor(2, 7);
		LJUIMenu menu = UI<LJUIMenu>();

		// One Next moves from Classic (mode 0) to Time Attack (mode 1), which shows no reward
		// label and has no Start text beyond its name.
		s.Run("click LJUIMenu.OnClikNext");
		var screen = s.Screen("LJUIMenu");
		Assert.Equal("Time Attack", screen["uiLabelStart"]);
		Assert.Equal("Climb as high as you can in 60 seconds.", screen["uiLabelInfo"]);
		Assert.False(screen.ContainsKey("uiLabelReward"));
		Assert.Equal("12", s.Screen("LJUIBestScore")["uiLabelScore"]);
		Assert.True(menu.goLeaderBoard.activeSelf && !menu.goRank.activeSelf && menu.goLeft.activeSelf);

		// A tap on the Mode2 background selects that mode and centres it; the 1 s wait lets the
		// carousel settle before centredObject is read.
		s.Run("click LJUIBGItem#" + Shown<LJUIBGItem>(b => b.name == "Mode2") + ".OnClickSelect", "wait 1");
		screen = s.Screen("LJUIMenu");
		Assert.Equal("Speed", screen["uiLabelStart"]);
		Assert.Equal("Climb fast and win rewards by floor", screen["uiLabelReward"]);
		Assert.Equal("7", s.Screen("LJUIBestScore")["uiLabelScore"]);
		Assert.Equal(2, GSingletonMono<LJStageManager>.Inst.mode);
		Assert.Equal("Mode2", menu.centerChild.centeredObject.name);

		// Back to the first mode; Prev there does nothing.
		s.Run("click LJUIMenu.OnClikPrev", "click LJUIMenu.OnClikPrev", "wait 1", "click LJUIMenu.OnClikPrev", "wait 1");
		screen = s.Screen("LJUIMenu");
		Assert.Equal("Classic", screen["uiLabelStart"]);
		Assert.False(screen.ContainsKey("uiLabelReward"));
		Assert.Equal("0", s.Screen("LJUIBestScore")["uiLabelScore"]);
		Assert.Equal(0, GSingletonMono<LJStageManager>.Inst.mode);
		// On the first mode the left arrow is hidden and Rank replaces the leaderboard button, the
		// reverse of what Time Attack showed.
		Assert.True(menu.goRank.activeSelf && !menu.goLeaderBoard.activeSelf && !menu.goLeft.activeSelf && menu.goRight.activeSelf);
		NoFault(s);
	}

	[Fact]
	public void ALockedModeDisablesStartUntilTotalFloorsReachIt()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		LJUIMenu menu = UI<LJUIMenu>();

		// Bomb Bug opens at 30 total floors; Next on the last mode does nothing.
		s.Run("click LJUIMenu.OnClikNext", "click LJUIMenu.OnClikNext", "click LJUIMenu.OnClikNext", "click LJUIMenu.OnClikNext", "wait 1");
		var screen = s.Screen("LJUIMenu");
		Assert.Equal("Bomb Bug", screen["uiLabelStart"]);
		Assert.Equal("Unlocks at floor 30", screen["uiLabelLimit"]);
		Assert.False(screen.ContainsKey("uiLabelReward"));
		Assert.True(Off(menu.uiBtnStart));
		// Four Nexts land on mode 3, not 4: the fourth press on the last mode changes nothing.
		Assert.Equal(3, menu.mode);
		Assert.True(!menu.goRight.activeSelf && menu.goLeft.activeSelf);

		// The menu does not re-read total floors by itself, so Prev then Next redraws mode 3
		// against the new value of 30.
		User.totalScore.nFloor = 30;
		s.Run("click LJUIMenu.OnClikPrev", "click LJUIMenu.OnClikNext", "wait 1");
		screen = s.Screen("LJUIMenu");
		Assert.False(screen.ContainsKey("uiLabelLimit"));
		Assert.Equal("Escape the bomb bug and win rewards by floor", screen["uiLabelReward"]);
		Assert.True(Enabled(menu.uiBtnStart));
		NoFault(s);
	}

	[Fact]
	public void BuyingWithDonutsAndGoldAndSelectingAreKeptForTheNextStart()
	{
		string strData;
		using (var s = new PlayerSession())
		{
			// The first session's data path is kept so the second session loads what the first one
			// saved.
			strData = s.dataPath;
			s.ToLobby();
			s.Run("click LJUIMenu.OnClickCharacter", "wait 1");
			TapCard(s, 4);
			// Blue (id 4) costs 20 donuts. After the buy the button turns to Select and the card
			// gains its owned check.
			Assert.Equal("20", s.Screen("LJUICharacter")["labelCash"]);
			Assert.True(Enabled(UI<LJUICharacter>().uiButtonBuy));
			s.Run("click LJUICharacter.OnClickBuy", "wait 0.2");
			Assert.Equal("10", s.Screen("LJUIState")["labelJewel"]);
			Assert.Equal(LJUICharacter.E_ButtonState.Select, UI<LJUICharacter>().btnState);
			Assert.True(Card(4).goCheck.activeSelf);
			s.Run("click LJUICharacter.OnClickSelect", "wait 0.2");
			Assert.Equal(LJUICharacter.E_ButtonState.Selected, UI<LJUICharacter>().btnState);
			// goCheck marks an owned card and goCheckSelect the selected one; Yellow (2) stays
			// owned after losing the selection.
			Assert.True(Card(4).goCheckSelect.activeSelf && !Card(2).goCheckSelect.activeSelf && Card(2).goCheck.activeSelf);

			// Green: 800 gold before 50 floors; bought, then a tap on its centred card selects it.
			TapCard(s, 5);
			Assert.Equal("800", s.Screen("LJUICharacter")["labelLimitPrice"]);
			s.Run("click LJUICharacter.OnClickBuy", "wait 0.2");
			// Gold falls from the 1,000 a new session holds (the other tests' prices bear this
			// out) by Green's 800 to 200.
			Assert.Equal("200", s.Screen("LJUIState")["labelJelly"]);
			// Green is now owned and centred, so clicking its card selects it.
			Click<LJUICharacterItem>(s, c => c.data.nID == 5, "OnClickCharacter");
			Assert.Equal(5, User.userInfo.nSelCharID);
			s.Run("click LJUICharacter.OnclickClose", "wait 0.5");
			Assert.Null(s.Screen("LJUICharacter"));
			Assert.NotNull(s.Screen("LJUIMenu"));
			NoFault(s);
		}
		// Same data path, so the money, owned cards and selection below all come from the saved
		// file.
		using (var s = new PlayerSession(strData))
		{
			s.ToLobby();
			var state = s.Screen("LJUIState");
			Assert.Equal("10", state["labelJewel"]);
			Assert.Equal("200", state["labelJelly"]);
			s.Run("click LJUIMenu.OnClickCharacter", "wait 1");
			Assert.Equal(5, User.userInfo.nSelCharID);
			// Angler (3) was never bought, so it has no owned check.
			Assert.True(Card(5).goCheckSelect.activeSelf && Card(4).goCheck.activeSelf && Card(2).goCheck.activeSelf && !Card(3).goCheck.activeSelf);
			// It opens on the selected card, centred.
			Assert.Equal("Green", s.Screen("LJUICharacter")["labelName"]);
			Assert.Equal(LJUICharacter.E_ButtonState.Selected, UI<LJUICharacter>().btnState);
			Assert.True(Card(5).goCheckSelect.activeSelf && Card(4).goCheck.activeSelf && Card(2).goCheck.activeSelf);
			NoFault(s);
		}
	}

	[Fact]
	public void BuyNeedsTheFundsAndOnlyACentredOwnedCardIsSelected()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		LJUICharacter ui = UI<LJUICharacter>();
		s.Run("click LJUIMenu.OnClickCharacter", "wait 1");

		// Short of donuts the buy button is off; exactly the price is enough.
		User.userInfo.nCash = 19;
		TapCard(s, 4);
		Assert.True(Off(ui.uiButtonBuy));
		// Moving to Yellow and back re-evaluates Blue's buy button against the new cash; with
		// exactly 20 donuts it turns on.
		User.userInfo.nCash = 20;
		TapCard(s, 2);
		TapCard(s, 4);
		Assert.True(Enabled(ui.uiButtonBuy));
		s.Run("click LJUICharacter.OnClickBuy", "wait 0.2");
		// A card without a skill shows its own donut price (none), not the last card's (Blue's 20).
		TapCard(s, 5);
		Assert.Equal("0", s.Screen("LJUICharacter")["labelCash"]);

		// A tap on an owned card off the centre only scrolls; an unowned centred card is not selected.
		TapCard(s, 2);
		// Yellow stays selected: clicking the owned Blue card while it is off centre only scrolls
		// to it.
		Click<LJUICharacterItem>(s, c => c.data.nID == 4, "OnClickCharacter");
		Assert.Equal(2, User.userInfo.nSelCharID);
		TapCard(s, 5);
		// Green is centred but unowned here, since the 20 donuts went on Blue, so the click leaves
		// Yellow selected.
		Click<LJUICharacterItem>(s, c => c.data.nID == 5, "OnClickCharacter");
		Assert.Equal(2, User.userInfo.nSelCharID);

		// Angler without Facebook: the selection falls back to Yellow.
		TapCard(s, 3);
		// Angler needs Facebook, so its button state is FaceBook instead of a buy or select.
		Assert.Equal(LJUICharacter.E_ButtonState.FaceBook, ui.btnState);
		Click<LJUICharacterItem>(s, c => c.data.nID == 3, "OnClickCharacter");
		Assert.Equal(2, User.userInfo.nSelCharID);

		// Short of gold the limit buy is off.
		TapCard(s, 5);
		Assert.Equal(LJUICharacter.E_ButtonState.Limit, ui.btnState);
		// With 1,000 gold, Green's 800 limit price is affordable.
		Assert.True(Enabled(ui.buttonLimitBuy));
		TapCard(s, 2);
		// The Yellow upgrade costs 500 and leaves 500, which is below Green's 800.
		s.Run("click LJUICharacter.OnClickUpgrade", "wait 0.2");
		TapCard(s, 5);
		Assert.Equal("500", s.Screen("LJUIState")["labelJelly"]);
		Assert.True(Off(ui.buttonLimitBuy));

		// At 50 total floors Green joins free.
		User.totalScore.nFloor = 50;
		// Re-centring Green after total floors reach 50 grants it without charging gold.
		TapCard(s, 2);
		TapCard(s, 5);
		Assert.True(User.HasCharacter(5));
		Assert.Equal(LJUICharacter.E_ButtonState.Select, ui.btnState);
		Assert.Equal("500", s.Screen("LJUIState")["labelJelly"]);
		NoFault(s);
	}

	[Fact]
	public void UpgradingACharacterTakesGoldRaisesItsLevelAndShowsTheNotice()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		LJUICharacter ui = UI<LJUICharacter>();
		s.Run("click LJUIMenu.OnClickCharacter", "wait 1");
		// Yellow's first upgrade costs 500. Afterwards the level is 2 and the next price shows as
		// "1,000", with a thousands separator.
		Assert.Equal("500", s.Screen("LJUICharacter")["uiLabelUpgrade"]);
		s.Run("click LJUICharacter.OnClickUpgrade", "wait 0.5");
		Assert.Equal("500", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal(2, User.GetCharacterLevel(2));
		Assert.Equal("Yellow Lv. 1 Upgrade complete!", s.Screen("LJUIUpgradeComplete")["uiLabelComplete"]);
		Assert.Equal("1,000", s.Screen("LJUICharacter")["uiLabelUpgrade"]);
		// The first level pip lights at level 2; the second stays dark.
		Assert.True(ui.arrUpgradelevel[0].activeSelf && !ui.arrUpgradelevel[1].activeSelf);

		TapCard(s, 4);
		// Blue is unowned, so none of its pips are lit.
		Assert.False(ui.arrUpgradelevel[0].activeSelf);
		// Buy uses Blue's 20 donuts, then Blue's first upgrade takes the remaining 500 gold,
		// leaving 0.
		s.Run("click LJUICharacter.OnClickBuy", "click LJUICharacter.OnClickUpgrade", "wait 0.5");
		Assert.Equal("0", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal(2, User.GetCharacterLevel(4));
		Assert.Equal("Blue Lv. 1 Upgrade complete!", s.Screen("LJUIUpgradeComplete")["uiLabelComplete"]);
		// After 4.5 s more the upgrade notice has closed.
		s.Run("wait 4.5");
		Assert.Null(s.Screen("LJUIUpgradeComplete"));
		NoFault(s);
	}

	[Fact]
	public void CharacterUpgradeIsOffShortOfGoldHiddenUnownedOrWithoutSkillAndMaxAtTheTop()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		LJUICharacter ui = UI<LJUICharacter>();
		s.Run("click LJUIMenu.OnClickCharacter", "wait 1");
		s.Run("click LJUICharacter.OnClickUpgrade", "wait 0.2");
		// After one upgrade only 500 gold remains, below the 1,000 the next Yellow level costs.
		Assert.True(Off(ui.uiBtnUpgrade));
		TapCard(s, 4);
		// Unowned Blue shows neither the upgrade nor the max button.
		Assert.False(ui.goUpgradeButton.activeSelf || ui.goMaxButton.activeSelf);
		User.totalScore.nFloor = 50;
		TapCard(s, 5);
		Assert.True(User.HasCharacter(5));
		// Green is owned but shows neither button, because it has no skill to upgrade.
		Assert.False(ui.goUpgradeButton.activeSelf || ui.goMaxButton.activeSelf);

		User.userInfo.nGold = 10000;
		TapCard(s, 2);
		Assert.True(Enabled(ui.uiBtnUpgrade));
		// Four upgrades take Yellow from level 2 to 6 at 1,000, 1,500, 2,000 and 2,500 (500 more
		// each step), leaving 10,000 − 7,000 = 3,000.
		for (int n = 0; n < 4; n++) s.Run("click LJUICharacter.OnClickUpgrade", "wait 0.2");
		Assert.Equal(6, User.GetCharacterLevel(2));
		Assert.Equal(10000 - 1000 - 1500 - 2000 - 2500, User.userInfo.nGold);
		// Level 6 is the top: Max replaces Upgrade and every pip is lit.
		Assert.True(ui.goMaxButton.activeSelf && !ui.goUpgradeButton.activeSelf);
		Assert.All(ui.arrUpgradelevel, go => Assert.True(go.activeSelf));
		NoFault(s);
	}

	[Fact]
	public void BuyingBoostersTakesGoldAndRaisesTheirCount()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		s.Run("click LJUIMenu.OnClickBooster", "wait 1");
		Assert.Equal("Booster", s.Screen("LJUIBooster")["uiLabelTitle"]);
		// Slow (3) costs 300 (1,000 → 700), and booster 1 then costs 500 (700 → 200).
		Click<LJUIBoosterItem>(s, b => b.data.nID == 3, "OnClickBuy");
		Assert.Equal("700", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal("Slow Purchase complete!", s.Screen("LJUIUpgradeComplete")["uiLabelComplete"]);
		Click<LJUIBoosterItem>(s, b => b.data.nID == 1, "OnClickBuy");
		Assert.Equal("200", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal(1, User.GetItemAmount(1));
		Assert.Equal(1, User.GetItemAmount(3));
		// The item label reads back the count that GetItemAmount reports.
		Assert.Equal("Have 1 pcs", Booster(3).labelValue.text);
		s.Run("click LJUIBooster.OnClickClose", "wait 0.5");
		Assert.Null(s.Screen("LJUIBooster"));
		NoFault(s);
	}

	[Fact]
	public void BoosterBuyIsOffShortOfGoldAndLockedBelowTheBestFloor()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		s.Run("click LJUIMenu.OnClickBooster", "wait 0.2");
		Assert.True(Enabled(Booster(2).btnBuy));
		Click<LJUIBoosterItem>(s, b => b.data.nID == 3, "OnClickBuy");
		// With 700 gold left, booster 2 turns off while booster 1 (500) stays enabled, so booster
		// 2 costs more than 700.
		Assert.True(Off(Booster(2).btnBuy));
		Assert.True(Enabled(Booster(1).btnBuy));

		// Pipes open by the best floor of any mode.
		Assert.True(Booster(4).goLimit.activeSelf && !Booster(4).goBuy.activeSelf);
		// The "screen" command prints each label as "name=text", which is why Contains matches on
		// that form.
		Assert.Contains("uiLabelLimit=Reach floor 10 to unlock", s.Run("screen"));
		User.highScore.SetFloor(1, 10);
		// The short wait lets the booster list refresh: a best floor of 10 in any mode unlocks
		// Pipes (4) but not booster 5.
		s.Run("wait 0.1");
		Assert.True(Booster(4).goBuy.activeSelf && !Booster(4).goLimit.activeSelf);
		Assert.True(Booster(5).goLimit.activeSelf);
		NoFault(s);
	}

	[Fact]
	public void UpgradingStatsTakesGoldLightsTheGaugeAndShowsTheNotice()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		s.Run("click LJUIMenu.OnClickBooster", "wait 0.2", "click LJUIBooster.OnClickUpgrade", "wait 0.2");
		Assert.Equal("Upgrades", s.Screen("LJUIBooster")["uiLabelTitle"]);
		// Giant's first level costs 200 (1,000 → 800), and the next level shows a price of 400.
		Click<LJUIUpgradeItem>(s, u => u.type == LJCSVUpgrade.E_TYPE.Giant, "OnClickUpgrade");
		Assert.Equal("800", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal("Giant Lv. 1 Upgrade complete!", s.Screen("LJUIUpgradeComplete")["uiLabelComplete"]);
		Assert.Equal("400", Stat(LJCSVUpgrade.E_TYPE.Giant).labelPrice.text);
		Assert.True(Stat(LJCSVUpgrade.E_TYPE.Giant).arrGoGage[0].activeSelf && !Stat(LJCSVUpgrade.E_TYPE.Giant).arrGoGage[1].activeSelf);
		// Magnet's first level also costs 200 (800 → 600).
		Click<LJUIUpgradeItem>(s, u => u.type == LJCSVUpgrade.E_TYPE.Magnet, "OnClickUpgrade");
		Assert.Equal("600", s.Screen("LJUIState")["labelJelly"]);
		Assert.Equal("Magnet Lv. 1 Upgrade complete!", s.Screen("LJUIUpgradeComplete")["uiLabelComplete"]);
		Assert.Equal(1, User.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Magnet));
		// OnClickBooster switches the same window back from the Upgrades tab to Booster.
		s.Run("click LJUIBooster.OnClickBooster", "wait 0.2");
		Assert.Equal("Booster", s.Screen("LJUIBooster")["uiLabelTitle"]);
		NoFault(s);
	}

	[Fact]
	public void StatUpgradeIsLockedBelowTotalFloorsOffShortOfGoldAndMaxAtTheTop()
	{
		using var s = new PlayerSession();
		s.ToLobby();
		s.Run("click LJUIMenu.OnClickBooster", "wait 0.2", "click LJUIBooster.OnClickUpgrade", "wait 0.2");
		LJUIUpgradeItem mega = Stat(LJCSVUpgrade.E_TYPE.MegaJump), giant = Stat(LJCSVUpgrade.E_TYPE.Giant);
		// MegaJump shows neither Upgrade nor Max until total floors reach 50; the wait lets the
		// list redraw after the change.
		Assert.Contains("labelLimit=Unlocks at floor 50", s.Run("screen"));
		Assert.False(mega.goUpgrade.activeSelf || mega.goMax.activeSelf);
		User.totalScore.nFloor = 50;
		s.Run("wait 0.1");
		Assert.True(mega.goUpgrade.activeSelf && !mega.goLimit.activeSelf);

		// Two Giant levels cost 200 and 400, leaving 400, which is below the 600 the next level
		// costs, so the buy button is off.
		for (int n = 0; n < 2; n++) Click<LJUIUpgradeItem>(s, u => u.type == LJCSVUpgrade.E_TYPE.Giant, "OnClickUpgrade");
		Assert.Equal(400, User.userInfo.nGold);
		Assert.True(Off(giant.btnBuy));

		User.userInfo.nGold = 10000;
		s.Run("wait 0.1");
		Assert.True(Enabled(giant.btnBuy));
		// Levels 2 → 6 cost 600, 800, 1,000 and 1,200 (200 more each step), so 10,000 − 3,600 =
		// 6,400 remains.
		for (int n = 0; n < 4; n++) Click<LJUIUpgradeItem>(s, u => u.type == LJCSVUpgrade.E_TYPE.Giant, "OnClickUpgrade");
		Assert.Equal(6, User.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Giant));
		Assert.Equal(10000 - 600 - 800 - 1000 - 1200, User.userInfo.nGold);
		// Level 6 is the cap, so Max shows and every gauge segment is lit.
		Assert.True(giant.goMax.activeSelf && !giant.goUpgrade.activeSelf);
		Assert.All(giant.arrGoGage, go => Assert.True(go.activeSelf));
		NoFault(s);
	}
}
