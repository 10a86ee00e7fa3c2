/*
 * Parses stage rows from CSV into per-stage records and answers lookups by stage id. The
 * constructor registers OnCallback with the GCSVParser base, which passes it one row at a time as
 * a map from column name to string. Each row becomes an S_Data holding four placement lists,
 * stored under its id. While loading, the callback also tracks the largest id that has ground
 * entries and collects nonzero ground speeds in a second table. GetData and GetGroundSpeed read
 * these tables afterwards, and Release empties both.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * @brief スブータシート(CSV→Formatting)『ステージ』のデータ保存管理
 */
public class LJCSVStage : GCSVParser
{
	/// <summary>
	/// One stage row: its id, mark id, ground speed, and the ground, wall, item and obstacle
	/// placements read from numbered columns. Records built by OnCallback always have all four
	/// lists; the default instance GetData returns on a miss has them null.
	/// </summary>
	public struct S_Data
	{
		public int nID;
		public GCryptValue<float> cvGoundSpeed;
		public int nMarkID;
		public List<S_Common> listGround;
		public List<S_Common> listWall;
		public List<S_Common> listItem;
		public List<S_Common> listObstacle;
		/// <summary>
		/// Wraps cvGoundSpeed and creates it on first get or set, so a default S_Data can be used
		/// directly; OnCallback relies on the setter to create the holder that it later stores in
		/// m_hashGroundSpeed.
		/// </summary>
		public float fGoundSpeed
		{
			get
			{
				if (cvGoundSpeed == null){ cvGoundSpeed = new GCryptValue<float>(); }
				return cvGoundSpeed.value;
			}
			set
			{
				if (cvGoundSpeed == null){ cvGoundSpeed = new GCryptValue<float>(); }
				cvGoundSpeed.value = value;
			}
		}
	}

	/// <summary>
	/// One placed object: id, position in vPos, rotation in vRot, and a group id. Only nID goes
	/// through a GCryptValue, which its accessors create on first use.
	/// </summary>
	public struct S_Common
	{
		private GCryptValue<int> cvID;
		public int nID
		{
			get
			{
				if (cvID == null){ cvID = new GCryptValue<int>(); }
				return cvID.value;
			}
			set
			{
				if (cvID == null){ cvID = new GCryptValue<int>(); }
				cvID.value = value;
			}
		}

		public Vector3 vPos;
		public Vector3 vRot;

		public int nGroupID;
	}

	/// <summary>
	/// Stage records keyed by id, filled only by OnCallback.
	/// </summary>
	Dictionary<int, S_Data> m_hashData;
	public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

	/// <summary>
	/// Ground speeds keyed by stage id, holding only stages whose speed is not approximately zero,
	/// so a missing key means no override.
	/// </summary>
	Dictionary<int, GCryptValue<float>> m_hashGroundSpeed;

	/// <summary>
	/// Largest id among stages with at least one ground entry; it stays int.MinValue until such a
	/// row is loaded, and GetData's clamp depends on it.
	/// </summary>
	int m_nMaxID = int.MinValue;
	public int maxID { get { return m_nMaxID; } }

	/* @brief コンストラクタ
	 * */
	public LJCSVStage()
	{
		m_hashData = new Dictionary<int, S_Data>();
		m_hashGroundSpeed = new Dictionary<int, GCryptValue<float>>();

		// Registers the row handler; without it, parsed rows would not reach this class.
		SetCallback(OnCallback);
	}

	~LJCSVStage()
	{
		// Empties both tables through Release when the object is finalized.
		Release();
	}

	public override void Release()
	{
		base.Release();

		m_hashData.Clear();
		m_hashGroundSpeed.Clear();
	}

	/*
	 * @brief CSV情報が来たら呼ばれるコールバック
	 */
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data data = new S_Data();
		data.nID = GetItem_Int(hashValue, "id");
		data.fGoundSpeed = GetItem_Float(hashValue, "ground_speed");
		data.nMarkID = GetItem_Int(hashValue, "mark_id");

		data.listGround			= new List<S_Common>();
		data.listWall			= new List<S_Common>();
		data.listItem			= new List<S_Common>();
		data.listObstacle		= new List<S_Common>();

		// 地面
		int nMax = GetItem_Int(hashValue, "ground_count");
		// Columns are numbered from 1: with ground_count 2, the loop reads ground_id1,
		// ground_posx1 through ground_group1, then the same names ending in 2. A count of zero or
		// less adds nothing.
		for (int i = 0; i < nMax; i++)
		{
			S_Common common = new S_Common();
			string strNum = (i + 1).ToString();
			common.nID		= GetItem_Int(hashValue,	"ground_id"		+ strNum);
			common.vPos.x	= GetItem_Float(hashValue,	"ground_posx"	+ strNum);
			common.vPos.y	= GetItem_Float(hashValue,	"ground_posy"	+ strNum);
			common.vPos.z	= GetItem_Float(hashValue,	"ground_posz"	+ strNum);
			common.vRot.x	= GetItem_Float(hashValue,	"ground_rotx"	+ strNum);
			common.vRot.y	= GetItem_Float(hashValue,	"ground_roty"	+ strNum);
			common.vRot.z	= GetItem_Float(hashValue,	"ground_rotz"	+ strNum);
			common.nGroupID	= GetItem_Int(hashValue,	"ground_group"	+ strNum);

			data.listGround.Add(common);
		}

		// 壁
		nMax = GetItem_Int(hashValue, "wall_count");
		// Same numbered-column scheme with the wall_ prefix, driven by wall_count.
		for (int i = 0; i < nMax; i++)
		{
			S_Common common = new S_Common();
			string strNum = (i + 1).ToString();
			common.nID		= GetItem_Int(hashValue,	"wall_id"		+ strNum);
			common.vPos.x	= GetItem_Float(hashValue,	"wall_posx"		+ strNum);
			common.vPos.y	= GetItem_Float(hashValue,	"wall_posy"		+ strNum);
			common.vPos.z	= GetItem_Float(hashValue,	"wall_posz"		+ strNum);
			common.vRot.x	= GetItem_Float(hashValue,	"wall_rotx"		+ strNum);
			common.vRot.y	= GetItem_Float(hashValue,	"wall_roty"		+ strNum);
			common.vRot.z	= GetItem_Float(hashValue,	"wall_rotz"		+ strNum);
			common.nGroupID	= GetItem_Int(hashValue,	"wall_group"	+ strNum);

			data.listWall.Add(common);
		}

		// アイテム
		nMax = GetItem_Int(hashValue, "item_count");
		// Same scheme with the item_ prefix, driven by item_count.
		for (int i = 0; i < nMax; i++)
		{
			S_Common common = new S_Common();
			string strNum = (i + 1).ToString();
			common.nID		= GetItem_Int(hashValue,	"item_id"		+ strNum);
			common.vPos.x	= GetItem_Float(hashValue,	"item_posx"		+ strNum);
			common.vPos.y	= GetItem_Float(hashValue,	"item_posy"		+ strNum);
			common.vPos.z	= GetItem_Float(hashValue,	"item_posz"		+ strNum);
			common.vRot.x	= GetItem_Float(hashValue,	"item_rotx"		+ strNum);
			common.vRot.y	= GetItem_Float(hashValue,	"item_roty"		+ strNum);
			common.vRot.z	= GetItem_Float(hashValue,	"item_rotz"		+ strNum);
			common.nGroupID	= GetItem_Int(hashValue,	"item_group"	+ strNum);

			data.listItem.Add(common);
		}

		// 障害物
		nMax = GetItem_Int(hashValue, "obstacle_count");
		// Same scheme with the obstacle_ prefix, driven by obstacle_count.
		for (int i = 0; i < nMax; i++)
		{
			S_Common common = new S_Common();
			string strNum = (i + 1).ToString();
			common.nID		= GetItem_Int(hashValue,	"obstacle_id"	+ strNum);
			common.vPos.x	= GetItem_Float(hashValue,	"obstacle_posx"	+ strNum);
			common.vPos.y	= GetItem_Float(hashValue,	"obstacle_posy"	+ strNum);
			common.vPos.z	= GetItem_Float(hashValue,	"obstacle_posz"	+ strNum);
			common.vRot.x	= GetItem_Float(hashValue,	"obstacle_rotx"	+ strNum);
			common.vRot.y	= GetItem_Float(hashValue,	"obstacle_roty"	+ strNum);
			common.vRot.z	= GetItem_Float(hashValue,	"obstacle_rotz"	+ strNum);
			common.nGroupID	= GetItem_Int(hashValue,	"obstacle_group"+ strNum);

			data.listObstacle.Add(common);
		}

		// Dictionary.Add throws if the id is already present, so each stage id may appear in only
		// one row.
		m_hashData.Add(data.nID, data);

		// Stages without ground entries are stored but never raise m_nMaxID, so GetData's clamp
		// never lands on them.
		if (0 < data.listGround.Count)
		{
			m_nMaxID = Mathf.Max(m_nMaxID, data.nID);
	
		}

		// A zero speed means "keep the current speed" and is not registered. For example,
		// ground_speed 0 leaves the id out, while 3.5 stores the holder so that GetGroundSpeed
		// returns 3.5.
		if (!Mathf.Approximately(data.fGoundSpeed, 0.0f))
		{
			m_hashGroundSpeed.Add(data.nID, data.cvGoundSpeed);
		}
	}

	/* @brief IDからデータを取得
	 * @param[in]	nID			取得したいID
	 * @param[in]	IsMaxCheck	true=IDが最大を超えていたら最大IDのデータを検索
	 * */
	public S_Data GetData(int nID, bool IsMaxCheck)
	{
		// With IsMaxCheck, ids above the highest ground stage are pulled down to it: with m_nMaxID
		// at 10, a request for 14 reads stage 10. Lower ids pass unchanged.
		if (IsMaxCheck)
		{
			nID = Mathf.Min(nID, m_nMaxID);
		}

		S_Data data;
		// On a miss, a default S_Data comes back with id 0 and null lists, so callers must check
		// before using the lists.
		if (m_hashData.TryGetValue(nID, out data))
		{
			return data;
		}
		return new S_Data();
	}

	/// <summary>
	/// Returns the registered nonzero ground speed for nID, or fNowSpeed unchanged when the stage
	/// has none, so a caller keeps its current speed by default.
	/// </summary>
	public float GetGroundSpeed(int nID, float fNowSpeed)
	{
		GCryptValue<float> maxValue = null;
		if (m_hashGroundSpeed.TryGetValue(nID, out maxValue))
		{
			return maxValue.value;
		}
		return fNowSpeed;
	}
}
