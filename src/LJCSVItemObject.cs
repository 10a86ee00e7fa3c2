/*
 * Parses the item-object table into S_Data records keyed by id and answers lookups by id or by
 * object type. The constructor hooks OnCallback to the parser, which stores each row as it is
 * read. GetData and GetID only read the resulting dictionary. Release, also run by the finalizer,
 * empties it after the base class releases.
 */
using System.Collections.Generic;
using UnityEngine;

public class LJCSVItemObject : GCSVParser
{
#region Inner class

	/// <summary>
	/// Starts at 1 with Gold, so Jelly is 2 and Grave is 14, with Total at 15. The type column is
	/// cast straight to this enum, so values outside 1 to 14 are kept without a named member.
	/// </summary>
	public enum E_TYPE
	{
		Gold = 1,
		Jelly,
        SuperBox,
        Candy,
        SuperCandy,
        GiftBox,
        SSuperBox,
		ClearBox,
		CreateCoin,
		ObstacleToItem,
		Spring,
		Fruit,
		RandomBox,
		Grave,
		
        Total
	}

	/// <summary>
	/// Same pattern as the item table: every wrapper is null in a fresh struct and is created on
	/// the first get or set of its property.
	/// </summary>
	public struct S_Data
	{
		GCryptValue<int>			cvID;

        GCryptValue<string>			cvName;
        GCryptValue<int>			cvType;
		GCryptValue<string>			cvPrefab;
		GCryptValue<int>			cvValue;
		GCryptValue<int>			cvCount;
		GCryptValue<float>			cvHeight;
		GCryptValue<bool>			cvRandom;
        GCryptValue<string>         cvSoundGetItem;
		GCryptValue<int>			cvFeverItemID;


		public int					nID{				set{if(cvID==null){cvID=new GCryptValue<int>();}							cvID.value = value;
																						}
														get{if(cvID==null){cvID=new GCryptValue<int>();}							return cvID.value;}}
                                                        
		public E_TYPE				eType{				set{if(cvType==null){cvType=new GCryptValue<int>();}						cvType.value = (int)value;
																						}
														get{if(cvType==null){cvType=new GCryptValue<int>();}						return (E_TYPE)cvType.value;}}
		public string				strName{			set{if(cvName==null){cvName=new GCryptValue<string>();}						cvName.value = value;
																						}
														get{if(cvName==null){cvName=new GCryptValue<string>();}						return cvName.value;}}
		public string				strPrefab{			set{if(cvPrefab==null){cvPrefab=new GCryptValue<string>();}					cvPrefab.value = value;
																						}
														get{if(cvPrefab==null){cvPrefab=new GCryptValue<string>();}					return cvPrefab.value;}}
		public int					nValue{				set{if(cvValue==null){cvValue=new GCryptValue<int>();}						cvValue.value = value;
																						}
														get{if(cvValue==null){cvValue=new GCryptValue<int>();}						return cvValue.value;}}
		public int					nCount{				set{if(cvCount==null){cvCount=new GCryptValue<int>();}						cvCount.value = value;
																						}
														get{if(cvCount==null){cvCount=new GCryptValue<int>();}						return cvCount.value;}}
		public float				fHeight{			set{if(cvHeight==null){cvHeight=new GCryptValue<float>();}					cvHeight.value = value;
																						}
														get{if(cvHeight==null){cvHeight=new GCryptValue<float>();}					return cvHeight.value;}}
		public bool					IsRandom{			set{if(cvRandom==null){cvRandom=new GCryptValue<bool>();}					cvRandom.value = value;
																						}
														get{if(cvRandom==null){cvRandom=new GCryptValue<bool>();}					return cvRandom.value;}}
        public string				strSoundGetItem{    set{if(cvSoundGetItem==null){cvSoundGetItem=new GCryptValue<string>();}		cvSoundGetItem.value = value;
																						}
														get{if(cvSoundGetItem==null){cvSoundGetItem=new GCryptValue<string>();}		return cvSoundGetItem.value;}}
		public int					nFeverItemID{		set{if(cvFeverItemID==null){cvFeverItemID=new GCryptValue<int>();}			cvFeverItemID.value = value;
																						}
														get{if(cvFeverItemID==null){cvFeverItemID=new GCryptValue<int>();}			return cvFeverItemID.value;}}
	};

#endregion

	private Dictionary<int, S_Data>			m_hashData;

	/////////////////////////////////////////////////////////////////////////

	public Dictionary<int, S_Data>			hashData {	get { return m_hashData;}	}

	public LJCSVItemObject()
	{
        m_hashData = new Dictionary<int, S_Data>();

		SetCallback(new FuncNode(OnCallback));
	}

	~LJCSVItemObject()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();

		m_hashData.Clear();
	}

	/// <summary>
	/// Fills every field from its column and stores the row by id. A repeated id makes
	/// Dictionary.Add throw, so each id must appear once. There is no per-type index here, so
	/// several rows may share a type.
	/// </summary>
	public void OnCallback(Dictionary<string, string> hashValue)
	{
        S_Data data = new S_Data();

		data.nID						= GetItem_Int(hashValue, "id");
		data.strName					= GetItem_Str(hashValue, "name");
        data.eType                      = (E_TYPE)GetItem_Int(hashValue, "type");
		data.strPrefab					= GetItem_Str(hashValue, "prefab");
		data.nValue						= GetItem_Int(hashValue, "value");
		data.nCount						= GetItem_Int(hashValue, "count");
		data.fHeight					= GetItem_Float(hashValue, "height");
		// The random column goes through GetItem_Bool, so which spellings count as true is decided
		// by that helper.
		data.IsRandom					= GetItem_Bool(hashValue, "random");
		data.strSoundGetItem  			= GetItem_Str(hashValue, "sound_get_item");
		data.nFeverItemID				= GetItem_Int(hashValue, "fever_item_id");
		

		m_hashData.Add(data.nID, data);
	}
	
	/// <summary>
	/// Returns a new, unfilled S_Data when the id is absent rather than throwing.
	/// </summary>
	public S_Data GetData(int nID)
	{
        S_Data data;
        if (m_hashData.TryGetValue(nID, out data))
        {
            return data;
        }
        return new S_Data();
    }

	/// <summary>
	/// Scans every row, so cost grows with the table size. When several rows share the type, which
	/// id comes back follows the dictionary's enumeration order, and Dictionary does not promise
	/// that order. A result of 0 means no row has the type.
	/// </summary>
	public int GetID(E_TYPE eType)
	{
		foreach(KeyValuePair<int, S_Data> pair in m_hashData)
		{
			S_Data data = pair.Value;
			if(data.eType == eType)
			{
				return pair.Key;
			}
		}
		
		return 0;
	}
}
