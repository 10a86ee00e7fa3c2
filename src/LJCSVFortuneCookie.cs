/*
 * Loads fortune cookie rows, each holding a list of possible rewards, and draws one reward from a
 * chosen row by weight. OnCallback is handed to the base parser in the constructor. It reads
 * listcount, then the numbered reward_idN, reward_typeN, itemamountN and itemrateN columns for N
 * from 1 up to that count. Each row gets its own GRandom whose entries are positions in itemList
 * weighted by itemrate, so GetRewardItem can turn a draw straight into a list element. Records are
 * kept by id in m_hashData, which GetData, GetCount and GetRewardItem read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// fortune cookie file parser
/// </summary>
public class LJCSVFortuneCookie : GCSVParser
{
	
	private Dictionary<int , S_Data> m_hashData;	// Id로 조회


	
	#region P
	// ------------------------------------------------------------------
	// Desc : 구조체
	// ------------------------------------------------------------------

	public enum E_RewardType
	{
		Donut,
		Coin,
		Item,
		Total,
	}
	public enum E_TYPE
	{
		Basic,//기본뽑기
		Bronze,
		Silver,
		Gold,
	}

	/// <summary>
	/// One reward choice inside a cookie row. nRate is its draw weight and is read only when
	/// OnCallback builds the row's GRandom.
	/// </summary>
	public struct RewardInfo
	{
		private GCryptValue<int> cvID;
		private GCryptValue<int> cvRewardType;
		private GCryptValue<int> cvAmount;
		private GCryptValue<int> cvRate;
		public int nID 
		{
			get { if(null == cvID) cvID = new GCryptValue<int>(); return cvID.value;	}
			set { if(null == cvID) cvID = new GCryptValue<int>();		cvID.value = value;	}
		}
		public E_RewardType eRewardType 
		{
			get { if(null == cvRewardType) cvRewardType = new GCryptValue<int>(); return (E_RewardType)cvRewardType.value;	}
			set { if(null == cvRewardType) cvRewardType = new GCryptValue<int>();		cvRewardType.value = (int)value;	}
		}
		public int nAmount 
		{
			get { if(null == cvAmount) cvAmount = new GCryptValue<int>(); return cvAmount.value;	}
			set { if(null == cvAmount) cvAmount = new GCryptValue<int>();		cvAmount.value = value;	}
		}
		public int nRate 
		{
			get { if(null == cvRate) cvRate = new GCryptValue<int>(); return cvRate.value;	}
			set { if(null == cvRate) cvRate = new GCryptValue<int>();		cvRate.value = value;	}
		}
	}

	/// <summary>
	/// One cookie row. random and itemList are filled in the same loop and must stay in step,
	/// because a draw picks a position in itemList.
	/// </summary>
	public struct S_Data
	{	
		private GCryptValue<int> cvID;
		private GCryptValue<int> cvType;
		private GCryptValue<int> cvItemCount;
		public List<RewardInfo> itemList;
		public GRandom random;
		public int nID 
		{
			get { if(null == cvID) cvID = new GCryptValue<int>(); return cvID.value;	}
			set { if(null == cvID) cvID = new GCryptValue<int>();		cvID.value = value;	}
		}
		public E_TYPE eType 
		{
			get { if(null == cvType) cvType = new GCryptValue<int>(); return (E_TYPE)cvType.value;	}
			set { if(null == cvType) cvType = new GCryptValue<int>();		cvType.value = (int)value;	}
		}
		public int nListCount 
		{
			get { if(null == cvItemCount) cvItemCount = new GCryptValue<int>(); return cvItemCount.value;	}
			set { if(null == cvItemCount) cvItemCount = new GCryptValue<int>();		cvItemCount.value = value;	}
		}
		
	}

	// ------------------------------------------------------------------
	// Desc : 생성자, 파괴자, 함수 오버라이드
	// ------------------------------------------------------------------
		
	public LJCSVFortuneCookie() : base()
	{
		m_hashData		= new Dictionary<int, S_Data>();

		SetCallback( OnCallback );
	}

	public Dictionary<int, S_Data> hashData
	{
		get { return m_hashData; }
	}
	
	~LJCSVFortuneCookie()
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
		// The integer is cast without a range check, so a value outside Basic to Gold is kept as
		// an unnamed E_TYPE value.
		data.eType = (E_TYPE)GetItem_Int(hashValue,"type");
		data.nListCount = GetItem_Int			( hashValue, "listcount");

		data.itemList = new List<RewardInfo>();
		data.random = new GRandom();
		for (int i = 0 ; i < data.nListCount ; i++)
		{
			RewardInfo rewardinfo = new RewardInfo();
			// Column numbers start at 1 while the loop counter starts at 0, so the first reward
			// comes from reward_id1, reward_type1, itemamount1 and itemrate1.
			string index = (i + 1).ToString();
			rewardinfo.nID = GetItem_Int(hashValue, "reward_id" + index);
			rewardinfo.eRewardType = (E_RewardType)GetItem_Int(hashValue, "reward_type" + index);
			rewardinfo.nAmount = GetItem_Int(hashValue, "itemamount" + index);
			rewardinfo.nRate = GetItem_Int(hashValue, "itemrate" + index);
			
			// The value is the item's index before it is appended, so it matches its position in
			// itemList. GetRewardItem uses the draw as that index, weighted by itemrate.
			data.random.Add(rewardinfo.nRate,data.itemList.Count);
			data.itemList.Add(rewardinfo);
		}

		// A repeated id makes Dictionary.Add throw, and this row is not stored.
		m_hashData.Add( data.nID , data );
	}

	public S_Data GetData( int nID )
	{
		S_Data data;
		if(m_hashData.TryGetValue(nID, out data))
		{
			return data;
		}

		return new S_Data();
	}

	public int GetCount()
	{
		return m_hashData.Count;
	}

	/// <summary>
	/// nRewardID is matched against the cookie row's id, not against a reward's own nID. For
	/// example, rates 10 and 30 make index 1 three times as likely as index 0. On a miss a default
	/// RewardInfo is returned.
	/// </summary>
	public RewardInfo GetRewardItem(int nRewardID)
	{
		S_Data data;
		if(m_hashData.TryGetValue(nRewardID, out data))
		{
			return data.itemList[data.random.value];
		}

		return new RewardInfo();
	}
	#endregion
}
