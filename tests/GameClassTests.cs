/*
 * Exercises the game's own classes against the engine loop. It checks the save that LJStorage
 * writes and a new start reads back, and GFSM and GFSMCoroutine transitions seen through a logging
 * owner component. It also covers GChangeScene in its immediate, async and fading forms, and
 * GNetworkUtil's reachability gating a reward button. Each test gets its own save folder under the
 * temp path, which Dispose deletes. The constructor drains the table manager so every table is
 * loaded before any game class runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's own classes written here: the save, the state machines, the scene change, the connectivity check.
public class GameClassTests : System.IDisposable
{
	/// <summary>
	/// A new Guid per test instance keeps one test's save files from being read by another.
	/// </summary>
	readonly string m_strDir = Path.Combine(Path.GetTempPath(), "gameclass-" + System.Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Kept so Dispose can put the process-wide path back.
	/// </summary>
	readonly string m_strKeep = Application.persistentDataPath;

	public GameClassTests()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = m_strDir;
		LJCSVManager csv = GSingleton<LJCSVManager>.Inst;
		while (csv.csv.Load()) { }
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = m_strKeep;
		if (Directory.Exists(m_strDir)) Directory.Delete(m_strDir, true);
	}

	// A new start: the engine is fresh, the save folder is the same.
	void Restart() { EngineLoop.Reset(); Application.persistentDataPath = m_strDir; }

	[Fact]
	public void StorageSavesWhatANewStartLoadsAndResetMakesANewPlayer()
	{
		// Loading from the empty folder gives a new player with INIT_GOLD.
		LJUserManager user = GSingletonMono<LJUserManager>.Inst;
		GSingletonMono<LJStorage>.Inst.Load();
		Assert.Equal(LJConfig.INIT_GOLD, user.userInfo.nGold);
		// Nothing calls a save directly: the test relies on saving being enabled and on the frames
		// stepped around the changes to write them.
		GSingletonMono<LJStorage>.Inst.isEnabled = true;
		EngineLoop.Step();
		user.userInfo.nGold = 4321;
		user.userInfo.nCash = 77;
		user.SetCharacter(4);
		user.SetCharacterLevelUp(4);
		user.userInfo.nSelCharID = 4;
		user.highScore.SetFloor(0, 55);
		user.highScore.SetFloor(2, 31);
		user.totalScore.nFloor = 900;
		user.SetPet(1);
		user.SetItemAmount(1, 3);
		user.SetUpgradeLevel(LJCSVUpgrade.E_TYPE.Giant, 2);
		user.SetModeUnlockList(3);
		user.bFirstTimeLobby = true;
		user.soundVolume = 0.25f;
		EngineLoop.Step();

		Restart();
		user = GSingletonMono<LJUserManager>.Inst;
		Assert.Equal(0, user.userInfo.nGold);
		Assert.False(user.bFirstTimeLobby);
		// Only creating the storage singleton already restores the install-wide first-lobby flag
		// and volume; the player's data waits for Load.
		LJStorage storage = GSingletonMono<LJStorage>.Inst;
		Assert.True(user.bFirstTimeLobby && 0.25f == user.soundVolume);	// the install's values come with its first use
		storage.Load();
		Assert.Equal(4321, user.userInfo.nGold);
		Assert.Equal(77, user.userInfo.nCash);
		Assert.Equal(4, user.userInfo.nSelCharID);
		Assert.Equal(2, user.GetCharacterLevel(4));
		// Character 2 was never set yet is owned, and after the reset below it is still owned.
		Assert.True(user.HasCharacter(2) && user.HasPet(1) && user.HasModeUnlock(3));
		// Floors are kept per mode index; mode 1 was never set and reads 0.
		Assert.Equal(new[] { 55, 0, 31 }, new[] { user.highScore.GetFloor(0), user.highScore.GetFloor(1), user.highScore.GetFloor(2) });
		Assert.Equal(900, user.totalScore.nFloor);
		Assert.Equal(3, user.GetItemAmount(1));
		Assert.Equal(2, user.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Giant));

		bool IsCalled = false;
		// The callback runs before Reset returns, so the assert can follow it directly.
		storage.Reset(() => IsCalled = true);
		Assert.True(IsCalled);
		Restart();
		user = GSingletonMono<LJUserManager>.Inst;
		GSingletonMono<LJStorage>.Inst.Load();
		Assert.Equal(LJConfig.INIT_GOLD, user.userInfo.nGold);
		Assert.Equal(LJConfig.INIT_CASH, user.userInfo.nCash);
		Assert.Equal(LJConfig.INIT_CHARID, user.userInfo.nSelCharID);
		Assert.False(user.HasCharacter(4) || user.HasPet(1));
		Assert.True(user.HasCharacter(2));
		Assert.Equal(0, user.highScore.GetFloor(0) + user.highScore.GetFloor(2) + user.totalScore.nFloor + user.GetItemAmount(1));
		Assert.Equal(0, user.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Giant));
		Assert.True(user.bFirstTimeLobby);
	}

	enum E_STATE { Idle, Run, Jump }

	class Owner : MonoBehaviour
	{
		public GFSM<E_STATE> fsm = new GFSM<E_STATE>();
		public GFSMCoroutine<E_STATE> fsmCo;
		public List<string> log = new List<string>();
		/// <summary>
		/// AddComponent runs Awake at once, so both machines have their states as soon as the
		/// component exists.
		/// </summary>
		void Awake()
		{
			fsm.AddState(this, E_STATE.Idle);
			fsm.AddState(this, E_STATE.Run);
			fsmCo = new GFSMCoroutine<E_STATE>(this);
			fsmCo.AddState(E_STATE.Idle, Loop);
			fsmCo.AddState(E_STATE.Run, Loop);
		}
		void OnIdleEnter() { log.Add("Idle+"); }
		void OnIdleExit() { log.Add("Idle-"); }
		void OnRunEnter() { log.Add("Run+"); }
		void OnRunUpdate() { log.Add("Run"); }
		void OnRunExit() { log.Add("Run-"); }
		/// <summary>
		/// Logs once per resumption and never ends, so the log shows which state's coroutine each
		/// frame runs.
		/// </summary>
		IEnumerator Loop(E_STATE e) { for (;;) { log.Add("co" + e); yield return null; } }
	}

	[Fact]
	public void StateMachineRunsEnterOnceExitOnLeavingUpdateEachTimeAndEntersAgainAfterReset()
	{
		Owner o = new GameObject("o").AddComponent<Owner>();
		// Trace: no state yet logs nothing, setting Idle twice enters once, Run exits Idle then
		// enters Run, two updates log Run twice, and setting Run again does nothing.
		o.fsm.Update();
		o.fsm.state = E_STATE.Idle;
		o.fsm.state = E_STATE.Idle;
		o.fsm.state = E_STATE.Run;
		o.fsm.Update();
		o.fsm.Update();
		o.fsm.state = E_STATE.Run;
		o.fsm.state = E_STATE.Jump;	// no handlers: only the exit runs
		o.fsm.Update();
		o.fsm.state = E_STATE.Run;
		// Reset forgets the current state: the next Update logs nothing, and setting Run enters it
		// again with no exit first.
		o.fsm.Reset();
		o.fsm.Update();
		o.fsm.state = E_STATE.Run;
		Assert.Equal(new[] { "Idle+", "Idle-", "Run+", "Run", "Run", "Run-", "Run+", "Run+" }, o.log);
		Assert.Equal(E_STATE.Run, o.fsm.state);
	}

	[Fact]
	public void CoroutineStateMachineStartsTheNewStateAndStopsTheOldOne()
	{
		Owner o = new GameObject("o").AddComponent<Owner>();
		// Starting a coroutine runs it to its first yield at once. Idle then logs three times: on
		// start and on two frames, with the repeated set adding none. Run logs three the same way.
		o.fsmCo.state = E_STATE.Idle;
		EngineLoop.Step();
		o.fsmCo.state = E_STATE.Idle;	// same state: its coroutine goes on, none added
		EngineLoop.Step();
		o.fsmCo.state = E_STATE.Run;
		EngineLoop.Step();
		EngineLoop.Step();
		Assert.Equal(new[] { "coIdle", "coIdle", "coIdle", "coRun", "coRun", "coRun" }, o.log);
		o.log.Clear();
		// Reset stops the running coroutine and clears the state, so a frame logs nothing and Run
		// counts as a change again.
		o.fsmCo.Reset();
		EngineLoop.Step();
		Assert.Empty(o.log);
		Assert.False(o.fsmCo.IsEqualState(E_STATE.Run));
		o.fsmCo.state = E_STATE.Run;
		EngineLoop.Step();
		Assert.Equal(new[] { "coRun", "coRun" }, o.log);
	}

	[Fact]
	public void SceneChangeEndsWithTheSceneLoaded()
	{
		foreach (string strName in new[] { "A", "B" })
			EngineLoop.RegisterScene(strName, () => new GameObject("in" + strName));
		// The fading change below loads LJUIScreenFade from this resource path.
		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
		SceneManager.LoadScene("A");
		EngineLoop.Step();

		// With false, the change completes within the call and A's objects are destroyed.
		GChangeScene.Run("B", false);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Null(GameObject.Find("inA"));

		GChangeScene.RunAsync("A", false);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);	// not in the calling frame
		EngineLoop.Run(0.1f);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(GameObject.Find("inA"));

		GChangeScene.Run("B");
		EngineLoop.Step();
		LJUIScreenFade ui = GSingletonMono<GUIManager>.Inst.Get<LJUIScreenFade>();
		Assert.True(ui.isShow);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);	// fading out first
		// The fade-out takes frames before the switch; the 300-step cap keeps a stalled change
		// from looping forever.
		for (int n = 0; n < 300 && 0 == SceneManager.GetActiveScene().buildIndex; n++) EngineLoop.Step();
		Assert.NotNull(GameObject.Find("inB"));
		EngineLoop.Step();
		Assert.True(ui.isShow);	// fading in over the new scene
		EngineLoop.Run(3f);
		Assert.False(ui.isShow);
	}

	[Fact]
	public void ConnectivityFollowsTheNetworkAndTheGameRefusesOffline()
	{
		// Reachability follows EngineLoop.offline only, starting online after Reset.
		Assert.Equal(GNetworkUtil.E_CONNECTIVITY_STATUS.Reachable, GNetworkUtil.getConnectivityStatus());
		EngineLoop.offline = true;
		Assert.Equal(GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable, GNetworkUtil.getConnectivityStatus());

		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
		LJUIChallengeReward ui = GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeReward>();
		LJUIMessageBox box = GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>();
		ui.Show(true);
		ui.OnClickDouble();
		Assert.True(box.isShow);
		Assert.Equal(Localization.Get("network_disconnect"), box.uiLabelContents.text);
		// Emptied so the second click's check reads only what that click wrote.
		box.uiLabelContents.text = "";
		EngineLoop.offline = false;
		ui.OnClickDouble();
		Assert.NotEqual(Localization.Get("network_disconnect"), box.uiLabelContents.text);
	}
}
