/*
 * Loads spawn layouts, each a named prefab with a list of item placements, and stores them under
 * their load order rather than their id column. OnCallback, registered through SetCallback, reads
 * item_count and then that many numbered groups of item id, position and rotation columns into
 * itemList. GetData takes that load-order key. Release, which the finalizer also runs, clears the
 * dictionary, so the next load starts again at key 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LJCSVSpawnItemObject : GCSVParser
{
	public struct S_ItemList
	{
		GCryptValue<int> cvID;
		public int nID{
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
		public Vector3 vPos;
		public Vector3 vRot;
	};

	public struct S_Data
	{
		GCryptValue<int> cvID;
		public int nID{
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
		GCryptValue<string> cvName;
		public string strName{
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
		
		GCryptValue<string> cvPrefab;
		public string strPrefab{
			get{
				if(cvPrefab == null)
					cvPrefab = new GCryptValue<string>();
				return cvPrefab.value;
			}
			set{
				if(cvPrefab == null)
					cvPrefab = new GCryptValue<string>();
				cvPrefab.value = value;
			}
		}
		
		GCryptValue<int> cvItemCount;
		public int nItemCount{
			get{
				if(cvItemCount == null)
					cvItemCount = new GCryptValue<int>();
				return cvItemCount.value;
			}
			set{
				if(cvItemCount == null)
					cvItemCount = new GCryptValue<int>();
				cvItemCount.value = value;
			}
		}
		
		public List<S_ItemList> itemList;
	};

	private Dictionary<int, S_Data> m_hashData;
	public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

	public LJCSVSpawnItemObject()
	{
		m_hashData = new Dictionary<int, S_Data>();
		SetCallback(new FuncNode(OnCallback));
	}

	~LJCSVSpawnItemObject()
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
		data.strName = GetItem_Str(hashValue, "name");
		data.strPrefab = GetItem_Str(hashValue, "prefab");
		data.nItemCount = GetItem_Int(hashValue, "item_count");
		// The list is created even when item_count is 0, so every loaded entry has a non-null
		// list, while a default S_Data from GetData has none.
		data.itemList = new List<S_ItemList>();

		// Suffixes are 1-based: item_count 2 reads item_id1, item_posx1 and so on, then item_id2,
		// item_posx2 and so on.
		for(int i=0; i<data.nItemCount; ++i)
		{
			S_ItemList tmp = new S_ItemList();
			string count = (i+1).ToString();
			tmp.nID = GetItem_Int(hashValue, "item_id"+count);
			tmp.vPos.x = GetItem_Float(hashValue, "item_posx"+count);
			tmp.vPos.y = GetItem_Float(hashValue, "item_posy"+count);
			tmp.vPos.z = GetItem_Float(hashValue, "item_posz"+count);
			tmp.vRot.x = GetItem_Float(hashValue, "item_rotx"+count);
			tmp.vRot.y = GetItem_Float(hashValue, "item_roty"+count);
			tmp.vRot.z = GetItem_Float(hashValue, "item_rotz"+count);
			data.itemList.Add(tmp);
		}
		// The key is the current entry count, so rows get keys 0, 1, 2 in load order and repeated
		// values in the id column never clash; nID plays no part in lookup.
		m_hashData.Add(m_hashData.Count, data); // 순차적으로 key를 증가시키자
	}

	/// <summary>
	/// nID here is the load-order key from OnCallback, not the id column.
	/// </summary>
	public S_Data GetData(int nID)
	{
		S_Data data;

		if (m_hashData.TryGetValue(nID, out data))
			return data;

		return new S_Data();
	}
};
