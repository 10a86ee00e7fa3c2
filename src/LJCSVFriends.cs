/*
 * Loads friend rows, each with an id, name, icon and score, into a dictionary keyed by id.
 * OnCallback is registered with the base parser in the constructor and builds one S_Data per row.
 * GetData returns the stored record, or a default one when the id is absent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// friends
/// </summary>
public class LJCSVFriends : GCSVParser
{
	
	private Dictionary<int , S_Data> m_hashData;	// Id로 조회


	/// <summary>
	/// Numbering starts at 1: Gold is 1 and Cash is 2.
	/// </summary>
	public enum E_PRICE_TYPE
	{
		Gold = 1,
		Cash,
		Total,
	}

	#region P
	// ------------------------------------------------------------------
	// Desc : 구조체
	// ------------------------------------------------------------------

	public struct S_Data
	{	
		/// <summary>
		/// The properties below create each GCryptValue on first access, so a default S_Data can be
		/// read without null checks.
		/// </summary>
		private GCryptValue<int> cvID;
		private GCryptValue<string> cvName;
		private GCryptValue<string> cvIcon;
		private GCryptValue<int> cvScore;
		public int nID 
		{
			get { if(null == cvID) cvID = new GCryptValue<int>(); return cvID.value;	}
			set { if(null == cvID) cvID = new GCryptValue<int>();		cvID.value = value;	}
		}
		public string strName 
		{
			get { if(null == cvName) cvName = new GCryptValue<string>(); return cvName.value;	}
			set { if(null == cvName) cvName = new GCryptValue<string>();		cvName.value = value;	}
		}
		public string strIcon 
		{
			get { if(null == cvIcon) cvIcon = new GCryptValue<string>(); return cvIcon.value;	}
			set { if(null == cvIcon) cvIcon = new GCryptValue<string>();		cvIcon.value = value;	}
		}
		public int nScore 
		{
			get { if(null == cvScore) cvScore = new GCryptValue<int>(); return cvScore.value;	}
			set { if(null == cvScore) cvScore = new GCryptValue<int>();		cvScore.value = value;	}
		}
		
	}

	// ------------------------------------------------------------------
	// Desc : 생성자, 파괴자, 함수 오버라이드
	// ------------------------------------------------------------------
		
	public LJCSVFriends() : base()
	{
		m_hashData		= new Dictionary<int, S_Data>();

		SetCallback( OnCallback );
	}

	public Dictionary<int, S_Data> hashData
	{
		get { return m_hashData; }
	}
	
	~LJCSVFriends()
	{
		Release();
	}

	public override void Release()
	{
		base.Release();
		
		// Clearing after base.Release empties the lookup, so afterwards GetData returns a default
		// record for every id.
		m_hashData.Clear();
	}

	public void OnCallback( Dictionary<string, string> hashValue )
	{
		S_Data data = new S_Data();

		data.nID	= GetItem_Int			( hashValue, "id");
		data.strName	= GetItem_Str			( hashValue, "name");
		data.strIcon	= GetItem_Str			( hashValue, "icon");
		data.nScore	= GetItem_Int			( hashValue, "score");

		// Dictionary.Add throws on a repeated id, and this row is not stored.
		m_hashData.Add( data.nID , data );
	}

	public S_Data GetData( int nID )
	{
		S_Data data;
		if(m_hashData.TryGetValue(nID, out data))
		{
			return data;
		}

		// Callers cannot tell a miss from a real row except by checking the returned fields.
		return new S_Data();
	}
	#endregion
}
