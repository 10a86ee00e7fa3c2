/*
 * Loads gift box rows, each naming an LJCSVUpgrade.E_TYPE and a weight, and draws an upgrade type
 * at random from them. OnCallback fills only m_hashData. The draw table m_random is filled by
 * UpdateRandomTable, so that method must run after loading and before GetData. UpdateRandomTable
 * leaves the types in its list out of the table entirely. GetData's eExcept instead rejects types
 * only for that call by drawing again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 선물상자 file parser
/// </summary>
public class LJCSVGiftBox : GCSVParser
{
	private Dictionary<int , S_Data> m_hashData;	// Id로 조회
	
//	ID	name	type	rate

	private GRandom m_random;


	#region P
	// ------------------------------------------------------------------
	// Desc : 구조체
	// ------------------------------------------------------------------

	public struct S_Data
	{	
		private GCryptValue<int> cvID;
		private GCryptValue<string> cvName;
		private GCryptValue<int> cvType;
		private GCryptValue<int> cvRate;
		public int nID 
		{
			get { if(null == cvID) cvID = new GCryptValue<int>(); return cvID.value;	}
			set { if(null == cvID) cvID = new GCryptValue<int>();		cvID.value = value;	}
		}
		public LJCSVUpgrade.E_TYPE eType 
		{
			get { if(null == cvType) cvType = new GCryptValue<int>(); return (LJCSVUpgrade.E_TYPE)cvType.value;	}
			set { if(null == cvType) cvType = new GCryptValue<int>();		cvType.value = (int)value;	}
		}
		public string strName 
		{
			get { if(null == cvName) cvName = new GCryptValue<string>(); return cvName.value;	}
			set { if(null == cvName) cvName = new GCryptValue<string>();		cvName.value = value;	}
		}
		public int nRate 
		{
			get { if(null == cvRate) cvRate = new GCryptValue<int>(); return cvRate.value;	}
			set { if(null == cvRate) cvRate = new GCryptValue<int>();		cvRate.value = value;	}
		}
		
	}

	// ------------------------------------------------------------------
	// Desc : 생성자, 파괴자, 함수 오버라이드
	// ------------------------------------------------------------------
		
	public LJCSVGiftBox() : base()
	{
		m_hashData		= new Dictionary<int, S_Data>();
		// The constructor and OnCallback leave this empty; UpdateRandomTable is the only code here
		// that adds to it.
		m_random = new GRandom();
		SetCallback( OnCallback );
	}

	~LJCSVGiftBox ( )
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
		data.strName	= GetItem_Str			( hashValue, "name");
		data.eType	= (LJCSVUpgrade.E_TYPE)GetItem_Int			( hashValue, "type");
		data.nRate	= GetItem_Int			( hashValue, "rate");

		m_hashData.Add( data.nID , data );
		
	}

	//예외적으로 나올수 없는거 
	public void UpdateRandomTable(List<LJCSVUpgrade.E_TYPE> listIgnore )
	{
		// Destroy is called on the table, then every loaded row is walked again. Each entry stores
		// the row's type as an int, weighted by the row's rate.
		m_random.Destroy();
		foreach(KeyValuePair<int, S_Data> pair in m_hashData)
		{
			if(listIgnore.Contains(pair.Value.eType))
				continue;
			
			m_random.Add(pair.Value.nRate,(int)pair.Value.eType);
		}
	}

	public LJCSVUpgrade.E_TYPE GetData( LJCSVUpgrade.E_TYPE[] eExcept )
	{
		LJCSVUpgrade.E_TYPE eUpGradeType = LJCSVUpgrade.E_TYPE.Total;
		// Makes up to 100 draws, and any result found in eExcept is drawn again. If eExcept covers
		// every type left in the table, all 100 draws are rejected and Total is returned, which
		// callers must read as no result.
		for(int i = 0 ;i < 100; i++)//무한으로 도는것을 예외로 염두해서 
		{
			eUpGradeType = (LJCSVUpgrade.E_TYPE)m_random.value;
			
			if(false == _IsExcept(eUpGradeType,eExcept))
				return eUpGradeType;
		}
		
		return LJCSVUpgrade.E_TYPE.Total;
	}

	private bool _IsExcept(LJCSVUpgrade.E_TYPE eType, LJCSVUpgrade.E_TYPE[] eExcept )
	{
		// This is a linear scan. An empty array never matches, so GetData returns its first draw.
		for(int i = 0 ;i < eExcept.Length ; i++)
		{
			if(eExcept[i] == eType)
				return true;
		}
		return false;
	}
	#endregion
}
