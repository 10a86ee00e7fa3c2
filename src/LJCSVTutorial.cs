/*
 * Loads tutorial steps from CSV and groups them by id in row order, so one id maps to a sequence
 * of steps. Each row gives a step type, two target strings, a talk id, a delay and a pause flag.
 * OnCallback, registered in the constructor, builds the step and appends it to its id's list.
 * GetData and hashData read the groups, and Release empties them.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * @brief スブータシート(CSV→Formatting)『チュートリアル』のデータ保存管理
 */
public class LJCSVTutorial : GCSVParser
{
	/// <summary>
	/// One tutorial step. Every field is held in a GCryptValue that its accessors create on first
	/// use, so a default instance can be read or written without null checks.
	/// </summary>
	public struct S_Data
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

		private GCryptValue<int> cvType;
		/// <summary>
		/// Stored as an int and cast back, so any integer from the CSV is kept even if it matches
		/// no E_TYPE member.
		/// </summary>
		public E_TYPE eType
		{
			get
			{
				if (cvType == null){ cvType = new GCryptValue<int>(); }
				return (E_TYPE)cvType.value;
			}
			set
			{
				if (cvType == null){ cvType = new GCryptValue<int>(); }
				cvType.value = (int)value;
			}
		}

		private GCryptValue<string> cvRectTarget;
		public string strRectTarget
		{
			get
			{
				if (cvRectTarget == null){ cvRectTarget = new GCryptValue<string>(); }
				return cvRectTarget.value;
			}
			set
			{
				if (cvRectTarget == null){ cvRectTarget = new GCryptValue<string>(); }
				cvRectTarget.value = value;
			}
		}

		private GCryptValue<string> cvArrowTarget;
		public string strArrowTarget
		{
			get
			{
				if (cvArrowTarget == null){ cvArrowTarget = new GCryptValue<string>(); }
				return cvArrowTarget.value;
			}
			set
			{
				if (cvArrowTarget == null){ cvArrowTarget = new GCryptValue<string>(); }
				cvArrowTarget.value = value;
			}
		}

		private GCryptValue<int> cvTalkID;
		public int nTalkID
		{
			get
			{
				if (cvTalkID == null){ cvTalkID = new GCryptValue<int>(); }
				return cvTalkID.value;
			}
			set
			{
				if (cvTalkID == null){ cvTalkID = new GCryptValue<int>(); }
				cvTalkID.value = value;
			}
		}

		private GCryptValue<float> cvDelay;
		public float fDelay
		{
			get
			{
				if (cvDelay == null){ cvDelay = new GCryptValue<float>(); }
				return cvDelay.value;
			}
			set
			{
				if (cvDelay == null){ cvDelay = new GCryptValue<float>(); }
				cvDelay.value = value;
			}
		}

		private GCryptValue<bool> cvPause;
		public bool IsPause
		{
			get
			{
				if (cvPause == null){ cvPause = new GCryptValue<bool>(); }
				return cvPause.value;
			}
			set
			{
				if (cvPause == null){ cvPause = new GCryptValue<bool>(); }
				cvPause.value = value;
			}
		}
	}

	/// <summary>
	/// Steps grouped by id; hashData exposes the live dictionary.
	/// </summary>
	Dictionary<int, List<S_Data>> m_hashData;
	public Dictionary<int, List<S_Data>> hashData { get { return m_hashData; } }

	/// <summary>
	/// Step kinds are read from the type column as integers in declaration order, with CutScene as
	/// 0; Total equals the number of kinds before it.
	/// </summary>
	public enum E_TYPE
	{
		CutScene,
		CharMove,
		CharJump,
		Obstacle,
		GetSP,
		GetCoin,
		GetItem,
		Fever,

		Total,
	}

	/* @brief コンストラクタ
	 * */
	public LJCSVTutorial()
	{
		m_hashData = new Dictionary<int, List<S_Data>>();

		SetCallback(OnCallback);
	}

	~LJCSVTutorial()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();

		m_hashData.Clear();
	}

	/*
	 * @brief CSV情報が来たら呼ばれるコールバック
	 */
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data data = new S_Data();
		data.nID			= GetItem_Int(hashValue, "id");
		// The type column is read as an int and cast; for example, 3 becomes Obstacle.
		data.eType			= (E_TYPE)GetItem_Int(hashValue, "type");
		data.strRectTarget	= GetItem_Str(hashValue, "rect_target");
		data.strArrowTarget	= GetItem_Str(hashValue, "arrow_target");
		data.nTalkID		= GetItem_Int(hashValue, "talk_id");
		data.fDelay			= GetItem_Float(hashValue, "delay");
		data.IsPause		= GetItem_Bool(hashValue, "pause");

		List<S_Data> dataList = null;
		// A new list is made for the first row of an id, and later rows join it in file order.
		if (!m_hashData.TryGetValue(data.nID, out dataList))
		{
			dataList = new List<S_Data>();
			m_hashData.Add(data.nID, dataList);
		}

		dataList.Add(data);
	}

	/* @brief IDからデータを取得
	 * @param[in]	nID			取得したいID
	 * */
	public List<S_Data> GetData(int nID)
	{
		// Returns the live list, or null for an unknown id.
		List<S_Data> dataList = null;
		if (m_hashData.TryGetValue(nID, out dataList))
		{
			return dataList;
		}
		return null;
	}
}
