/*
 * Groups reward rows by id into lists of candidate items and picks one of them on request.
 * OnCallback skips rows whose id reads as 0 and builds an S_DataItem from each remaining row. It
 * appends the item to the S_Data for that id, creating the entry, its list and its GRandom on the
 * id's first row. Each item is registered with GRandom under its rate and list position, and
 * GetRewardItem uses GRandom's value as the index into the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LJCSVReward : GCSVParser
{
	/// <summary>
	/// Gold starts at 1, so Donut is 2, Item 3 and Total 4; 0 has no name.
	/// </summary>
	public enum E_TYPE
	{
		Gold = 1,
		Donut,
		Item,
		Total
	};
	// Reward ids of fixed places; an int so GetRewardItem takes it as is.
	public static class E_PLACE { public const int InGameAD = LJConfig.RANDOMBOX_ID_AD; }

	public struct S_DataItem
	{
		GCryptValue<string>	cvName;
		public string strName
		{
			get{
				if(cvName == null)
					cvName = new GCryptValue<string>();
				return cvName.value;
			}
			set{
				if(cvName == null)
					cvName = new GCryptValue<string>();
				cvName.value = value;
			}
		}
		GCryptValue<int>	cvType;
		public E_TYPE eType
		{
			get{
				if(cvType == null)
					cvType = new GCryptValue<int>();
				// The stored int is cast without a range check, so an out-of-enum type column
				// survives as a bare number.
				return (E_TYPE)cvType.value;
			}
			set{
				if(cvType == null)
					cvType = new GCryptValue<int>();
				cvType.value = (int)value;
			}
		}
		GCryptValue<int>	cvItemID;
		public int nItemID
		{
			get{
				if(cvItemID == null)
					cvItemID = new GCryptValue<int>();
				return cvItemID.value;
			}
			set{
				if(cvItemID == null)
					cvItemID = new GCryptValue<int>();
				cvItemID.value = value;
			}
		}
		GCryptValue<int>	cvAmount;
		public int nAmount
		{
			get{
				if(cvAmount == null)
					cvAmount = new GCryptValue<int>();
				return cvAmount.value;
			}
			set{
				if(cvAmount == null)
					cvAmount = new GCryptValue<int>();
				cvAmount.value = value;
			}
		}
		GCryptValue<int>	cvRate;
		public int nRate
		{
			get{
				if(cvRate == null)
					cvRate = new GCryptValue<int>();
				return cvRate.value;
			}
			set{
				if(cvRate == null)
					cvRate = new GCryptValue<int>();
				cvRate.value = value;
			}
		}
	};

	public struct S_Data
	{
		GCryptValue<int> cvID;
		public int nID
		{
			get{
				if(cvID == null)
					cvID = new GCryptValue<int>();
				return cvID.value;
			}
			set{
				if(cvID == null)
					cvID = new GCryptValue<int>();
				cvID.value = value;
			}
		}
		public List<S_DataItem> list;
		public GRandom random;
	};

	private Dictionary<int, S_Data> m_hashData;
	public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

	public LJCSVReward()
	{
		m_hashData = new Dictionary<int, S_Data>();
		SetCallback(new FuncNode(OnCallback));
	}

	~LJCSVReward()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();
		m_hashData.Clear();
	}

	public void OnCallback(Dictionary<string, string> hashValue)
	{
		if (0 == GetItem_Int(hashValue, "id"))
			return;

		int nID = 0;
		S_DataItem item = new S_DataItem();

		nID = GetItem_Int(hashValue, "id");
		item.strName = GetItem_Str(hashValue, "name");
		item.eType = (E_TYPE)GetItem_Int(hashValue, "type");
		item.nItemID = GetItem_Int(hashValue, "itemid");
		item.nAmount = GetItem_Int(hashValue, "amount");
		item.nRate = GetItem_Int(hashValue, "rate");
		
		S_Data data;
		if (!m_hashData.TryGetValue(nID, out data))
		{
			data = new S_Data();
			data.nID = nID;
			data.random = new GRandom();
			data.list = new List<S_DataItem>();
			// Passing list.Count before list.Add makes the registered index equal the item's
			// position: two rows for id 5 with rates 70 and 30 register (70, 0) and (30, 1).
			data.random.Add(item.nRate, data.list.Count);
			data.list.Add(item);
			
			m_hashData.Add(data.nID, data);
		}
		else
		{
			// data is a copy of the stored struct, but List<T> is a reference type, so appending
			// here reaches the stored entry without writing data back.
			data.random.Add(item.nRate, data.list.Count);
			data.list.Add(item);
		}
	}

	public S_Data GetData(int nID)
	{
		S_Data data;

		if (m_hashData.TryGetValue(nID, out data))
			return data;

		return new S_Data();
	}

	public S_DataItem GetRewardItem(int nID)
	{
		S_Data data;

		if (m_hashData.TryGetValue(nID, out data))
			return data.list[data.random.value];

		// An unknown id yields a default S_DataItem rather than throwing.
		return new S_DataItem();
	}
};
