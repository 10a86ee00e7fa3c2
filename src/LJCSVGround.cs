/*
 * Loads ground rows, holding a type, prefab, speeds, theme and fever flags and a mode, into a
 * dictionary keyed by id. It also keeps a second map from mode to the id of the fever ground for
 * that mode. OnCallback is registered with the base parser; it reads each row's fields, records
 * fever rows in m_hashFever, then stores the row. GetData looks a row up by id. GetFeverID looks
 * one up by mode and falls back to mode 0 when a mode has no fever row. Release empties both maps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ground file parser
/// </summary>
public class LJCSVGround : GCSVParser
{
	
	private Dictionary<int , S_Data> m_hashData;	// Id로 조회
	/// <summary>
	/// Holds only rows whose fever flag is set: the key is nMode and the value is that row's nID.
	/// There can be at most one fever row per mode, because Add throws on a repeat.
	/// </summary>
	private Dictionary<int , int> m_hashFever;	// Mode로 조회

	public enum E_TYPE
	{
		/// <summary>
		/// Normal is 0 and the rest follow in order, so type 3 in the file maps to ChangeSpeed.
		/// </summary>
		Normal = 0,
		Left,
		Right,
		ChangeSpeed,
		Total,
	}
	
	#region P
	// ------------------------------------------------------------------
	// Desc : 구조체
	// ------------------------------------------------------------------

	public struct S_Data
	{	
		private GCryptValue<int> cvID;
		private GCryptValue<int> cvType;
		private GCryptValue<string> cvName;
		private GCryptValue<string> cvPrefab;
		/// <summary>
		/// The five float fields below are read with GetItem_Float from their matching
		/// underscore-named columns.
		/// </summary>
		private GCryptValue<float> cvScrollRate;
		private GCryptValue<float> cvDownSpeed;
		private GCryptValue<float> cvDropSpeed;
		private GCryptValue<float> cvMoveSpeedRate;
		private GCryptValue<float> cvMoveInvSpeedRate;
		private GCryptValue<bool> cvTheme;
		private GCryptValue<bool> cvFever;
		private GCryptValue<int> cvMode;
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
		public string strName 
		{
			get { if(null == cvName) cvName = new GCryptValue<string>(); return cvName.value;	}
			set { if(null == cvName) cvName = new GCryptValue<string>();		cvName.value = value;	}
		}
		public string strPrefab 
		{
			get { if(null == cvPrefab) cvPrefab = new GCryptValue<string>(); return cvPrefab.value;	}
			set { if(null == cvPrefab) cvPrefab = new GCryptValue<string>();		cvPrefab.value = value;	}
		}
		public float fScrollRate 
		{
			get { if(null == cvScrollRate) cvScrollRate = new GCryptValue<float>(); return cvScrollRate.value;	}
			set { if(null == cvScrollRate) cvScrollRate = new GCryptValue<float>();		cvScrollRate.value = value;	}
		}
		public float fDownSpeed 
		{
			get { if(null == cvDownSpeed) cvDownSpeed = new GCryptValue<float>(); return cvDownSpeed.value;	}
			set { if(null == cvDownSpeed) cvDownSpeed = new GCryptValue<float>();		cvDownSpeed.value = value;	}
		}
		public float fDropSpeed 
		{
			get { if(null == cvDropSpeed) cvDropSpeed = new GCryptValue<float>(); return cvDropSpeed.value;	}
			set { if(null == cvDropSpeed) cvDropSpeed = new GCryptValue<float>();		cvDropSpeed.value = value;	}
		}
		public float fMoveSpeedRate 
		{
			get { if(null == cvMoveSpeedRate) cvMoveSpeedRate = new GCryptValue<float>(); return cvMoveSpeedRate.value;	}
			set { if(null == cvMoveSpeedRate) cvMoveSpeedRate = new GCryptValue<float>();		cvMoveSpeedRate.value = value;	}
		}
		public float fMoveInvSpeedRate 
		{
			get { if(null == cvMoveInvSpeedRate) cvMoveInvSpeedRate = new GCryptValue<float>(); return cvMoveInvSpeedRate.value;	}
			set { if(null == cvMoveInvSpeedRate) cvMoveInvSpeedRate = new GCryptValue<float>();		cvMoveInvSpeedRate.value = value;	}
		}
		public bool IsTheme 
		{
			get { if(null == cvTheme) cvTheme = new GCryptValue<bool>(); return cvTheme.value;	}
			set { if(null == cvTheme) cvTheme = new GCryptValue<bool>();		cvTheme.value = value;	}
		}
		public bool IsFever 
		{
			get { if(null == cvFever) cvFever = new GCryptValue<bool>(); return cvFever.value;	}
			set { if(null == cvFever) cvFever = new GCryptValue<bool>();		cvFever.value = value;	}
		}
		public int nMode 
		{
			get { if(null == cvMode) cvMode = new GCryptValue<int>(); return cvMode.value;	}
			set { if(null == cvMode) cvMode = new GCryptValue<int>();		cvMode.value = value;	}
		}
		
	}

	// ------------------------------------------------------------------
	// Desc : 생성자, 파괴자, 함수 오버라이드
	// ------------------------------------------------------------------
		
	public LJCSVGround() : base()
	{
		m_hashData		= new Dictionary<int, S_Data>();
		m_hashFever = new Dictionary<int, int>();

		SetCallback( OnCallback );
	}

	public Dictionary<int, S_Data> hashData
	{
		get { return m_hashData; }
	}
	
	~LJCSVGround()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();
		
		m_hashData.Clear();
		m_hashFever.Clear();
	}

	public void OnCallback( Dictionary<string, string> hashValue )
	{
		S_Data data = new S_Data();

		data.nID	= GetItem_Int			( hashValue, "id");
		data.strName	= GetItem_Str			( hashValue, "name");
		data.strPrefab	= GetItem_Str			( hashValue, "prefab");
		data.eType	= (E_TYPE)GetItem_Int			( hashValue, "type");
		data.fScrollRate	= GetItem_Float			( hashValue, "scroll_rate");
		data.fDownSpeed	= GetItem_Float			( hashValue, "down_speed");
		data.fDropSpeed	= GetItem_Float			( hashValue, "drop_speed");
		data.fMoveSpeedRate	= GetItem_Float			( hashValue, "move_speed_rate");
		data.fMoveInvSpeedRate	= GetItem_Float			( hashValue, "move_inv_speed_rate");
		data.IsTheme	= GetItem_Bool			( hashValue, "theme");
		data.IsFever	= GetItem_Bool			( hashValue, "fever");
		data.nMode	= GetItem_Int			( hashValue, "mode");

		// The fever map is written before m_hashData. A repeated id therefore throws only after
		// its mode is already in m_hashFever, while a repeated fever mode throws before the row is
		// stored at all.
		if(data.IsFever)
		{
			m_hashFever.Add(data.nMode , data.nID );	
		}

		m_hashData.Add( data.nID , data );
	}

	public S_Data GetData( int nID )
	{
		S_Data data;
		if(m_hashData.TryGetValue(nID, out data))
		{
			return data;
		}

		// On a miss the caller gets a default struct and cannot tell it apart from a row except by
		// its fields.
		return new S_Data();
	}

	public int GetFeverID(int nMode)
	{
		// Stays 0 when nothing is found, which is also what a missing mode 0 returns.
		int data = 0;
		if(m_hashFever.TryGetValue(nMode, out data))
		{
			return data;
		}

		// Recursion goes at most one level deep: a missing mode retries with 0, and a missing 0
		// returns 0. For example, fever rows for mode 0 (id 5) and mode 2 (id 9) give
		// GetFeverID(2) = 9 and GetFeverID(3) = 5. Without the mode 0 row, GetFeverID(3) is 0.
		if(nMode == 0)
			return 0;

		return GetFeverID(0);
	}
	#endregion
}
