/*
 * Loads shop product rows, keyed by the id column, and returns them by id. The constructor
 * registers OnCallback through SetCallback, and each call maps one row's columns onto an S_Data
 * and adds it to the dictionary. Along the way it converts the national_code, item_type and
 * cash_type columns from ints to the enums and the status column to a bool. GetData looks up one
 * product, and hashData exposes the dictionary itself for enumeration. Release, which the
 * finalizer also runs, clears the base parser and then the dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LJCSVShop : GCSVParser
{
	/// <summary>
	/// The explicit values KOR 0, JPN 1 and ETC 2 are what the national_code column holds; ALL
	/// follows as 3.
	/// </summary>
	public enum E_NATIONALCODE
	{
		KOR 	= 0,
		JPN		= 1,
		ETC		= 2,
		ALL
	};
	/// <summary>
	/// Members are numbered from 0 in order, so item_type 3 means relaydonut.
	/// </summary>
	public enum E_TYPE
	{
		donut = 0,
		gold,
		free,
		relaydonut
	};
	/// <summary>
	/// Numbered from 0, so cash_type 0 is KRW and 1 is USD.
	/// </summary>
	public enum E_CASHTYPE
	{
		KRW, 	// 원
		USD, 	// 달러
	};
		
	public struct S_Data
	{
		GCryptValue<int> cvID;
		public int nID
		{
			get{
				if (cvID == null)
					cvID = new GCryptValue<int> ();
				return cvID.value;
			}
			set{
				if (cvID == null)
					cvID = new GCryptValue<int> ();
				cvID.value = value;
			}
		}

		/// <summary>
		/// Enum properties store their value as an int in the wrapper and cast it on the way out,
		/// with no check that it names a member.
		/// </summary>
		GCryptValue<int> cvNational_code;
		public E_NATIONALCODE eNational_code{
			get{
				if(cvNational_code == null)
					cvNational_code = new GCryptValue<int>();
				return (E_NATIONALCODE)cvNational_code.value;
			}
			set{
				if(cvNational_code == null)
					cvNational_code = new GCryptValue<int>();
				cvNational_code.value = (int)value;
			}
		}

		GCryptValue<string> cvName;
		public string strName
		{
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

		GCryptValue<int> cvType;
		public E_TYPE eType{
			get{
				if(cvType == null)
					cvType = new GCryptValue<int>();
				return (E_TYPE)cvType.value;
			}
			set{
				if(cvType == null)
					cvType = new GCryptValue<int>();
				cvType.value = (int)value;
			}
		}

		GCryptValue<string> cvIconName;
		public string strIconName
		{
			get{
				if (cvIconName == null)
					cvIconName = new GCryptValue<string> ();
				return cvIconName.value;
			}
			set{
				if (cvIconName == null)
					cvIconName = new GCryptValue<string> ();
				cvIconName.value = value;
			}
		}

		GCryptValue<int> cvAmount;
		public int nAmount
		{
			get{
				if (cvAmount == null)
					cvAmount = new GCryptValue<int> ();
				return cvAmount.value;
			}
			set{
				if (cvAmount == null)
					cvAmount = new GCryptValue<int> ();
				cvAmount.value = value;
			}
		}

		GCryptValue<int> cvBonus;
		public int nBonus{
			get{
				if(cvBonus == null)
					cvBonus = new GCryptValue<int>();
				return cvBonus.value;
			}
			set{
				if(cvBonus == null)
					cvBonus = new GCryptValue<int>();
				cvBonus.value = value;
			}
		}

		GCryptValue<int> cvCashType;
		public E_CASHTYPE eCashType{
			get{
				if(cvCashType == null)
					cvCashType = new GCryptValue<int>();
				return (E_CASHTYPE)cvCashType.value;
			}
			set{
				if(cvCashType == null)
					cvCashType = new GCryptValue<int>();
				cvCashType.value = (int)value;
			}
		}

		GCryptValue<float> cvPrice;
		public float fPrice
		{
			get{
				if (cvPrice == null)
					cvPrice = new GCryptValue<float> ();
				return cvPrice.value;
			}
			set{
				if (cvPrice == null)
					cvPrice = new GCryptValue<float> ();
				cvPrice.value = value;
			}
		}

		/// <summary>
		/// This is true only when the status column was exactly Y.
		/// </summary>
		GCryptValue<bool> cvStatus;
		public bool isStatus
		{
			get{
				if (cvStatus == null)
					cvStatus = new GCryptValue<bool> ();
				return cvStatus.value;
			}
			set{
				if (cvStatus == null)
					cvStatus = new GCryptValue<bool> ();
				cvStatus.value = value;
			}
		}

		GCryptValue<string> cvProduct;
		public string strProduct{
			get{
				if(cvProduct == null)
					cvProduct = new GCryptValue<string>();
				return cvProduct.value;
			}
			set{
				if(cvProduct == null)
					cvProduct = new GCryptValue<string>();
				cvProduct.value = value;
			}
		}

		GCryptValue<string> cvIGAWorks;
		public string strIGAWorks {
			get {
				if (cvIGAWorks == null)
					cvIGAWorks = new GCryptValue<string>();
				return cvIGAWorks.value;
			}
			set {
				if (cvIGAWorks == null)
					cvIGAWorks = new GCryptValue<string>();
				cvIGAWorks.value = value;
			}
		}
	};
	
	private Dictionary<int, S_Data> m_hashData;
	/// <summary>
	/// This is the live dictionary, so changes made through it affect what GetData returns.
	/// </summary>
	public Dictionary<int, S_Data> hashData { get { return m_hashData; } }
	
	public LJCSVShop()
	{
		m_hashData = new Dictionary<int, S_Data>();
		SetCallback(new FuncNode(OnCallback));
	}
	
	~LJCSVShop()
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
		S_Data data = new S_Data();
		data.nID = GetItem_Int(hashValue, "id");
		data.eNational_code = (E_NATIONALCODE)GetItem_Int(hashValue, "national_code");
		data.strName = GetItem_Str(hashValue, "item_name");
		data.eType = (E_TYPE)GetItem_Int(hashValue, "item_type");
		data.strIconName = GetItem_Str(hashValue, "icon_name");
		data.nAmount = GetItem_Int(hashValue, "amount");
		data.nBonus = GetItem_Int(hashValue, "bonus");
		data.eCashType = (E_CASHTYPE)GetItem_Int(hashValue, "cash_type");
		data.fPrice = GetItem_Float(hashValue, "price");
		// string.Equals compares ordinally and case-sensitively, so only Y gives true, while y, N
		// or an empty cell give false.
		data.isStatus = (GetItem_Str(hashValue, "status").Equals("Y")) ? true : false;
		data.strProduct = GetItem_Str(hashValue, "product");
		data.strIGAWorks = GetItem_Str (hashValue, "igaworks");
		
		// Add throws ArgumentException on a repeated id, so each product row needs its own id.
		m_hashData.Add(data.nID, data);
	}
	
	public S_Data GetData(int nID)
	{
		S_Data data;
		
		// An unknown id yields a default S_Data, whose properties read as the wrapper's defaults.
		if (m_hashData.TryGetValue(nID, out data))
			return data;
		
		return new S_Data();
	}
};
