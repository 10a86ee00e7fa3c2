/*
 * Keeps every tip row from CSV, each a texture name and a text, in load order, and hands out one
 * at random. OnCallback, registered in the constructor, appends each row, GetData picks from the
 * list, and Release clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * @brief スブータシート(CSV→Formatting)『Tips』のデータ保存管理
 */
public class LJCSVTip : GCSVParser
{
	/// <summary>
	/// Texture name and text, each in a GCryptValue created on first access so that a default
	/// instance can be used.
	/// </summary>
	public struct S_Data
	{
		private GCryptValue<string> cvTexture;
		public string strTexture
		{
			get
			{
				if (cvTexture == null){ cvTexture = new GCryptValue<string>(); }
				return cvTexture.value;
			}
			set
			{
				if (cvTexture == null){ cvTexture = new GCryptValue<string>(); }
				cvTexture.value = value;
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

	List<S_Data> m_listData;

	/* @brief コンストラクタ
	 * */
	public LJCSVTip()
	{
		m_listData = new List<S_Data>();

		SetCallback(OnCallback);
	}

	~LJCSVTip()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();

		m_listData.Clear();
	}

	/*
	 * @brief CSV情報が来たら呼ばれるコールバック
	 */
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data data = new S_Data();
		data.strTexture	= GetItem_Str(hashValue, "texture");
		data.strText	= GetItem_Str(hashValue, "text");

		m_listData.Add(data);
	}

	/* @brief データを1つランダムで取得
	 */
	public S_Data GetData()
	{
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Count - 1; at least one row must be loaded before this is called.
		int nRand = Random.Range(0, m_listData.Count);
		return m_listData[nRand];
	}
}
