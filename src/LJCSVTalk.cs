/*
 * Loads talk rows from CSV and groups them by id, keeping each id's lines in the order the rows
 * arrive. OnCallback, registered in the constructor, appends each row to its id's list. GetData
 * returns that list or null, and Release empties the table.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * @brief スブータシート(CSV→Formatting)『会話』のデータ保存管理
 */
public class LJCSVTalk : GCSVParser
{
	/// <summary>
	/// One talk line: an id and its text, both kept in GCryptValue holders created on first access.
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

		private GCryptValue<string> cvText;
		public string strText
		{
			get
			{
				if (cvText == null){ cvText = new GCryptValue<string>(); }
				return cvText.value;
			}
			set
			{
				if (cvText == null){ cvText = new GCryptValue<string>(); }
				cvText.value = value;
			}
		}
	}

	Dictionary<int, List<S_Data>> m_hashData;

	/* @brief コンストラクタ
	 * */
	public LJCSVTalk()
	{
		m_hashData = new Dictionary<int, List<S_Data>>();

		SetCallback(OnCallback);
	}

	~LJCSVTalk()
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
		data.nID	= GetItem_Int(hashValue, "id");
		data.strText = GetItem_Str(hashValue, "text");

		List<S_Data> dataList = null;
		// The first row for an id creates its list; later rows with the same id are appended, so
		// several lines share one id.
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
		// Returns the stored list itself, or null for an unknown id.
		List<S_Data> dataList = null;
		if (m_hashData.TryGetValue(nID, out dataList))
		{
			return dataList;
		}
		return null;
	}
}
