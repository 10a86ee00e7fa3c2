/*
 * Loads pet rows into a dictionary keyed by the id column and returns them by id. The constructor
 * registers OnCallback with the base parser through SetCallback. OnCallback turns one row, given
 * as a column-name-to-text dictionary, into an S_Data and stores it. GetData looks an id up.
 * Release, which the finalizer also runs, clears the base parser and then the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJCSVPet : GCSVParser
{
	/// <summary>
	/// Each scalar is kept in a GCryptValue wrapper that its property creates on first get or set,
	/// so a default S_Data needs no setup before use; vAngle and status are plain fields.
	/// </summary>
	public struct S_Data
	{
		GCryptValue<int> cvID;
		public int nID{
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
		GCryptValue<string> cvName;
		public string strName{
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
		GCryptValue<string> cvPrefab;
		public string strPrefab{
			get{
				if (cvPrefab == null)
					cvPrefab = new GCryptValue<string> ();
				return cvPrefab.value;
			}
			set{
				if (cvPrefab == null)
					cvPrefab = new GCryptValue<string> ();
				cvPrefab.value = value;
			}
		}
		public Vector3 vAngle;
		GCryptValue<float> cvUseDelay;
		public float fUseDelay{
			get{
				if (cvUseDelay == null)
					cvUseDelay = new GCryptValue<float> ();
				return cvUseDelay.value;
			}
			set{
				if (cvUseDelay == null)
					cvUseDelay = new GCryptValue<float> ();
				cvUseDelay.value = value;
			}
		}
		public LJStatus status;
	};
	
	private Dictionary<int, S_Data> m_hashData;
	
	// 생성자
	public LJCSVPet()
	{
		m_hashData = new Dictionary<int, S_Data>();
		
		// 초기화
		SetCallback(new FuncNode(OnCallback));
	}
	
	~LJCSVPet()
	{
		// 해제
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
		data.vAngle.x = GetItem_Float(hashValue, "anglex");
		data.vAngle.y = GetItem_Float(hashValue, "angley");
		data.vAngle.z = GetItem_Float(hashValue, "anglez");
		
		// Starting from LJStatus.zero means any status member not read below keeps that value.
		data.status = LJStatus.zero;
		data.status.magnetTime = GetItem_Float(hashValue, "magnet_time");
		data.status.superStarRate = GetItem_Float(hashValue, "super_star_rate");
		data.status.giantTime = GetItem_Float(hashValue, "giant_time");
		data.status.shadowTime = GetItem_Float(hashValue, "shadow_time");
		data.status.shieldTime = GetItem_Float(hashValue, "shield_time");
		data.status.changeItemTime = GetItem_Float(hashValue, "changeitem_time");
		data.status.scoreRate = GetItem_Float(hashValue, "score_rate");
		data.status.goldRate = GetItem_Float(hashValue, "gold_rate");
		data.status.expRate = GetItem_Float(hashValue, "exp_rate");
		data.status.springTime = GetItem_Int(hashValue, "spring_time");
		data.status.jumpNormalFloor = GetItem_Int(hashValue, "jump_normal_floor");
		data.status.jumpSuperFloor = GetItem_Int(hashValue, "jump_super_floor");
		data.status.jumpMegaFloor = GetItem_Int(hashValue, "jump_mega_floor");
		
		// Add throws ArgumentException if two rows share an id, so ids in the table must be
		// unique.
		m_hashData.Add(data.nID, data);
	}
	
	public S_Data GetData(int nID)
	{
		S_Data data;
		
		// A missing id yields a fresh S_Data, which callers can't tell apart from a row whose
		// fields read as the wrapper's defaults.
		if (m_hashData.TryGetValue(nID, out data))
			return data;
		
		return new S_Data();
	}
}
