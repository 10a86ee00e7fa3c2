/*
 * Loads the free item shop table into a dictionary keyed by id, with one S_Data per row and
 * thirteen fields read by column name. The constructor passes OnCallback to the base parser, which
 * calls it once per row. The row is converted field by field and then stored. The integer
 * item_type and action_type columns are cast to E_TYPE and E_ACTIONTYPE, and the firstshow and
 * refeat columns become bool flags. GetData is the lookup and returns a default record when an id
 * is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 공짜로한개드려요 
/// </summary>
public class LJCSVFreeItemShop : GCSVParser
{
	
	private Dictionary<int , S_Data> m_hashData;	// Id로 조회


	/// <summary>
	/// Values start at 0 and follow declaration order, matching item_type numbers: 0 is Donut, 1 is
	/// Gold, 2 is RandomBox and 3 is AD.
	/// </summary>
	public enum E_TYPE
	{
		Donut,
		Gold,
		RandomBox,
		AD,
		Total,
	}

	//아이템을 클릭햇을때나 광고를 완시청했을때 밑에 타입값을 가지고 분기함 
	public enum E_ACTIONTYPE
	{
		/// <summary>
		/// Numbering starts at 1, so action_type 1 is Show_ad and 5 is Youtube. A 0 in the file
		/// casts to no named member.
		/// </summary>
		Show_ad = 1,//광고 TapjoyIGAWorksCommon 가 호출함 
		FreeCharge,//지급완료 
		URLView,//ACTION_TEXT 에 있는링크클릭 
		Twitter,//트위터 가 링크 
		Youtube,//유투브
		Total,
	}
	
//	ID	item_name	item_type	icon_name	amount	actiontext_num	action_text	action_type	link_url	nextid	firstshow	refeat	igaworks

	#region P
	// ------------------------------------------------------------------
	// Desc : 구조체
	// ------------------------------------------------------------------

	public struct S_Data
	{	
		/// <summary>
		/// Every field is a GCryptValue that its property creates on first get or set. Reading a
		/// property of a default S_Data therefore creates the wrapper instead of failing on null.
		/// </summary>
		private GCryptValue<int> cvID;
		private GCryptValue<string> cvName;
		private GCryptValue<int> cvType;
		private GCryptValue<string> cvIconName;
		private GCryptValue<int> cvAmount;
		private GCryptValue<int> cvActionTextNum;
		private GCryptValue<int> cvActionType;
		private GCryptValue<string> cvLinkURL;
		private GCryptValue<int> cvNextID;
		private GCryptValue<bool> cvFirstShow;
		private GCryptValue<bool> cvRefeat;
		private GCryptValue<string> cvActionText;
		private GCryptValue<string> cvIGAWorks;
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
		public string strIconName 
		{
			get { if(null == cvIconName) cvIconName = new GCryptValue<string>(); return cvIconName.value;	}
			set { if(null == cvIconName) cvIconName = new GCryptValue<string>();		cvIconName.value = value;	}
		}
		public int nAmount 
		{
			get { if(null == cvAmount) cvAmount = new GCryptValue<int>(); return cvAmount.value;	}
			set { if(null == cvAmount) cvAmount = new GCryptValue<int>();		cvAmount.value = value;	}
		}
		/// <summary>
		/// Holds the integer from actiontext_num. The action_text string is kept separately in
		/// strActionText.
		/// </summary>
		public int strActionTextNum 
		{
			get { if(null == cvActionTextNum) cvActionTextNum = new GCryptValue<int>(); return cvActionTextNum.value;	}
			set { if(null == cvActionTextNum) cvActionTextNum = new GCryptValue<int>();		cvActionTextNum.value = value;	}
		}
		public string strActionText 
		{
			get { if(null == cvActionText) cvActionText = new GCryptValue<string>(); return cvActionText.value;	}
			set { if(null == cvActionText) cvActionText = new GCryptValue<string>();		cvActionText.value = value;	}
		}
		public string strLinkURL 
		{
			get { if(null == cvLinkURL) cvLinkURL = new GCryptValue<string>(); return cvLinkURL.value;	}
			set { if(null == cvLinkURL) cvLinkURL = new GCryptValue<string>();		cvLinkURL.value = value;	}
		}
		public int nNextID 
		{
			get { if(null == cvNextID) cvNextID = new GCryptValue<int>(); return cvNextID.value;	}
			set { if(null == cvNextID) cvNextID = new GCryptValue<int>();		cvNextID.value = value;	}
		}
		/// <summary>
		/// Set from the firstshow column, where only the integer 1 counts as true.
		/// </summary>
		public bool isFirstShow 
		{
			get { if(null == cvFirstShow) cvFirstShow = new GCryptValue<bool>(); return cvFirstShow.value;	}
			set { if(null == cvFirstShow) cvFirstShow = new GCryptValue<bool>();		cvFirstShow.value = value;	}
		}
		/// <summary>
		/// Set from the refeat column, converted the same way as isFirstShow.
		/// </summary>
		public bool isRefeat 
		{
			get { if(null == cvRefeat) cvRefeat = new GCryptValue<bool>(); return cvRefeat.value;	}
			set { if(null == cvRefeat) cvRefeat = new GCryptValue<bool>();		cvRefeat.value = value;	}
		}
		public string strIGAWorks 
		{
			get { if(null == cvIGAWorks) cvIGAWorks = new GCryptValue<string>(); return cvIGAWorks.value;	}
			set { if(null == cvIGAWorks) cvIGAWorks = new GCryptValue<string>();		cvIGAWorks.value = value;	}
		}
		public E_TYPE eType 
		{
			get { if(null == cvType) cvType = new GCryptValue<int>(); return (E_TYPE)cvType.value;	}
			set { if(null == cvType) cvType = new GCryptValue<int>();		cvType.value = (int)value;	}
		}
		public E_ACTIONTYPE eActionType 
		{
			get { if(null == cvActionType) cvActionType = new GCryptValue<int>(); return (E_ACTIONTYPE)cvActionType.value;	}
			set { if(null == cvActionType) cvActionType = new GCryptValue<int>();		cvActionType.value = (int)value;	}
		}
		
	}

	// ------------------------------------------------------------------
	// Desc : 생성자, 파괴자, 함수 오버라이드
	// ------------------------------------------------------------------
		
	public LJCSVFreeItemShop() : base()
	{
		m_hashData		= new Dictionary<int, S_Data>();

		SetCallback( OnCallback );
	}

	public Dictionary<int, S_Data> hashData
	{
		get { return m_hashData; }
	}
	
	~LJCSVFreeItemShop()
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
		data.strName	= GetItem_Str			( hashValue, "item_name");
		// The cast does not check the range, so an item_type above 3 is kept as an unnamed value
		// and matches no named case.
		data.eType	= (E_TYPE)GetItem_Int			( hashValue, "item_type");
		data.strIconName	= GetItem_Str			( hashValue, "icon_name");
		data.nAmount	= GetItem_Int			( hashValue, "amount");
		data.strActionTextNum	= GetItem_Int			( hashValue, "actiontext_num");
		data.strActionText	= GetItem_Str			( hashValue, "action_text");
		data.eActionType	= (E_ACTIONTYPE)GetItem_Int			( hashValue, "action_type");
		data.strLinkURL	= GetItem_Str			( hashValue, "link_url");
		data.nNextID	= GetItem_Int			( hashValue, "nextid");
		// Only exactly 1 yields true; 0, 2 or -1 all give false.
		data.isFirstShow	= GetItem_Int			( hashValue, "firstshow") == 1 ? true : false;
		data.isRefeat	= GetItem_Int			( hashValue, "refeat") == 1 ? true : false;
		data.strIGAWorks	= GetItem_Str			( hashValue, "igaworks");

		// Every field is set before the add. A repeated id makes Dictionary.Add throw, and this
		// row is not stored.
		m_hashData.Add( data.nID , data );
	}

	public S_Data GetData( int nID )
	{
		S_Data data;
		if(m_hashData.TryGetValue(nID, out data))
		{
			return data;
		}

		// On a miss the caller gets a default struct, whose properties return whatever a newly
		// created GCryptValue holds.
		return new S_Data();
	}
	#endregion
}
