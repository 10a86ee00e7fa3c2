/*
 * Turns each row of the item table into an S_Data record and keeps two lookups: every row by its
 * id, and the id for each effect type among rows whose use type isn't Start. The constructor hooks
 * OnCallback to the parser, so rows arrive through that method one at a time as the table is
 * parsed. GetData and GetID only read what OnCallback has stored. Release, also run from the
 * finalizer, empties both lookups after the base class releases, so both queries fall back to
 * their defaults until rows are parsed again.
 */
using System.Collections.Generic;
using UnityEngine;

public class LJCSVItem : GCSVParser
{
#region Inner class

	/// <summary>
	/// Values start at 1, so Gold is 1 and Cash is 2; Total comes after the last real member and
	/// equals 3.
	/// </summary>
	public enum E_PRICETYPE
	{
		Gold = 1,
		Cash,

		Total
	}
	
	/// <summary>
	/// The type column is cast straight to this enum, so a number outside 1 to 4 still becomes an
	/// E_TYPE with no named member; Total is 5.
	/// </summary>
	public enum E_TYPE
	{
		StartDash = 1,
		FinalFever,
		Slow,
		Warp,
		
		Total
	}

	public enum E_USETYPE
	{
		Start = 1,
		InPlay,
		Death,

		Total
	}
	
	/// <summary>
	/// Unlike the other enums this one starts at 0, so Green is 0, Silver 1, Gold 2 and Total 3; a
	/// warp_type of 0 reads as Green.
	/// </summary>
	public enum E_WARP
	{
		Green = 0,
		Silver,
		Gold,

		Total
	}

	/// <summary>
	/// Holds one item row. Every backing field is a GCryptValue that is null in a freshly made
	/// struct; each property creates its wrapper on the first get or set, so reading a field that
	/// was never set returns what a fresh wrapper holds instead of throwing.
	/// </summary>
	public struct S_Data
	{
		GCryptValue<int>			cvID;
		
		GCryptValue<string>			cvName;
        GCryptValue<string>         cvPrefab;
		GCryptValue<int>			cvPriceType;
		GCryptValue<int>			cvGold;
		GCryptValue<int>			cvCash;

		GCryptValue<string>			cvSprite;
		GCryptValue<string>			cvInfo;
		GCryptValue<string>			cvInfoSub;
		
		GCryptValue<int>			cvType;
		GCryptValue<int>			cvUseType;
		GCryptValue<int>			cvWarpType;
		GCryptValue<float>			cvValue;
		GCryptValue<float>			cvCooltime;
		GCryptValue<int>			cvLimitFloor;
		GCryptValue<int>			cvOrder;
		GCryptValue<string>			cvIGAWorks;
		
		public int					nID{					set{if(cvID==null){cvID=new GCryptValue<int>();}		cvID.value = value;
																																					}
																get{if(cvID==null){cvID=new GCryptValue<int>();}		return cvID.value;}}
		public int					nGold{					set{if(cvGold==null){cvGold=new GCryptValue<int>();}	cvGold.value = value;
																																					}
																		get{if(cvGold==null){cvGold=new GCryptValue<int>();}	return cvGold.value;}}
		public int					nCash{					set{if(cvCash==null){cvCash=new GCryptValue<int>();}	cvCash.value = value;
																																					}
																		get{if(cvCash==null){cvCash=new GCryptValue<int>();}	return cvCash.value;}}
																		
		/// <summary>
		/// The price type is stored as its int and cast back on read, so any int written here comes
		/// back as an E_PRICETYPE even when no member matches it.
		/// </summary>
		public E_PRICETYPE			ePriceType{				set{if(cvPriceType==null){cvPriceType=new GCryptValue<int>();}	cvPriceType.value = (int)value;
																																									}
																				get{if(cvPriceType==null){cvPriceType=new GCryptValue<int>();}	return (E_PRICETYPE)cvPriceType.value;}}
		public string				strName{				set{if(cvName==null){cvName=new GCryptValue<string>();}	cvName.value = value;
																																					}
																					get{if(cvName==null){cvName=new GCryptValue<string>();}	return cvName.value;}}
		public string				strPrefab{				set{if(cvPrefab==null){cvPrefab=new GCryptValue<string>();}	cvPrefab.value = value;
																																						}
																				get{if(cvPrefab==null){cvPrefab=new GCryptValue<string>();}	return cvPrefab.value;}}
		public string				strSprite{				set{if(cvSprite==null){cvSprite=new GCryptValue<string>();}	cvSprite.value = value;
																																					}
																					get{if(cvSprite==null){cvSprite=new GCryptValue<string>();}	return cvSprite.value;}}
		public string				strInfo{				set{if(cvInfo==null){cvInfo=new GCryptValue<string>();}	cvInfo.value = value;
																																					}
																					get{if(cvInfo==null){cvInfo=new GCryptValue<string>();}	return cvInfo.value;}}
        public string				strInfoSub{				set{if(cvInfoSub==null){cvInfoSub=new GCryptValue<string>();}	cvInfoSub.value = value;
                                                                                                                                                            }
                                                            get{if(cvInfoSub==null){cvInfoSub=new GCryptValue<string>();}	return cvInfoSub.value;}}

		public E_TYPE				eType{					set{if(cvType==null){cvType=new GCryptValue<int>();}	cvType.value = (int)value;
																																					}
																					get{if(cvType==null){cvType=new GCryptValue<int>();}	return (E_TYPE)cvType.value;}}
		public E_USETYPE			eUseType{				set{if(cvUseType==null){cvUseType=new GCryptValue<int>();}	cvUseType.value = (int)value;
																																						}
																					get{if(cvUseType==null){cvUseType=new GCryptValue<int>();}	return (E_USETYPE)cvUseType.value;}}
		public E_WARP				eWarpType{				set{if(cvWarpType==null){cvWarpType=new GCryptValue<int>();}	cvWarpType.value = (int)value;
																																							}
																						get{if(cvWarpType==null){cvWarpType=new GCryptValue<int>();}	return (E_WARP)cvWarpType.value;}}
		public float				fValue{					set{if(cvValue==null){cvValue=new GCryptValue<float>();}	cvValue.value = value;
																																					}
																					get{if(cvValue==null){cvValue=new GCryptValue<float>();}	return cvValue.value;}}
		public float				fCooltime{				set{if(cvCooltime==null){cvCooltime=new GCryptValue<float>();}	cvCooltime.value = value;
																																						}
																						get{if(cvCooltime==null){cvCooltime=new GCryptValue<float>();}	return cvCooltime.value;}}
		public int					nLimitFloor{			set{if(cvLimitFloor==null){cvLimitFloor=new GCryptValue<int>();}	cvLimitFloor.value = value;
																																							}
																						get{if(cvLimitFloor==null){cvLimitFloor=new GCryptValue<int>();}	return cvLimitFloor.value;}}
		public int					nOrder{					set{if(cvOrder==null){cvOrder=new GCryptValue<int>();}	cvOrder.value = value;
																																					}
																					get{if(cvOrder==null){cvOrder=new GCryptValue<int>();}	return cvOrder.value;}}
		public string				strIGAWorks{			set{if(cvIGAWorks==null){cvIGAWorks=new GCryptValue<string>();}	cvIGAWorks.value = value;
																																							}
																						get{if(cvIGAWorks==null){cvIGAWorks=new GCryptValue<string>();}	return cvIGAWorks.value;}}
	};

#endregion

	private Dictionary<int, S_Data>			m_hashData;
	/// <summary>
	/// Maps an effect type to the id of the one non-Start row registered for it; a type that only
	/// Start rows use has no entry here.
	/// </summary>
	private Dictionary<E_TYPE, int> 	    m_hashDataIDType;

	/////////////////////////////////////////////////////////////////////////

	public Dictionary<int, S_Data>			hashData {	get { return m_hashData;}	}

	public LJCSVItem()
	{
        m_hashData = new Dictionary<int, S_Data>();
		m_hashDataIDType = new Dictionary<E_TYPE, int>();

		// Routes every parsed row to OnCallback; without this both dictionaries stay empty and
		// every lookup returns its default.
		SetCallback(new FuncNode(OnCallback));
	}
	
	~LJCSVItem()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();

		m_hashData.Clear();
		m_hashDataIDType.Clear();
	}

	/// <summary>
	/// Builds one S_Data from a row keyed by column names such as id and type, then stores it.
	/// Dictionary.Add throws if two rows share an id, and the second Add throws if two non-Start
	/// rows share a type, so ids must be unique and each type may appear on at most one non-Start
	/// row.
	/// </summary>
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data data = new S_Data();
		
		data.nID						= GetItem_Int(hashValue, "id");
		data.strName					= GetItem_Str(hashValue, "name");
        data.strPrefab                  = GetItem_Str(hashValue, "prefab");
		data.strSprite					= GetItem_Str(hashValue, "sprite");
		data.eType						= (E_TYPE)GetItem_Int(hashValue, "type");
		data.ePriceType					= (E_PRICETYPE)GetItem_Int(hashValue, "price_type");
		// The price column fills nGold and the cash column fills nCash; both amounts are kept
		// whatever ePriceType holds.
		data.nGold						= GetItem_Int(hashValue, "price");
		data.nCash                      = GetItem_Int(hashValue, "cash");
		data.strInfo					= GetItem_Str(hashValue, "info");
        data.strInfoSub		            = GetItem_Str(hashValue, "infoSub");
		data.eUseType					= (E_USETYPE)GetItem_Int(hashValue, "use_type");
		data.eWarpType					= (E_WARP)GetItem_Int(hashValue, "warp_type");
		data.fValue						= GetItem_Float(hashValue, "value");
		data.fCooltime					= GetItem_Float(hashValue, "cooltime");
		data.nLimitFloor				= GetItem_Int(hashValue, "limitfloor");
		data.nOrder						= GetItem_Int(hashValue, "order");
		data.strIGAWorks				= GetItem_Str(hashValue, "igaworks");
		
        m_hashData.Add(data.nID, data);

		// Example: a row with type 2 and use_type 2 registers FinalFever against its id, while the
		// same row with use_type 1 (Start) goes only into m_hashData and GetID(FinalFever) stays
		// 0.
		if (data.eUseType != E_USETYPE.Start)
        {
            m_hashDataIDType.Add(data.eType, data.nID);
        }
	}
	
	/// <summary>
	/// A missing id yields a new, unfilled S_Data instead of an exception, so callers can only tell
	/// a miss from a real row by its contents.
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
	/// Returns 0 when no non-Start row has this type, which callers can't tell apart from a row
	/// whose id really is 0.
	/// </summary>
	public int GetID(E_TYPE eType)
	{
		int nID = 0;
		if(m_hashDataIDType.TryGetValue(eType, out nID))
		{
			return nID;
		}
		return 0;
	}
}
