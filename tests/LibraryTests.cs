/*
 * Drives the G* framework's helpers through the engine loop, one fact per helper, and checks the
 * results against values traced by hand from the fixed frames EngineLoop steps. xUnit builds a new
 * instance for each fact, so the constructor resets the engine and starts an empty console log for
 * every test. Dispose restores the console and fails the test if the log holds "[Exception]".
 * Small static helpers build the objects most facts need: a tagged main camera, an inactive probe
 * whose fields are set before activation, and a mesh with one material whose values can be read
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The G* framework's calls that the game itself doesn't use, driven as a caller would.
public class LibraryTests : IDisposable
{
	// What the engine logs, exceptions thrown inside its callbacks among it: a test that logs one fails.
	readonly TextWriter m_out = Console.Out;
	/// <summary>
	/// Collects everything written to Console during one fact; Dispose scans it, and the
	/// stack-trace fact reads it directly.
	/// </summary>
	readonly StringWriter m_log = new StringWriter();
	/// <summary>
	/// Reset comes first so objects and time left by an earlier fact are gone before the new log
	/// starts capturing.
	/// </summary>
	public LibraryTests() { EngineLoop.Reset(); Console.SetOut(m_log); }
	/// <summary>
	/// The writer is restored before the assert, so a failing fact does not leave Console
	/// redirected for later test classes; the whole log becomes the failure message.
	/// </summary>
	public void Dispose() { Console.SetOut(m_out); Assert.False(m_log.ToString().Contains("[Exception]"), m_log.ToString()); }

	static GameObject Main()
	{
		// The MainCamera tag is what Camera.main finds; the camera-event fact reads Camera.main
		// after building its rig.
		GameObject go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.AddComponent<Camera>();
		return go;
	}

	// An inactive object with these components, so that fields set before it is activated count at Awake/OnEnable.
	static GameObject Make(params Type[] types)
	{
		GameObject go = new GameObject("probe");
		// Deactivating before AddComponent is what defers Awake and OnEnable; adding first would
		// run them at once with default field values.
		go.SetActive(false);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Compares the printed forms, so two colours pass when they print the same digits, not within
	/// a numeric tolerance.
	/// </summary>
	static void Near(Color want, Color got) { Assert.Equal(want.ToString(), got.ToString()); }
	/// <summary>
	/// Passes when the distance between the vectors is at most eps world units; the message prints
	/// both for a failing case.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float eps = 0.001f) { Assert.True((want - got).magnitude <= eps, "want " + want + " got " + got); }

	class Items : GXmlParser
	{
		public List<string> rows = new List<string>();
		public Items()
		{
			// One row per record, seven pipe-separated parts: attribute id, attribute name, child
			// hp, child name, child speed, child v and attribute big; a missing value prints as 0
			// or as empty, depending on the getter.
			SetCallback(x => rows.Add(GetItem_AInt("item", "id") + "|" + GetItem_AStr("item", "name") + "|" + GetItem_Int("hp") + "|"
				+ GetItem_Str("name") + "|" + GetItem_Float("speed") + "|" + GetItem_Int("v") + "|" + GetItem_AInt32("item", "big")));
		}
	}

	[Fact]
	public void XmlParserHandsEachRecordOfTheSelectedPathsToTheSubclass()
	{
		Items xml = new Items();
		// Two paths separated by ';' select both item and other records, so the skip element and
		// its hp of 99 never reach the callback.
		xml.LoadString("<?xml version=\"1.0\"?>\n<root>\n <!-- items -->\n <item id=\"1\" name=\"a\"><hp>10</hp><name> Sword </name></item>\n"
			+ " <item id=\"2\"><hp>-3</hp><speed>1.5</speed></item>\n <skip><hp>99</hp></skip>\n"
			// Records of attributes alone, self-closing or not; a value with a space, spaces between, an empty value.
			+ " <item id=\"3\"  name='Big Sword' big=\"70000\"/>\n <item id=\"4\" name=\"\"></item>\n <item id=\"5\"><flag/><hp>5</hp></item>\n"
			+ " <other><v>7</v></other>\n</root>", "root/item;root/other");
		// The " Sword " text comes back trimmed, the other record lacks every item field (id 0,
		// name empty), item 5's empty flag element leaves hp 5 intact, and 70000 comes through the
		// 32-bit getter.
		Assert.Equal(new[] { "1|a|10|Sword|0|0|0", "2||-3||1.5|0|0", "3|Big Sword|0||0|0|70000", "4||0||0|0|0", "5||5||0|0|0", "0||0||0|7|0" }, xml.rows);
	}

	[Fact]
	public void BezierSamplesTheQuadraticCurveFromStartToEnd()
	{
		GBezier bezier = new GBezier();
		// The third point acts as the control point: the path ends at (4,0), so the second is the
		// end.
		bezier.Make(new Vector2(0, 0), new Vector2(4, 0), new Vector2(2, 4), 0.25f);
		// A step of 0.25 samples t = 0, 0.25, 0.5, 0.75 and 1, which is five points with both ends
		// included.
		Assert.Equal(5, bezier.path.Count);
		Assert.Equal(new Vector2(0, 0), bezier.path[0]);
		// At t = 0.5 the quadratic weights are 0.25, 0.5 and 0.25: 0.25·(0,0) + 0.5·(2,4) +
		// 0.25·(4,0) = (2,2).
		Assert.Equal(new Vector2(2, 2), bezier.path[2]);
		Assert.Equal(new Vector2(4, 0), bezier.path[4]);
		// The same weights in 3D: 0.25·(4,0,4) + 0.5·(2,4,0) = (1,0,1) + (1,2,0) = (2,2,1).
		Near(new Vector3(2, 2, 1), GBezier.GetPos(new Vector3(0, 0, 0), new Vector3(4, 0, 4), new Vector3(2, 4, 0), 0.5f));
	}

	[Fact]
	public void DateTimeRangesAndTimeLeft()
	{
		DateTime D(int d, int h, int m = 0) { return new DateTime(2024, 3, d, h, m, 0); }
		Assert.True(GDateTime.IsDateTimeIn(D(5, 10), D(5, 9), D(5, 11)));
		// Both ends of the range are excluded: 9:00 and 11:00 fail, 10:00 passes.
		Assert.False(GDateTime.IsDateTimeIn(D(5, 9), D(5, 9), D(5, 11)));
		Assert.False(GDateTime.IsDateTimeIn(D(5, 11), D(5, 9), D(5, 11)));
		// Only the day counts here: day 1 at midnight is in range although the range starts at
		// 15:00 that day, and day 5 at 23:59 is in although it ends at 8:00.
		Assert.True(GDateTime.IsDateIn(D(1, 0), D(1, 15), D(5, 8)));
		Assert.True(GDateTime.IsDateIn(D(5, 23, 59), D(1, 15), D(5, 8)));
		Assert.False(GDateTime.IsDateIn(D(6, 0), D(1, 15), D(5, 8)));
		// Only the time of day counts: 10:00 lies between 9:00 and 10:30 even though the days
		// differ.
		Assert.True(GDateTime.IsTimeIn(D(5, 10), D(1, 9), D(9, 10, 30)));
		Assert.False(GDateTime.IsTimeIn(D(5, 11), D(1, 9), D(9, 10, 30)));
		// D(8, 15) falls on a Friday, so the next Monday is three days on, at midnight.
		Assert.Equal(D(11, 0), GDateTime.GetLeftDateTime(DayOfWeek.Monday, D(8, 15)));
		// Asking for the current weekday gives the same weekday a week later, not today.
		Assert.Equal(D(15, 0), GDateTime.GetLeftDateTime(DayOfWeek.Friday, D(8, 15)));
		// The span is the first time minus the second, so 9:00 minus 10:30 is -90 minutes.
		Assert.Equal(TimeSpan.FromMinutes(-90), GDateTime.GetLeftDateTime(D(5, 9), D(5, 10, 30)));
	}

	[Fact]
	public void IsoMetricCellsAndPixelsConvertBothWays()
	{
		Vector2 tile = new Vector2(64, 32);
		// The tile is 64 by 32, so the half sizes used in the conversions are 32 and 16.
		Assert.Equal(new Vector2(320, 16 * 9), GIsoMetric.GetPixelSize(tile, 5, 4, 5));
		for (int x = 0; x < 4; x++)
			for (int y = 0; y < 4; y++)
				foreach (bool center in new[] { false, true })
					Assert.Equal(new Vector2(x, y), GIsoMetric.GetPixel2Sel(tile, GIsoMetric.GetSel2Pixel(tile, x, y, center)));
		// Cell (1,2) matches (x − y)·32 = −32 across and −(x + y)·16 = −48 down.
		Assert.Equal(new Vector3(-32, -48, 0), GIsoMetric.GetSel2Pixel(tile, new Vector2(1, 2)));
		for (int i = 0; i < 3; i++) Assert.Equal(i, GIsoMetric.GetSel2WallIdx((int)GIsoMetric.GetWallIdx2Sel(i, 3).x, (int)GIsoMetric.GetWallIdx2Sel(i, 3).y, 3));
		Assert.Equal(new Vector2(0, 2), GIsoMetric.GetWallIdx2Sel(0, 3));
		// Row-major: row 2 of width 5, column 3, gives 2·5 + 3 = 13.
		Assert.Equal(13, GIsoMetric.GetSel2TileIdx(3, 2, 5));
	}

	[Fact]
	public void FrustumRectKeepsAMoveInsideTheVisibleGround()
	{
		GameObject cam = Main();
		cam.transform.position = new Vector3(0, 10, 0);
		// Looking straight down from 10 up, so the visible ground is the frustum cut at y = 0.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		GFrustumRect frustum = new GFrustumRect();
		frustum.GetFrustumRect(cam.GetComponent<Camera>(), 0, 0, 1, 0);
		// The ground seen from 10 up is x ±3.25, z ±5.77; 1 in from its sides and bottom is kept.
		Assert.Equal(new Vector3(1, 0, 2), frustum.GetDestinationPos(Vector3.zero, new Vector3(1, 0, 2)));
		foreach (Vector3 dst in new[] { new Vector3(-10, 0, 0), new Vector3(10, 0, 1), new Vector3(0, 0, -20) })
		{
			Vector3 got = frustum.GetDestinationPos(Vector3.zero, dst);
			Assert.InRange(got.x, -2.25f, 2.25f);
			Assert.InRange(got.z, -4.77f, 1f);
			// A positive dot product means the clamped point still lies on the same side of the
			// start as the requested one.
			Assert.True(Vector3.Dot(got, dst) > 0, "toward " + dst + ": " + got);
		}
	}

	[Fact]
	public void IndexBufferMakesQuadIndicesAndKeepsOnlyTheNewestLists()
	{
		int[] quads = GIndexBuffer.Find(8, 12);
		// Eight vertices make two quads; each quad is two triangles, 0,1,2 and 0,2,3, and the
		// second is offset by 4.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, quads);
		// The same reference on a second call shows the list is cached, not rebuilt.
		Assert.Same(quads, GIndexBuffer.Find(8, 12));
		int keep = GIndexBuffer.maxBuffer;
		try
		{
			// With room for one list, caching the 4/6 list drops the 8/12 one, and fetching 8/12
			// again drops the 4/6 one, so neither call returns the array it returned before.
			GIndexBuffer.maxBuffer = 1;
			int[] one = GIndexBuffer.Find(4, 6);
			Assert.NotSame(quads, GIndexBuffer.Find(8, 12));
			Assert.NotSame(one, GIndexBuffer.Find(4, 6));
		}
		finally { GIndexBuffer.maxBuffer = keep; }
	}

	[Fact]
	public void StackTraceLogsTheCallersAndTickCheckMeasuresSeconds()
	{
		GStackTrace.Log();
		Assert.Contains("Name: Log", m_log.ToString());
		// The logged frames include Log itself and its caller, this test method.
		Assert.Contains("Name: " + nameof(StackTraceLogsTheCallersAndTickCheckMeasuresSeconds), m_log.ToString());
		GTickCheck tick = new GTickCheck("t");
		System.Threading.Thread.Sleep(60);
		// Sixty milliseconds of sleep must read as at least 0.05 s; the upper bound of 5 s leaves
		// room for a slow machine.
		Assert.InRange(tick.GetTick(), 0.05, 5);
	}

	[Fact]
	public void FpsCountsFramesEachSecondAndOutlivesSceneLoads()
	{
		EngineLoop.RegisterScene("Empty", () => { });
		GFPS fps = GFPS.Create();
		Assert.Same(fps, GFPS.Create());
		EngineLoop.LoadScene("Empty");
		EngineLoop.Run(2.5f);
		// The engine's overloaded == treats a destroyed object as null, so this proves the counter
		// survived the scene load.
		Assert.True(fps != null);
		// Two and a half seconds at 60 frames a second should leave the last full second's count
		// at 59 or 60.
		Assert.InRange(fps.fps, 59, 60);
	}

	[Fact]
	public void NavMeshAgentWalksToItsDestinationStopsOnCallAndFollowsATarget()
	{
		GameObject ground = new GameObject("ground") { layer = LayerMask.NameToLayer("BG") };
		// A box 1 high whose centre sits at -0.5 puts the ground's top face at y = 0.
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		ground.transform.position = new Vector3(0, -0.5f, 0);
		GNavMeshAgent Agent(Vector3 at)
		{
			GameObject go = Make(typeof(GPosition), typeof(GNavMeshAgent));
			go.transform.position = at;
			go.SetActive(true);
			return go.GetComponent<GNavMeshAgent>();
		}
		GNavMeshAgent agent = Agent(new Vector3(0, 3, 0));
		// An agent placed 3 up snaps down onto the ground, 0.01 above it.
		Near(new Vector3(0, 0.01f, 0), agent.transform.position);
		// Speed changes while moving call enter again; only the changes between moving and still are kept.
		List<string> calls = new List<string>();
		void Call(string s) { if (calls.Count == 0 || calls[^1] != s) calls.Add(s); }
		agent.callbackMoveEnter = () => Call("enter");
		agent.callbackMoveExit = () => Call("exit");
		EngineLoop.Step();
		agent.destination = new Vector3(7, 0, 0);
		EngineLoop.Run(0.5f);
		agent.stop = true;
		Vector3 stopped = agent.position;
		EngineLoop.Run(0.5f);
		Assert.Equal(stopped, agent.position);
		agent.stop = false;
		EngineLoop.Run(3);
		Near(new Vector3(7, 0, 0), agent.position);
		Assert.True(agent.endDestination);
		// Moving gives enter, stopping gives exit, resuming gives enter again and arriving gives
		// the final exit.
		Assert.Equal(new[] { "enter", "exit", "enter", "exit" }, calls);

		GNavMeshAgent follower = Agent(new Vector3(-10, 0, 0));
		agent.raduis = 1;
		follower.raduis = 0.5f;
		follower.stopDistance = 1;
		follower.target = agent;
		EngineLoop.Run(5);
		// The follower halts 2 short of the leader at 7, on the side it came from.
		Near(new Vector3(5, 0, 0), follower.position, 0.01f);
	}

	[Fact]
	public void CameraAniBlendsTheMainCameraThereAndBackAfterTheHold()
	{
		Camera cam = Main().GetComponent<Camera>();
		GCameraAni ani = Make(typeof(GCameraAni)).GetComponent<GCameraAni>();
		ani.posFrom = Vector3.zero; ani.posTo = new Vector3(10, 0, 0);
		ani.rotateFrom = Quaternion.identity; ani.rotateTo = Quaternion.Euler(0, 90, 0);
		ani.fovFrom = 60; ani.fovTo = 30;
		ani.duration = 1; ani.delay = 0.5f;
		ani.gameObject.SetActive(true);
		ani.Play();
		EngineLoop.Run(0.5f);
		// Halfway through the 1 s blend the camera is halfway along: x 5, and field of view 60 →
		// 30 at 45.
		Near(new Vector3(5, 0, 0), cam.transform.position, 0.1f);
		Assert.InRange(cam.fieldOfView, 44.5f, 45.5f);
		EngineLoop.Run(0.9f);
		// At 1.4 s the blend is complete and the hold has not ended, so the camera sits at the end
		// pose.
		Near(new Vector3(10, 0, 0), cam.transform.position);
		Near(new Vector3(0, 90, 0), cam.transform.rotation.eulerAngles, 0.01f);
		// After the hold (0.5 s) it goes back to the start and stops there.
		EngineLoop.Run(0.6f);
		// The hold ends at 1.5 s, so at 2.0 s the camera is about halfway back; the wide tolerance
		// covers frame timing.
		Near(new Vector3(5, 0, 0), cam.transform.position, 0.6f);
		EngineLoop.Run(1);
		// By 3.0 s the return leg is done and the component has disabled itself.
		Near(Vector3.zero, cam.transform.position);
		Assert.Equal(60, cam.fieldOfView, 3);
		Assert.False(ani.enabled);
		ani.delay = 0;
		ani.PlayReverse();
		EngineLoop.Run(0.5f);
		// Without a delay the reverse play runs straight from the end pose to the start and stops
		// there, with no return leg.
		Near(new Vector3(5, 0, 0), cam.transform.position, 0.1f);
		EngineLoop.Run(0.6f);
		Near(new Vector3(0, 0, 0), cam.transform.position);
		Assert.Equal(60, cam.fieldOfView, 3);
	}

	[Fact]
	public void CameraMoveEasesTowardItsTarget()
	{
		GCameraMove move = Make(typeof(GCameraMove)).GetComponent<GCameraMove>();
		move.target = new GameObject("target").transform;
		move.target.position = new Vector3(0, 0, 100);
		move.speed = 6;
		move.gameObject.SetActive(true);
		EngineLoop.Run(1);
		// The expected value has each of 60 frames closing a tenth of the remaining gap (speed 6 ×
		// 1/60 s); 100·(1 − 0.9^60) is about 99.82.
		Assert.Equal(100 * (1 - Math.Pow(1 - 0.1, 60)), move.transform.position.z, 2);
	}

	[Fact]
	public void CameraShakesAlternateAroundRestThenSettle()
	{
		GameObject cam = Main();
		cam.transform.localPosition = new Vector3(1, 2, 3);
		GCameraShake shake = Make(typeof(GCameraShake)).GetComponent<GCameraShake>();
		shake.gameObject.SetActive(true);
		shake.shakeSize = new Vector2(0.5f, 0.25f);
		shake.shakeTotal = 4;
		shake.shake = true;
		HashSet<Vector3> seen = new HashSet<Vector3>();
		for (int n = 0; n < 30; n++) { EngineLoop.Step(); seen.Add(cam.transform.localPosition); }
		// A size of (0.5, 0.25) gives offsets of −0.5 in x with −0.25 in y, and then the mirror,
		// +0.5 with +0.25.
		Assert.Contains(new Vector3(0.5f, 1.75f, 3), seen);
		Assert.Contains(new Vector3(1.5f, 2.25f, 3), seen);
		// Four shakes finish within the 30 frames, returning the camera exactly to rest and
		// switching the component off.
		Assert.Equal(new Vector3(1, 2, 3), cam.transform.localPosition);
		Assert.False(shake.shake);
		Assert.False(shake.enabled);
		shake.shake = true;
		EngineLoop.Run(0.05f);
		Assert.NotEqual(new Vector3(1, 2, 3), cam.transform.localPosition);
		shake.enabled = false;
		// Disabling mid-shake puts the camera back at rest at once.
		Assert.Equal(new Vector3(1, 2, 3), cam.transform.localPosition);

		GCameraShakeSphere sphere = Make(typeof(GCameraShakeSphere)).GetComponent<GCameraShakeSphere>();
		sphere.shakeTime = 0.5f;
		sphere.y = sphere.z = false;
		sphere.gameObject.SetActive(true);
		// With time frozen nothing moves, so the sphere shake runs on scaled time.
		Time.timeScale = 0;
		EngineLoop.Run(0.5f);
		Assert.Equal(new Vector3(1, 2, 3), cam.transform.localPosition);
		Time.timeScale = 1;
		float most = 0;
		for (int n = 0; n < 20; n++)
		{
			EngineLoop.Step();
			Vector3 d = cam.transform.localPosition - new Vector3(1, 2, 3);
			// With y and z switched off only x moves, never beyond 0.7 of the 0.5 s shake time,
			// 0.35.
			Assert.True(d.y == 0 && d.z == 0 && Math.Abs(d.x) <= 0.7f * 0.5f + 0.001f, d.ToString());
			most = Math.Max(most, Math.Abs(d.x));
		}
		Assert.True(most > 0);
		EngineLoop.Run(0.5f);
		Assert.False(sphere.enabled);
		Assert.Equal(new Vector3(1, 2, 3), cam.transform.localPosition);
	}

	[Fact]
	public void AnimatorWatcherReportsEachStateAndItsEnd()
	{
		GameObject go = Make(typeof(Animator), typeof(GAnimator));
		GAnimator watch = go.GetComponent<GAnimator>();
		Animator animator = go.GetComponent<Animator>();
		List<string> calls = new List<string>();
		// Keeps only the first occurrence of each call, so the list records order, not counts.
		void Add(string s) { if (!calls.Contains(s)) calls.Add(s); }	// each kind once, in the order first seen
		watch.callbackEnter = (s, t, l) => Add("enter " + s);
		watch.callbackUpdate = (s, t, l) => Add("update " + s);
		watch.callbackExit = (s, t, l) => Add("exit " + s);
		watch.callbackEnd = s => Add("end " + s);
		go.SetActive(true);
		EngineLoop.Run(1.2f);
		Assert.Equal(2, watch.GetLoopCount(""));   // the entry state loops every 0.5 s
		animator.SetTrigger("Jump");
		EngineLoop.Run(0.25f);
		Assert.False(watch.IsEndAnimation("Jump"));
		EngineLoop.Run(0.5f);
		// Jump has not ended at 0.25 s but has by 0.75 s.
		Assert.True(watch.IsEndAnimation("Jump"));
		animator.SetTrigger("Run");
		EngineLoop.Run(0.1f);
		Assert.False(watch.IsEndAnimation("Run"));
		// The end of Jump is reported before its exit, and the exit before Run's enter.
		Assert.Equal(new[] { "enter Jump", "update Jump", "end Jump", "exit Jump", "enter Run", "update Run" }, calls);
	}

	// The main camera and an event camera under a rig, inactive until played, with its animator.
	static GCameraEvent EventCamera()
	{
		Main();
		GameObject rig = new GameObject("rig");
		GameObject go = new GameObject("event");
		go.transform.parent = rig.transform;
		go.AddComponent<Camera>().enabled = false;
		go.AddComponent<Animator>();
		GCameraEvent ev = go.AddComponent<GCameraEvent>();
		// The singleton instance must be this component; the camera-event facts rely on it.
		Assert.Same(ev, GCameraEvent.Inst);
		go.SetActive(false);
		return ev;
	}

	[Fact]
	public void CameraEventTakesOverTheViewWhileItsStatePlaysAndShowsTimedUI()
	{
		GCameraEvent ev = EventCamera();
		Camera main = Camera.main;
		Transform spot = new GameObject("spot").transform;
		spot.position = new Vector3(3, 4, 5);
		ev.Play("Zoom", spot);
		Assert.True(ev.gameObject.activeSelf);
		// Playing swaps the views: the event camera is switched on and the main camera off.
		Assert.False(main.gameObject.activeSelf);
		spot.position = new Vector3(6, 4, 5);
		EngineLoop.Run(0.3f);
		// The spot was moved after Play, so the camera follows the target while the state plays.
		Assert.Equal(new Vector3(6, 4, 5), ev.transform.position);
		EngineLoop.Run(0.5f);
		Assert.False(ev.gameObject.activeSelf);
		Assert.True(main.gameObject.activeSelf);

		ev.SetFOV(35);
		ev.SetRenderFlags(GCameraEvent.E_CULLING_MASK.All, CameraClearFlags.SolidColor);
		// The All mask copies the main camera's culling mask.
		Assert.Equal((35f, main.cullingMask, CameraClearFlags.SolidColor), (ev.cameraEvent.fieldOfView, ev.cameraEvent.cullingMask, ev.cameraEvent.clearFlags));
		ev.SetPlayCount("boss", 2, 100);
		ev.SetPlayCount("never", 5, 0);
		// The boss entry allows two plays and then refuses; the entry with 0 refuses at once; a
		// name never registered is always allowed.
		Assert.Equal(new[] { true, true, false, false, true }, new[] { ev.AddPlayCount("boss"), ev.AddPlayCount("boss"), ev.AddPlayCount("boss"), ev.AddPlayCount("never"), ev.AddPlayCount("free") });

		ev.gameObject.SetActive(true);
		LJUIAchieve ui = new GameObject("ui").AddComponent<LJUIAchieve>();
		ui.Show(false);
		ev.PlayUI(ui, 0.5f, 1, true);
		EngineLoop.Run(0.4f);
		Assert.False(ui.isShow);
		EngineLoop.Run(0.2f);
		Assert.True(ui.isShow);
		// While the UI is shown, game time is paused.
		Assert.Equal(0, Time.timeScale);
		EngineLoop.Run(1);
		// The UI hides after its 1 s even with time paused, so that wait does not run on scaled
		// time.
		Assert.False(ui.isShow);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void FXPlaysEachStatesEffectAndCameraEventAtItsDelay()
	{
		GCameraEvent ev = EventCamera();
		GameObject go = Make(typeof(Animator), typeof(GFX));
		GFX fx = go.GetComponent<GFX>();
		Transform spot = new GameObject("spot").transform;
		List<string> calls = new List<string>();
		fx.callback = s => calls.Add("fx " + s);
		fx.callbackCamera = (s, id) => calls.Add("camera " + s + " " + id);
		fx.callbackPlay = (s, json) => calls.Add("play " + s);
		fx.parent = spot;
		fx.AddEffect("Jump", 0.2f, "Prefabs/Effect/Effect_Alert", true, null, false);
		fx.AddCamera("Jump", 3, 0.1f, "Zoom");
		go.SetActive(true);
		EngineLoop.Step();
		go.GetComponent<Animator>().SetTrigger("Jump");
		EngineLoop.Run(0.15f);
		// The camera event (delay 0.1) has fired by 0.15 s, but the effect (delay 0.2) has not
		// spawned under the spot yet.
		Assert.Equal(new[] { "camera Jump 3" }, calls);
		Assert.True(ev.gameObject.activeSelf);
		Assert.Equal(0, spot.childCount);
		EngineLoop.Run(0.1f);
		Assert.Equal("fx Jump", calls[^1]);
		GameObject effect = spot.GetChild(0).gameObject;
		Assert.True(effect.activeSelf);
		// Leaving the state takes its looping effect back.
		go.GetComponent<Animator>().SetTrigger("Run");
		EngineLoop.Run(0.1f);
		Assert.False(effect.activeSelf);
		Assert.Equal("fx Run", calls[^1]);

		fx.Play("Jump", null, null, spot);
		EngineLoop.Run(0.1f);
		Assert.Equal("fx Run", calls[^1]);
		EngineLoop.Run(0.15f);
		// The state name reaches callbackPlay in lower case.
		Assert.Equal("play jump", calls[^1]);
		// The spot still has one child, so the second play leaves no second effect object under
		// it.
		Assert.Equal(1, spot.childCount);
	}

	[Fact]
	public void ScrollBGScrollsTilesAndRecyclesThoseThatPassTheEnd()
	{
		GScrollBG bg = Make(typeof(GScrollBG)).GetComponent<GScrollBG>();
		bg.objBG = new UnityEngine.Object[] { Resources.Load("Prefabs/BG/larva_bg_pipe_gold"), Resources.Load("Prefabs/BG/larva_bg_pipe_green") };
		bg.tileSize = 10;
		bg.movement = 20;
		bg.gameObject.SetActive(true);
		List<float> Tiles()
		{
			List<float> z = new List<float>();
			foreach (Transform t in bg.GetComponentsInChildren<Transform>()) if (t.parent == bg.transform) z.Add(t.position.z);
			z.Sort();
			return z;
		}
		EngineLoop.Run(3);
		// 20 units a second for 3 s is a distance of 60.
		Assert.Equal(60, bg.distance, 1);
		// Five tiles 10 apart, none behind the end (-20); recycled tiles come back from the pool.
		List<float> z = Tiles();
		Assert.Equal(5, z.Count);
		Assert.True(z[0] > -20, z[0].ToString());
		for (int n = 1; n < 5; n++) Assert.Equal(10, z[n] - z[n - 1], 3);
		// Tiles() counts only active children, so the sixth child is an inactive tile kept for
		// reuse.
		Assert.Equal(6, bg.transform.childCount);
		bg.Release();
		Assert.Empty(Tiles());
	}

	[Fact]
	public void ImageNumberLaysOutOneSpritePerDigit()
	{
		GameObject go = Make(typeof(GUIImageNumber));
		new GameObject("kept").AddComponent<UISprite>().transform.parent = go.transform;
		go.SetActive(true);
		GUIImageNumber number = go.GetComponent<GUIImageNumber>();
		number.format = "num_{0}";
		number.pivot = GUIImageNumber.E_PIVOT.Center;
		number.number = 120;
		List<string> Shown()
		{
			List<string> l = new List<string>();
			foreach (UISprite s in go.GetComponentsInChildren<UISprite>()) l.Add(s.spriteName + "@" + s.transform.localPosition.x);
			return l;
		}
		// Each digit cell is 100 wide and x is its left edge: 300 wide, centred, starts at −150.
		Assert.Equal(new[] { "num_1@-150", "num_2@-50", "num_0@50" }, Shown());
		number.pivot = GUIImageNumber.E_PIVOT.Right;
		number.number = -7;
		number.depth = 4;
		// A right pivot puts the last cell's right edge at 0; the minus sign takes its own sprite.
		Assert.Equal(new[] { "num_-@-200", "num_7@-100" }, Shown());
		// Three children in all, the pre-made one included, so that sprite was reused as a digit
		// and the now unused third is hidden, not destroyed.
		Assert.Equal(3, go.transform.childCount);
		Assert.All(go.GetComponentsInChildren<UISprite>(), s => Assert.Equal(4, s.depth));
	}

	// An object whose mesh has one material, with these animators of it.
	static Material Mesh(GameObject go)
	{
		Material m = new Material { shader = Shader.Find("Diffuse") };
		go.AddComponent<MeshRenderer>().materials = new[] { m };
		go.AddComponent<GMaterial>();
		return m;
	}
	static Material Shown(GameObject go) { return go.GetComponent<MeshRenderer>().materials[0]; }
	static float Intensity(Material m)
	{
		// Reads the value straight from Material's private m_floats table, keyed by shader
		// property name.
		return ((Dictionary<string, float>)typeof(Material).GetField("m_floats", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(m))["_Intensity"];
	}

	[Fact]
	public void MaterialAnimatorsBlendColorAlphaAndIntensity()
	{
		GameObject go = Make();
		Mesh(go);
		GMaterialAniColor color = go.AddComponent<GMaterialAniColor>();
		GMaterialAniAlpha alpha = go.AddComponent<GMaterialAniAlpha>();
		List<string> calls = new List<string>();
		color.colorFrom = new Color(1, 0, 0); color.colorTo = new Color(0, 0, 1); color.type = GMaterialAniColor.E_TYPE.Once;
		color.callback = forward => calls.Add("color " + forward);
		alpha.alphaFrom = 1; alpha.alphaTo = 0; alpha.type = GMaterialAniAlpha.E_TYPE.Once;
		alpha.callback = forward => calls.Add("alpha " + forward);
		go.SetActive(true);
		EngineLoop.Run(0.5f);
		// Colour and alpha both blend over 1 s, so at 0.5 s red→blue is halfway and alpha 1→0 is
		// at 0.5.
		Near(new Color(0.5f, 0, 0.5f, 0.5f), Shown(go).color);
		// Animating alpha swaps in a transparent shader.
		Assert.Equal("Custom/Transparent Diffuse", Shown(go).shader.name);
		EngineLoop.Run(0.55f);
		Near(new Color(0, 0, 1, 0), Shown(go).color);
		Assert.Equal(new[] { "color True", "alpha True" }, calls);
		Assert.False(color.enabled || alpha.enabled);
		alpha.PlayReverse();
		EngineLoop.Run(1.05f);
		Near(new Color(0, 0, 1, 1), Shown(go).color);
		// Back at alpha 1, the original shader returns and the callback reports false for the
		// backward play.
		Assert.Equal("Diffuse", Shown(go).shader.name);
		Assert.Equal("alpha False", calls[^1]);

		GameObject lit = Make();
		Mesh(lit);
		GMaterialAniIntensity intensity = lit.AddComponent<GMaterialAniIntensity>();
		intensity.intensityFrom = 1; intensity.intensityTo = 2; intensity.duration = 0.5f;
		lit.SetActive(true);
		EngineLoop.Run(0.25f);
		// Intensity goes to 2 and back within 0.5 s each way, so it reads 1.5 on the way up at
		// 0.25 s and again on the way down at 0.75 s.
		Assert.Equal(1.5f, Intensity(Shown(lit)), 2);
		Assert.Equal("Custom/Diffuse Intensity", Shown(lit).shader.name);
		EngineLoop.Run(0.5f);
		Assert.Equal(1.5f, Intensity(Shown(lit)), 2);
		EngineLoop.Run(0.3f);
		Assert.False(intensity.enabled);
		Assert.Equal(1, Intensity(Shown(lit)), 2);
		// After the round trip the component stops at 1 and restores the plain shader.
		Assert.Equal("Diffuse", Shown(lit).shader.name);
		intensity.Play();
		EngineLoop.Run(0.5f);
		Assert.Equal(2, Intensity(Shown(lit)), 1);
	}

	[Fact]
	public void ParticleHelpersShowLiveParticlesAndSortAroundTheUI()
	{
		GameObject go = Make(typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(GDisableInactiveParticles));
		go.SetActive(true);
		ParticleSystemRenderer view = go.GetComponent<ParticleSystemRenderer>();
		// The renderer stays off until the particle system plays and comes back off once its
		// particles are gone.
		Assert.False(view.enabled);
		go.GetComponent<ParticleSystem>().Play();
		EngineLoop.Step();
		Assert.True(view.enabled);
		EngineLoop.Run(0.6f);
		Assert.False(view.enabled);

		GameObject root = Make(typeof(GUIParticleRenderQueue));
		new GameObject("a").AddComponent<ParticleSystemRenderer>().transform.parent = root.transform;
		new GameObject("b").AddComponent<MeshRenderer>().transform.parent = root.transform;
		root.SetActive(true);
		EngineLoop.Step();
		// Every renderer under the root is given sorting order 1, the mesh as well as the
		// particles.
		Assert.All(root.GetComponentsInChildren<Renderer>(), r => Assert.Equal(1, r.sortingOrder));
		root.GetComponent<GUIParticleRenderQueue>().type = GUIParticleRenderQueue.RenderType.BACK;
		EngineLoop.Step();
		// Switching to BACK moves them all to −1 on the next frame.
		Assert.All(root.GetComponentsInChildren<Renderer>(), r => Assert.Equal(-1, r.sortingOrder));
	}

	[Fact]
	public void GizmoTakesTheGroundRectSeenFromItselfAndLeavesTheCamera()
	{
		GameObject cam = Main();
		cam.transform.position = new Vector3(5, 5, 5);
		GGizmo gizmo = Make(typeof(GGizmo)).GetComponent<GGizmo>();
		gizmo.TYPE = GGizmo.E_TYPE.FrustumRect;
		gizmo.DISTANCE = 1;
		gizmo.transform.position = new Vector3(0, 11, 0);
		gizmo.transform.rotation = Quaternion.Euler(90, 0, 0);
		gizmo.gameObject.SetActive(true);
		EngineLoop.Step();
		// The gizmo measures from its own pose and leaves the main camera where it was.
		Assert.Equal(new Vector3(5, 5, 5), cam.transform.position);
		Assert.Equal(Quaternion.identity, cam.transform.rotation);
		Vector3[] rect = (Vector3[])typeof(GGizmo).GetField("m_vPlaneRect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gizmo);
		Near(new Vector3(-3.2476f, 1, 5.7735f), rect[(int)GGizmo.E_Rect.TopLeft], 0.01f);
		// Eleven up with DISTANCE 1 cuts the plane at y = 1, again 10 away: half-depth 10·tan 30°
		// = 5.7735 and half-width 5.7735 × 0.5625 = 3.2476.
		Near(new Vector3(3.2476f, 1, -5.7735f), rect[(int)GGizmo.E_Rect.BottomRight], 0.01f);
	}

	[Fact]
	public void ScreensNoCodeOpensShowThroughTheUIManager()
	{
		LJCSVManager csv = GSingleton<LJCSVManager>.Inst;
		// Load is called until it returns false, so every table is read before the screens use
		// them.
		while (csv.csv.Load()) { }
		GUIManager ui = GSingletonMono<GUIManager>.Inst;
		ui.resPath = "UI/Prefabs";
		LJUIAchieve achieve = ui.Get<LJUIAchieve>();
		achieve.Show(true);
		Assert.True(achieve.isShow && achieve.gameObject.activeInHierarchy);

		// The background shows the selected character (the first one when none is).
		LJUIBG bg = ui.Get<LJUIBG>();
		bg.Show(true);
		Assert.True(bg.gameObject.activeInHierarchy);
		// With nothing selected, the first character, ID 2, is taken.
		Assert.Equal(2, GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID);
		LJObjCharacterUI shown = bg.tmCharacter.GetComponentInChildren<LJObjCharacterUI>();
		Assert.Equal(2, shown.data.nID);
		bg.SetCharacter(3);
		Assert.Equal(3, bg.tmCharacter.GetComponentInChildren<LJObjCharacterUI>().data.nID);

		// The new-record banner fades in, fades out and hides itself.
		LJUINewRecord record = ui.Get<LJUINewRecord>();
		record.Show(true);
		EngineLoop.Run(0.5f);
		// The fade-in is halfway at 0.5 s.
		Assert.Equal(0.5f, record.tweenAlpha.tweenFactor, 1);
		Assert.True(record.isShow);
		EngineLoop.Run(0.8f);
		Assert.True(record.isShow);
		// At 1.3 s the banner is still shown while its tween has come partly back down.
		Assert.InRange(record.tweenAlpha.tweenFactor, 0.6f, 0.8f);
		EngineLoop.Run(1);
		Assert.False(record.isShow || record.gameObject.activeSelf);
	}

	class Clicks : GInput
	{
		public int clicks;
		public override void OnClick(Vector3 pos) { clicks++; }
	}

	[Fact]
	public void InputClicksOnATapButNotAtTheEndOfADrag()
	{
		Clicks input = new GameObject("input").AddComponent<Clicks>();
		// Turned off so the taps are not checked against NGUI events in this fact.
		input.checkNGUIEvent = false;
		EngineLoop.Swipe(new Vector2(100, 100), new Vector2(100, 200));
		EngineLoop.Run(0.1f);
		// A swipe ends in a release, but a drag must not count as a click.
		Assert.Equal(0, input.clicks);
		EngineLoop.Tap(new Vector2(300, 100));
		EngineLoop.Run(0.1f);
		Assert.Equal(1, input.clicks);
	}

	[Fact]
	public void CapsuleCastSweepsTheCapsuleBetweenItsEndSpheres()
	{
		GameObject box = new GameObject("box");
		box.AddComponent<BoxCollider>().size = new Vector3(1, 0.4f, 1);
		// The capsule (height 2, radius 0.5) reaches up to 1: a box from 1.1 up is passed over, one from 0.7 is hit.
		box.transform.position = new Vector3(3, 1.3f, 0);
		// The capsule keeps its default size here, with its top at 1.
		GameObject capsule = new GameObject("capsule") { layer = 2 };
		capsule.AddComponent<CapsuleCollider>();
		GIColliderCast cast = capsule.AddComponent<GColliderCast>().colliderCast;
		RaycastHit hit;
		// The box at 1.3 is 0.4 high, spanning 1.1 to 1.5, so the capsule passes under it.
		Assert.False(cast.Cast(Vector3.right, out hit, 10, 1));
		Assert.Empty(cast.CastAll(Vector3.right, 10, 1));
		box.transform.position = new Vector3(3, 0.9f, 0);
		// At 0.9 the box spans 0.7 to 1.1, below the capsule's top, so the sweep hits it.
		Assert.True(cast.Cast(Vector3.right, out hit, 10, 1));
		Assert.Equal(box, hit.collider.gameObject);
		Assert.Single(cast.CastAll(Vector3.right, 10, 1));
	}
}
