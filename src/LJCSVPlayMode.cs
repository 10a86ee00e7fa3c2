/*
 * Loads play-mode rows, keyed by the mode column, and serves them by mode. OnCallback, registered
 * through SetCallback in the constructor, reads one row's columns into an S_Data and adds it to
 * the dictionary. The row includes a variable number of theme BGM columns, whose count comes from
 * theme_count. GetData and GetModeIgaworks look a mode up and fall back to an empty value, while
 * hashData hands out the dictionary itself. Release, which the finalizer also runs, clears the
 * base parser and then the dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LJCSVPlayMode : GCSVParser
{
	/// <summary>
	/// Values run from Normal 0 to Bomb 3, so Total is 4, one past the last mode.
	/// </summary>
	public enum E_TYPE
	{
		Normal = 0,
		TimeAttack,
		SpeedScroll,
		Bomb,
		Total
	};

	public struct S_Data
	{
		GCryptValue<int> cvMode;
		public int nMode{
			get{
				if (cvMode == null)
					cvMode = new GCryptValue<int> ();
				return cvMode.value;
			}
			set{
				if (cvMode == null)
					cvMode = new GCryptValue<int> ();
				cvMode.value = value;
			}
		}
		GCryptValue<string> cvName;
		public string strName{
			get{
				if (cvName == null)
					cvName = new GCryptValue<string> ();
				return cvName.value;
			}
			set{
				if (cvName == null)
					cvName = new GCryptValue<string> ();
				cvName.value = value;
			}
		}
		GCryptValue<string> cvInfo;
		public string strInfo{
			get{
				if (cvInfo == null)
					cvInfo = new GCryptValue<string> ();
				return cvInfo.value;
			}
			set{
				if (cvInfo == null)
					cvInfo = new GCryptValue<string> ();
				cvInfo.value = value;
			}
		}
		GCryptValue<float> cvLimitTime;
		public float fLimitTime{
			get{
				if (cvLimitTime == null)
					cvLimitTime = new GCryptValue<float> ();
				return cvLimitTime.value;
			}
			set{
				if (cvLimitTime == null)
					cvLimitTime = new GCryptValue<float> ();
				cvLimitTime.value = value;
			}
		}
		GCryptValue<int> cvUnlockFloor;
		public int nUnlockFloor{
			get{
				if (cvUnlockFloor == null)
					cvUnlockFloor = new GCryptValue<int> ();
				return cvUnlockFloor.value;
			}
			set{
				if (cvUnlockFloor == null)
					cvUnlockFloor = new GCryptValue<int> ();
				cvUnlockFloor.value = value;
			}
		}
		GCryptValue<string> cvLeaderBoardID;
		public string strLeaderBoardID{
			get{
				if (cvLeaderBoardID == null)
					cvLeaderBoardID = new GCryptValue<string> ();
				return cvLeaderBoardID.value;
			}
			set{
				if (cvLeaderBoardID == null)
					cvLeaderBoardID = new GCryptValue<string> ();
				cvLeaderBoardID.value = value;
			}
		}
		GCryptValue<string> cvPrefabHunt;
		public string strPrefabHunt{
			get{
				if (cvPrefabHunt == null)
					cvPrefabHunt = new GCryptValue<string> ();
				return cvPrefabHunt.value;
			}
			set{
				if (cvPrefabHunt == null)
					cvPrefabHunt = new GCryptValue<string> ();
				cvPrefabHunt.value = value;
			}
		}
		GCryptValue<string> cvBGMFever;
		public string strBGMFever{
			get{
				if (cvBGMFever == null)
					cvBGMFever = new GCryptValue<string> ();
				return cvBGMFever.value;
			}
			set{
				if (cvBGMFever == null)
					cvBGMFever = new GCryptValue<string> ();
				cvBGMFever.value = value;
			}
		}
		GCryptValue<int> cvThemeCount;
		public int nThemeCount{
			get{
				if (cvThemeCount == null)
					cvThemeCount = new GCryptValue<int> ();
				return cvThemeCount.value;
			}
			set{
				if (cvThemeCount == null)
					cvThemeCount = new GCryptValue<int> ();
				cvThemeCount.value = value;
			}
		}
		/// <summary>
		/// The array is sized from nThemeCount on the first SetThemeBGM call, so nThemeCount must
		/// be set before any theme is stored, and later changes to nThemeCount don't resize it.
		/// </summary>
		GCryptValue<string>[] cvThemeBGMs;
		/// <summary>
		/// Because S_Data is a struct, calling this on a copy, such as one from GetData, allocates
		/// and fills only that copy's field when the array was still null.
		/// </summary>
		public void SetThemeBGM(int nSel, string strBGM)
		{
			if (cvThemeBGMs == null)
			{
				cvThemeBGMs = new GCryptValue<string>[nThemeCount];
				
				for (int i=0; i<cvThemeBGMs.Length; i++)
					cvThemeBGMs[i] = new GCryptValue<string>();
			}
			
			// nSel must be below the array length or an IndexOutOfRangeException follows; with
			// nThemeCount 3 the valid slots are 0 to 2.
			cvThemeBGMs [nSel].value = strBGM;
		}
		public string GetThemeBGM(int nSel)
		{
			// With no array (theme_count 0 or nothing set), or with an index past the end, this
			// returns an empty string rather than throwing.
			if (cvThemeBGMs == null || cvThemeBGMs.Length <= nSel)
				return string.Empty;
			
			return cvThemeBGMs [nSel].value;
		}

		GCryptValue<string> cvIgaworks;
		public string strIgaworks {
			get {
				if (cvIgaworks == null)
					cvIgaworks = new GCryptValue<string>();
				return cvIgaworks.value;
			}
			set {
				if (cvIgaworks == null)
					cvIgaworks = new GCryptValue<string>();
				cvIgaworks.value = value;
			}
		}
	};
	
	private Dictionary<int, S_Data> m_hashData;
	/// <summary>
	/// Returns the live dictionary, so callers can enumerate or change the loaded modes.
	/// </summary>
	public Dictionary<int, S_Data> hashData {get{return m_hashData;}}
	
	// 생성자
	public LJCSVPlayMode()
	{
		m_hashData = new Dictionary<int, S_Data>();
		
		// 초기화
		SetCallback(new FuncNode(OnCallback));
	}
	
	~LJCSVPlayMode()
	{
		// 해제
		Release();
	}
	
	public override void Release()
	{
		base.Release();
		
		m_hashData.Clear();
	}
	
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data data = new S_Data();
		data.nMode = GetItem_Int(hashValue, "mode");
		data.strName = GetItem_Str(hashValue, "name");
		data.strInfo = GetItem_Str(hashValue, "info");
		data.fLimitTime = GetItem_Float(hashValue, "limit_time");
		data.nUnlockFloor = GetItem_Int(hashValue, "unlock_floor");
		data.strLeaderBoardID = GetItem_Str(hashValue, "leaderboard_id");
		data.strPrefabHunt = GetItem_Str(hashValue, "prefab_hunt");
		data.strBGMFever = GetItem_Str(hashValue, "bgm_fever");
		
		// This must be read before the loop below, since SetThemeBGM sizes its array from it.
		data.nThemeCount = GetItem_Int(hashValue, "theme_count");
		
		// Column names are 1-based while slots are 0-based: theme_count 2 reads bgm_1 into slot 0
		// and bgm_2 into slot 1.
		for (int i=0; i<data.nThemeCount; i++)
			data.SetThemeBGM(i, GetItem_Str(hashValue, "bgm_" + (i + 1).ToString()));
		
		data.strIgaworks = GetItem_Str (hashValue, "igaworks");
		
		// Add throws ArgumentException on a repeated mode.
		m_hashData.Add(data.nMode, data);
	}
	
	public S_Data GetData(int nMode)
	{
		S_Data data;
		
		if (m_hashData.TryGetValue(nMode, out data))
			return data;
		
		return new S_Data();
	}

	/// <summary>
	/// Unlike GetData, this returns String.Empty for an unknown mode instead of a default struct's
	/// value.
	/// </summary>
	public string GetModeIgaworks(int nMode)
	{
		S_Data data;
		
		if (m_hashData.TryGetValue(nMode, out data))
			return data.strIgaworks;
		
		return String.Empty;
	}
};
