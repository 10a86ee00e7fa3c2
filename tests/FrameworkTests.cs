/*
 * Exercises the table framework under the game. It drains the shared table manager step by step
 * and checks each table's rows, and round-trips values through GCryptValue, reading its stored
 * bytes by reflection. It parses CSV text through a parser subclass that collects rows, and drives
 * a GCSVManager queue one table per Load call. Each test starts from EngineLoop.Reset, so
 * singletons from earlier tests do not carry over.
 */
using System;
using System.Collections.Generic;
using Xunit;

// The framework under the game: table loading, the in-memory value encoding, CSV cell reading.
public class FrameworkTests
{
	public FrameworkTests() { UnityEngine.EngineLoop.Reset(); }

	/// <summary>
	/// Collects every row the parser hands to its callback, in order, and reads cells by row index
	/// and column name through the parser's own typed readers.
	/// </summary>
	class Probe : GCSVParser
	{
		public List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		public Probe() { SetCallback(rows.Add); }
		public int Int(int r, string c) { return GetItem_Int(rows[r], c); }
		public float Float(int r, string c) { return GetItem_Float(rows[r], c); }
		public string Str(int r, string c) { return GetItem_Str(rows[r], c); }
		public bool Bool(int r, string c) { return GetItem_Bool(rows[r], c); }
	}

	[Fact]
	public void EveryTableLoadsWithTheRowsTheGameNeeds()
	{
		LJCSVManager csv = GSingleton<LJCSVManager>.Inst;
		int nSteps = 0;
		while (csv.csv.Load()) Assert.True(++nSteps < 100);
		foreach (int id in new[] { 2, 3 }) Assert.Equal(id, csv.character.GetData(id).nID);
		for (int m = 0; m < 4; m++) Assert.Equal(m, csv.playMode.GetData(m).nMode);
		foreach (int id in new[] { 1, 2, 3, 4, 999 })
		{
			Assert.NotEmpty(csv.reward.GetData(id).list);
			Assert.True(csv.reward.GetRewardItem(id).nAmount > 0);
		}
		Assert.Equal(1, csv.fortuneCookie.GetData(1).nID);
		LJCSVDailyMission.S_Data mission = csv.dailyMission.GetData(csv.dailyMission.GetID());
		Assert.NotEqual(0, mission.nID);
		Assert.InRange(mission.nItemCount, 3, 5);
		Assert.All(mission.itemList, id => Assert.InRange(id, 14, 19));
		// t++ walks every enum value from Giant to Spring inclusive, and each level l below the
		// maximum must hold a row whose nLevel is l.
		for (LJCSVUpgrade.E_TYPE t = LJCSVUpgrade.E_TYPE.Giant; t <= LJCSVUpgrade.E_TYPE.Spring; t++)
		{
			Assert.True(csv.upgrade.GetMaxLevel(t) > 0);
			for (int l = 0; l < csv.upgrade.GetMaxLevel(t); l++) Assert.Equal(l, csv.upgrade.GetData(t, l).nLevel);
			Assert.True(csv.upgrade.GetData(t, 0).fValue > 0);
		}
		Assert.False(string.IsNullOrEmpty(csv.tip.GetData().strText));

		csv.LoadAllStage();
		while (csv.csv.Load()) Assert.True(++nSteps < 10000);
		for (int m = 0; m < 4; m++)
		{
			Assert.NotEmpty(csv.map.hashData[m]);
			Assert.True(csv.IsLoadedStage(m));
			// Every map row's nID names a stage table that LoadAllStage must have loaded, with at
			// least two ids and ground in its first row.
			foreach (List<LJCSVMap.S_Data> list in csv.map.hashData[m].Values)
				foreach (LJCSVMap.S_Data row in list)
				{
					LJCSVStage stage = csv.GetStage(row.nID);
					Assert.True(stage.isLoaded);
					Assert.True(stage.maxID >= 2);
					Assert.NotEmpty(stage.GetData(0, false).listGround);
				}
		}
	}

	[Fact]
	public void CryptValuesReadBackWhatWasSet()
	{
		// Reads twice to show a read leaves the value intact; a default string reads back as "",
		// not null.
		void Check<T>(T v)
		{
			GCryptValue<T> cv = new GCryptValue<T>(v);
			Assert.Equal(v, cv.value);
			Assert.Equal(v, cv.value);
			cv.value = default(T);
			Assert.Equal(typeof(T) == typeof(string) ? "" : (object)default(T), cv.value);
			cv.value = v;
			Assert.Equal(v, cv.value);
		}
		Check(true); Check((short)-12345); Check(-123456789); Check(-1234567890123L);
		// 4000000000u and 18000000000000000000ul lie above int.MaxValue and long.MaxValue, so the
		// unsigned types are checked beyond the signed ranges.
		Check((ushort)65000); Check(4000000000u); Check(18000000000000000000ul);
		Check(3.25f); Check(-2.5e100); Check("가나 coins, 1");
		Assert.Equal("", new GCryptValue<string>(null).value);
		Assert.Equal("", new GCryptValue<string>("").value);

		// Kept scrambled in memory: the stored bytes are not the plain ones.
		GCryptValue<int> ci = new GCryptValue<int>(0x01020304);
		// m_ICryptValue holds a GICryptValue<int> whose m_szValue is the byte array; renaming
		// either field breaks this reflection.
		object store = typeof(GCryptValue<int>).GetField("m_ICryptValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ci);
		byte[] stored = (byte[])typeof(GICryptValue<int>).GetField("m_szValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(store);
		Assert.NotEqual(BitConverter.GetBytes(0x01020304), stored);
		Assert.Equal(0x01020304, ci.value);
	}

	[Fact]
	public void ParserReadsCellsAndGivesDefaultsForMissingOnes()
	{
		Probe p = new Probe();
		Assert.False(p.isLoaded);
		// A quoted cell with a comma and doubled quotes, a blank line that yields no row, a bare
		// \n ending, and "oops" as a float give three rows; TRUE and 1 read true, N reads false.
		p.LoadString("id,name,rate,flag\r\n1,\"a, \"\"b\"\"\",1.5,TRUE\r\n\r\n2,x,oops,N\n3,y,2,1");
		Assert.True(p.isLoaded);
		Assert.Equal(3, p.rows.Count);
		Assert.Equal("a, \"b\"", p.Str(0, "name"));
		Assert.Equal(1.5f, p.Float(0, "rate"));
		Assert.True(p.Bool(0, "flag"));
		Assert.False(p.Bool(1, "flag"));
		Assert.True(p.Bool(2, "flag"));
		// Unparsable cells and absent columns fall back to 0, 0f, "" and false.
		Assert.Equal(0f, p.Float(1, "rate"));
		Assert.Equal(0, p.Int(1, "name"));
		Assert.Equal(0, p.Int(0, "missing"));
		Assert.Equal(0f, p.Float(0, "missing"));
		Assert.Equal("", p.Str(0, "missing"));
		Assert.False(p.Bool(0, "missing"));
		p.Release();
		Assert.False(p.isLoaded);
	}

	[Fact]
	public void ManagerLoadsOneTableAStep()
	{
		GCSVManager mgr = new GCSVManager();
		Probe a = new Probe(), b = new Probe(), missing = new Probe(), late = new Probe();
		mgr.Add(a, "CSV/LJCSVPlayMode");
		mgr.Add(missing, "CSV/NoSuchTable");
		mgr.Add(b, "CSV/LJCSVTip");
		Assert.False(a.isLoaded);
		// Load reports whether entries remain: true after a, true after the missing table (which
		// stays unloaded), false once b empties the queue.
		Assert.True(mgr.Load());
		Assert.True(a.isLoaded);
		Assert.False(b.isLoaded);
		Assert.True(mgr.Load());
		Assert.False(missing.isLoaded);
		Assert.False(mgr.Load());
		Assert.True(b.isLoaded);
		Assert.Contains(a.rows, r => r["mode"] == "3");
		// The header line gives column names and is not kept as a row.
		Assert.DoesNotContain(a.rows, r => r["mode"] == "mode");

		// A table added later is taken by the next step; one loaded on demand is not read twice.
		mgr.Add(late, "CSV/LJCSVReward");
		mgr.Load(late);
		int nRows = late.rows.Count;
		Assert.True(nRows > 0);
		// Load(late) already read the table, so the queued step finds nothing to do and the row
		// count stays the same.
		Assert.False(mgr.Load());
		Assert.Equal(nRows, late.rows.Count);
	}
}
