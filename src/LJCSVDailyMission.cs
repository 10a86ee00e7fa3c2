/*
 * Loads daily mission rows into a dictionary keyed by id and keeps a draw table so a mission id
 * can be picked at random. The constructor hands OnCallback to the base parser. Each call builds
 * one S_Data from a row's named fields, stores it, and adds its id to m_random with weight 1.
 * GetID therefore draws among all loaded ids with equal weight, and GetData looks a record up by
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 데일리 미션 
/// </summary>
public class LJCSVDailyMission : GCSVParser
{
	
	private Dictionary<int , S_Data> m_hashData;	// Id로 조회

	/// <summary>
	/// Only OnCallback adds entries; the values it holds are mission ids, not list indexes, so
	/// GetID's result can go straight into GetData.
	/// </summary>
	private GRandom m_random;
	
	public enum E_FRUITTYPE
	{
		apple = 14,
		banana,
		strawberry,
		orange,
		watermelon,
		tomato,
	}

	
//	ID	rewarditem_id	itemcount	itemid1	itemid2	itemid3	itemid4	itemid5
	#region P
	// ------------------------------------------------------------------
	// Desc : 구조체
	// ------------------------------------------------------------------

	public struct S_Data
	{	
		private GCryptValue<int> cvID;
		private GCryptValue<int> cvRewardItemID;
		private GCryptValue<int> cvItemCount;
		public List<int> itemList;
		public int nID 
		{
			get { if(null == cvID) cvID = new GCryptValue<int>(); return cvID.value;	}
			set { if(null == cvID) cvID = new GCryptValue<int>();		cvID.value = value;	}
		}
		public int nRewardItemID 
		{
			get { if(null == cvRewardItemID) cvRewardItemID = new GCryptValue<int>(); return cvRewardItemID.value;	}
			set { if(null == cvRewardItemID) cvRewardItemID = new GCryptValue<int>();		cvRewardItemID.value = value;	}
		}
		public int nItemCount 
		{
			get { if(null == cvItemCount) cvItemCount = new GCryptValue<int>(); return cvItemCount.value;	}
			set { if(null == cvItemCount) cvItemCount = new GCryptValue<int>();		cvItemCount.value = value;	}
		}
		
	}

	// ------------------------------------------------------------------
	// Desc : 생성자, 파괴자, 함수 오버라이드
	// ------------------------------------------------------------------
		
	public LJCSVDailyMission() : base()
	{
		m_hashData		= new Dictionary<int, S_Data>();
		m_random = new GRandom();

		SetCallback( OnCallback );
	}

	public Dictionary<int, S_Data> hashData
	{
		get { return m_hashData; }
	}
	
	~LJCSVDailyMission()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();
		
		m_hashData.Clear();
	}

	public void OnCallback( Dictionary<string, string> hashValue )
	{
		S_Data data = new S_Data();

		data.nID	= GetItem_Int			( hashValue, "id");
		data.nRewardItemID	= GetItem_Int			( hashValue, "rewarditem_id");
		data.nItemCount	= GetItem_Int			( hashValue, "itemcount");
		data.itemList = new List<int>();
		// nItemCount decides how many numbered itemidN columns are read. A count of 3 reads
		// itemid1, itemid2 and itemid3; a count of zero or below leaves itemList empty.
		for (int i = 0; i < data.nItemCount; i++)
		{
			data.itemList.Add(GetItem_Int(hashValue, "itemid" + (i + 1).ToString()));
		}

		m_random.Add(1,data.nID);
		// Dictionary.Add throws on a repeated id, and by then that id has already been added to
		// m_random.
		m_hashData.Add( data.nID , data );
	}

	public S_Data GetData( int nID )
	{
		S_Data data;
		if(m_hashData.TryGetValue(nID, out data))
		{
			return data;
		}

		// On a miss the default struct comes back with a null itemList.
		return new S_Data();
	}

	public int GetID()
	{
		return m_random.value;
	}
	#endregion
}
