/*
 * Runs a character shop screen. Awake fills a scrolling row with one pooled item per character
 * table row. Update then watches which item is scaled largest and assigns its ID to selectID. That
 * setter loads the table row, rebuilds the preview model and picks which action button to show.
 * The buy, select, upgrade and Facebook handlers change the user manager's state, then call
 * _UpdateCharacter, UpdateButton and _UpdateItemCheck so the preview, buttons and item check marks
 * follow. Show starts a coroutine that centres the scroll on the user's saved character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class LJUICharacter : GUIBase 
{	
	/// <summary>
	/// Divisor that turns 0–255 table colour components into Unity's 0–1 range; for example 128
	/// becomes about 0.502.
	/// </summary>
	private const float COLOR_MAX = 255.0f;

	/// <summary>
	/// Order matters: btnState shows the listGoButton entry whose index equals the enum value, so
	/// None is entry 0 and Limit is entry 4.
	/// </summary>
	public enum E_ButtonState
	{
		None,
		Select,
		Selected,
		FaceBook,
		Limit
	}		

	public Transform 				tm_UI;

	public UITexture				imgName;
						
	public UIGrid					uiGridButton;

	public UIGrid					uiGridInfo;

	public UILabel					labelName;

	public UILabel					labelInfo;
	
	public UILabel					labelInfoSub;
	
	public UILabel					labelPrice;
	
	public UILabel					labelCash;
	
	public List<GameObject>			listGoButton;
	
	public UIButton					uiButtonBuy;
						
								
	
	public Transform					tmSelect;

	//캐릭터 가격
	public GameObject[]				goPriceType;
				
	public UICenterOnChild			center;

	//캐릭터 어빌리티
	public UILabel					uiLabelAbillity;
    
	//캐릭터 패시브
	public UILabel					uiLabelPassive;

	//캐릭터 어빌리티 이미지
	public UISprite 				uiSpritePassive;
	
	//캐릭터 업그레이드 레벨
	public GameObject[]				arrUpgradelevel;

	//캐릭터 업그레이드 버튼
	public GameObject				goUpgradeButton;
	
	public UIButton					uiBtnUpgrade;
	
	public UILabel					uiLabelUpgrade;

	//캐릭터 업그레이드 완료 버튼
	public GameObject				goMaxButton;

	//캐릭터 업그레이드 버튼 전체
	public GameObject				goLevel;
	
	//구매 제한
	public UILabel					labelLimitFloor;

	public UILabel					labelLimitPrice;

	public UIButton					buttonLimitBuy;

	public SpringPanel 				springPanel;


	/// <summary>
	/// ID of the character the screen currently displays; changed only through selectID.
	/// </summary>
	int								m_nSelectID;
	
	/// <summary>
	/// Number of upgrade markers currently lit, compared with m_nNowLevel so _UpdateCharacter
	/// toggles only the markers that changed.
	/// </summary>
	int								m_nPrevLevel;
	/// <summary>
	/// Stored character level minus one, clamped at zero, used as the row index into the upgrade
	/// table.
	/// </summary>
	int								m_nNowLevel;
	
	LJObjCharacterUI				m_objCharUI;
	
	List<LJUICharacterItem>			m_listCharacter = new List<LJUICharacterItem>();

	LJUICharacterItem				m_selCharacterItem;

	E_ButtonState					m_eButton; 

	/// <summary>
	/// Table row for m_nSelectID, refreshed only by the selectID setter.
	/// </summary>
	LJCSVCharacter.S_Data			m_sCharData;

	LJCSVUpgrade.E_TYPE				m_ePassiveType;


	/// <summary>
	/// Update assigns this every frame, so the early return on an unchanged ID keeps the preview
	/// from being rebuilt each frame.
	/// </summary>
	public int selectID{ 
		get{ return m_nSelectID; }  
		set{ 
		
			// With the field starting at 0, assigning an ID of 0 first returns here and leaves
			// m_sCharData unloaded.
			if(m_nSelectID == value)
				return;
		
			m_nSelectID = value;
			m_sCharData = GSingleton<LJCSVManager>.Inst.character.GetData(m_nSelectID);
			m_ePassiveType = m_sCharData.ePassiveType;
			
			// For example, stored level 1 gives index 0; a stored level of 0 would give -1, which
			// the next line clamps to 0.
			m_nNowLevel = GSingletonMono<LJUserManager>.Inst.GetCharacterLevel(m_nSelectID) - 1;
			if(m_nNowLevel < 0) m_nNowLevel = 0;

			_UpdateCharacter();
			UpdateButton();
		} 
	
	}
	
	public E_ButtonState btnState{
		get{ return m_eButton; }
		set{ 
			
			m_eButton = value;
			
			// For example, Selected (2) activates listGoButton[2] and hides every other entry, so
			// the list must hold the button objects in enum order.
			for(int n = 0; n < listGoButton.Count; ++n)
			{
				if((int)m_eButton == n)
				{
					listGoButton[n].SetActive(true);
				}
				else
				{
					listGoButton[n].SetActive(false);
				}
			}

			// Re-lays out the grid after the buttons have been toggled.
			uiGridButton.Reposition();
		} 
	}
	
	
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if(IsShow) 
		{
			// Starts centring on the item whose ID matches the user's saved selection.
			for(int n = 0; n < m_listCharacter.Count; ++n)
			{
				if(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID == m_listCharacter[n].data.nID)
				{
					StartCoroutine(ScrollReFresh(m_listCharacter[n]));
				}				
			}
			
			// Update compares against this item, so it must be set before the next frame. Indexing
			// throws if Awake created no items.
			m_selCharacterItem = m_listCharacter[0];

			_LoadCharacter();
			_UpdateCharacter();
			UpdateButton();
			_UpdateItemCheck();
		}
		else 
		{
			StopAllCoroutines();
		}
	}

	/// <summary>
	/// Waits until the spring panel has a nonzero target. It then sets a very high strength and
	/// clicks the item's centring component. Next it copies the target x into the scroll view
	/// position and its negation into the clip offset, so the view jumps there at once. After the
	/// frame it puts tm_UI back at the origin, which ends the off-screen parking done in Awake.
	/// </summary>
	IEnumerator ScrollReFresh(LJUICharacterItem item)
	{
		while(springPanel.target.sqrMagnitude == 0.0f)
		{
			yield return null;
		}

		springPanel.strength = 10000.0f;
		item.centerClick.SendMessage("OnClick");

		uiScrollView.transform.localPosition = new Vector3(springPanel.target.x, uiScrollView.transform.localPosition.y, 0.0f);
		uiScrollView.panel.clipOffset = new Vector2(springPanel.target.x * -1.0f, uiScrollView. panel.clipOffset.y);

		yield return new WaitForEndOfFrame();

		if(tm_UI.localPosition != Vector3.zero)
		{
			tm_UI.localPosition = Vector3.zero;
		}
	}
	
	public override void Awake()  
	
	{
		base.Awake();

		// Assigned before the items are built so m_sCharData is loaded before Show reads it.
		selectID = GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID;

		//캐릭터 정보 로드
		foreach(KeyValuePair<int, LJCSVCharacter.S_Data> iter in GSingleton<LJCSVManager>.Inst.character.hashData)
		{
			LJUICharacterItem items = GSingletonMono<GUIManager>.Inst.GetPool<LJUICharacterItem>(false, E_SHOW_TYPE.Default);

			// The pool can return null; those table rows get no item.
			if(null != items)
			{
				items.tmCache.parent = uiGrid.transform; 
				items.tmCache.localScale = Vector3.one;
		   
				items.data = iter.Value;
				items.name = iter.Value.strName;

				items.Show(true, E_SHOW_TYPE.Default);
			
				m_listCharacter.Add(items);
			}
		}
		
		// Parks the panel far off-screen until ScrollReFresh moves it back to zero.
		tm_UI.localPosition = new Vector3(0.0f,3000.0f, 0.0f);
	}
	
    
	/// <summary>
	/// Deducts the price by price type, then grants the character. This method checks no balance;
	/// UpdateButton disables the buy buttons when funds fall short.
	/// </summary>
	public void OnClickBuy()
	{
		//가격 타입에 따른 결재
		switch(m_sCharData.eType)
		{
			case LJCSVCharacter.E_PRICE_TYPE.Cash:
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash - m_sCharData.nCash;
				break;

			// Limit characters are bought with gold at nPrice, the same as Gold characters.
			case LJCSVCharacter.E_PRICE_TYPE.Limit:
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold - m_sCharData.nPrice;
				break;

			case LJCSVCharacter.E_PRICE_TYPE.Gold:
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold - m_sCharData.nPrice;
				break;
		}

		//캐릭터 구매
		GSingletonMono<LJUserManager>.Inst.SetCharacter(m_nSelectID);

		GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_buy", m_sCharData.strIgaworks));
		// Logs a level-1 event alongside the purchase event.
		GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_{1}", m_sCharData.strIgaworks, 1));

		_UpdateCharacter();
		UpdateButton();
		_UpdateItemCheck();
	}
	
	public void OnClickBuyPrompt()
	{

	}	
	
	/// <summary>
	/// Makes the displayed character the user's selected one.
	/// </summary>
	public void OnClickSelect()
	{
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = m_nSelectID;
		
		UpdateButton();
		_UpdateItemCheck();
	}		
		
	//닫기
	public void OnclickClose()
	{	
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
	}

	//페이스북 로그인
	public void OnClickFaceBook()
	{
		// When offline, shows an OK message box and never opens the login prompt.
		if(GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_CONNECTIVITY_STATUS.NotReachable)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
			return;
		}
		
		// The alarm keeps OnFacebookLoginCB and passes it to the login call.
		GSingletonMono<GUIManager>.Inst.Get<LJUIFacebookAlarm>().Show(OnFacebookLoginCB);
	}

	//업그레이드 버튼 클릭
	public void OnClickUpgrade()
	{
		//골드 세팅
		int nGold = GSingleton<LJCSVManager>.Inst.upgrade.GetDataCharacter(m_ePassiveType, m_nNowLevel).nGold;
		// The cost comes from the table row for the level index before the level-up; for example,
		// index 2 charges the row for index 2.
		GSingletonMono<LJUserManager>.Inst.userInfo.nGold -= nGold;
				               
		//레벨업
		GSingletonMono<LJUserManager>.Inst.SetCharacterLevelUp(m_nSelectID);

		GSingletonMono<GUIManager>.Inst.Get<LJUIUpgradeComplete>().Show(m_sCharData);
		
		// The suffix is the new stored level minus one, which is the new level index.
		GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0}_{1}", m_sCharData.strIgaworks, GSingletonMono<LJUserManager>.Inst.GetCharacterLevel(m_sCharData.nID) - 1));

		_UpdateCharacter();
		UpdateButton();
	}
	
	
	
	//업그레이드 버튼 상태 업데이트
	public void _UpdateUpgradeButton(bool isbool)
	{
		if(false == isbool)
		{
			goUpgradeButton.SetActive(false);
			goMaxButton.SetActive(false);
		}
		else
		{				
			if(m_ePassiveType == LJCSVUpgrade.E_TYPE.None)
			{
				goUpgradeButton.SetActive(false);
				goMaxButton.SetActive(false);
				
			}
			else
			{
				if(m_nNowLevel < (int)LJUpgradePassive.E_Level.Max)
				{				
					//가격 업데이트
					int nGold = GSingleton<LJCSVManager>.Inst.upgrade.GetDataCharacter(m_ePassiveType, m_nNowLevel).nGold;
					uiLabelUpgrade.text = nGold.ToString("N0");	
					
					//돈 없을시 버튼 잠금
					if(GSingletonMono<LJUserManager>.Inst.userInfo.nGold < nGold)
					{
						uiBtnUpgrade.state = UIButtonColor.State.Disabled;
						uiBtnUpgrade.GetComponent<BoxCollider>().enabled = false;
					}	
					else
					{
						uiBtnUpgrade.state = UIButtonColor.State.Normal;
						uiBtnUpgrade.GetComponent<BoxCollider>().enabled = true;
					}	
									
					//버튼 활성
					goUpgradeButton.SetActive(true);
					goMaxButton.SetActive(false);
				}
				
				else
				{
					//최고레벨시 버튼 비활성
					goUpgradeButton.SetActive(false);
					goMaxButton.SetActive(true);
				}
			}
		}
		
	}
	/// <summary>
	/// Facebook characters first grant Angler, then pick the state from publishAction. Owned
	/// characters show Select or Selected. Unowned Limit characters unlock once the floor is
	/// reached, or else show the limit panel. Other unowned characters show price and buy state.
	/// </summary>
	public void UpdateButton()
	{	
		//페이스북 캐릭터
		if(m_sCharData.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook)
		{
			// Checks and grants Angler specifically, whatever m_nSelectID is.
			if(false == GSingletonMono<LJUserManager>.Inst.HasCharacter((int)LJCSVCharacter.E_ID.Angler))
			{
				GSingletonMono<LJUserManager>.Inst.SetCharacter((int)LJCSVCharacter.E_ID.Angler);
			}
			if(true == GSingletonMono<GFaceBookManager>.Inst.publishAction)
			{
				_UpdateUpgradeButton(true);
				
				if(m_nSelectID == GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID)
				{
					btnState = E_ButtonState.Selected;
				}
				else
				{
					btnState = E_ButtonState.Select;
				}
			}
			else
			{
				_UpdateUpgradeButton(false);			
				
				btnState = E_ButtonState.FaceBook;
			}		
		}
		
		else
		{		
			
			//보유하고 있을 경우
			if(GSingletonMono<LJUserManager>.Inst.HasCharacter(m_nSelectID) == true)
			{
				_UpdateUpgradeButton(true);
				
				if(m_nSelectID == GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID)
				{
					btnState = E_ButtonState.Selected;
				}
				else
				{
					btnState = E_ButtonState.Select;
				}
			}
			//보유하고 있지 않을 경우
			else
			{
				//제한 조건캐릭터
				if(m_sCharData.eType == LJCSVCharacter.E_PRICE_TYPE.Limit)
				{
					// Reaching the floor grants the character for free, then re-runs this method
					// to show it as granted.
					if(GSingletonMono<LJUserManager>.Inst.totalScore.nFloor >= m_sCharData.nLimitFloor)
					{
						GSingletonMono<LJUserManager>.Inst.SetCharacter(m_nSelectID);
						UpdateButton();
					}
					else
					{
						_UpdateUpgradeButton(false);
						
						btnState = E_ButtonState.Limit;
						
						labelLimitPrice.text = m_sCharData.nPrice.ToString("N0");
						// The localised text is a format string that takes the required floor.
						labelLimitFloor.text = string.Format(Localization.Get("unlock_desc"), m_sCharData.nLimitFloor);
						
						if(m_sCharData.nPrice > GSingletonMono<LJUserManager>.Inst.userInfo.nGold)
						{
							buttonLimitBuy.state = UIButtonColor.State.Disabled;
							buttonLimitBuy.GetComponent<BoxCollider>().enabled = false;
						}
						else
						{
							buttonLimitBuy.state = UIButtonColor.State.Normal;
							buttonLimitBuy.GetComponent<BoxCollider>().enabled = true;
						}
					}
				}
				
				else
				{
					_UpdateUpgradeButton(false);
					
					btnState = E_ButtonState.None;
					
					// Only Cash and Gold have cases; any other type leaves the price objects and
					// the buy button as they were.
					switch(m_sCharData.eType)
					{
						case LJCSVCharacter.E_PRICE_TYPE.Cash:
							// goPriceType[0] is the gold display and goPriceType[1] the cash
							// display.
							goPriceType[0].SetActive (false);
							goPriceType[1].SetActive (true);
							
							if(m_sCharData.nCash > GSingletonMono<LJUserManager>.Inst.userInfo.nCash)
							{
								uiButtonBuy.state = UIButtonColor.State.Disabled;
								uiButtonBuy.GetComponent<BoxCollider>().enabled = false;
							}
							else
							{
								uiButtonBuy.state = UIButtonColor.State.Normal;
								uiButtonBuy.GetComponent<BoxCollider>().enabled = true;
							}
							break;
						
						case LJCSVCharacter.E_PRICE_TYPE.Gold:
							goPriceType[0].SetActive(true);
							goPriceType[1].SetActive (false);
							
							if(m_sCharData.nPrice > GSingletonMono<LJUserManager>.Inst.userInfo.nGold)
							{
								uiButtonBuy.state = UIButtonColor.State.Disabled;
								uiButtonBuy.GetComponent<BoxCollider>().enabled = false;
							}
							else
							{
								uiButtonBuy.state = UIButtonColor.State.Normal;
								uiButtonBuy.GetComponent<BoxCollider>().enabled = true;
							}
							break;
					}
				}
			}
		}		
	}
	
	private void _UpdateItemCheck()
	{
		for(int n = 0; n < m_listCharacter.Count; ++n)
		{
			m_listCharacter[n].UpdateCheck();
		}
	}
	/// <summary>
	/// Always refreshes the text labels, but creates a preview only when none exists. Returns false
	/// if creation fails.
	/// </summary>
	private bool _LoadCharacter()
	{		
		labelName.text = Localization.Get(m_sCharData.strName);
		labelInfo.text = Localization.Get(m_sCharData.strInfo);
		labelInfoSub.text = Localization.Get(m_sCharData.strInfoSub);
            		
		if(null != m_objCharUI)
			return true;
		
		if(null == (m_objCharUI = LJObjCharacterUI.Create(m_sCharData.nID, tmSelect,LJObjCharacterUI.E_STATE.Shop)))
			return false;

		return true;
	}
	
	//캐릭터 업데이트
	private void _UpdateCharacter()
	{
		// Clears the preview so _LoadCharacter builds one for the current ID.
		LJObjCharacterUI.Destroy (m_objCharUI);
		m_objCharUI = null;
		
		if(_LoadCharacter() == false)
			return;
		
		// The ability text uses the level index; the passive text uses the separate passive level.
		LJCSVUpgrade.S_Data sAbillityData = GSingleton<LJCSVManager>.Inst.upgrade.GetDataCharacter(m_ePassiveType, GSingletonMono<LJUserManager>.Inst.GetCharacterLevel(m_nSelectID) - 1);
		LJCSVUpgrade.S_Data sPassiveData = GSingleton<LJCSVManager>.Inst.upgrade.GetPassiveData(m_ePassiveType, GSingletonMono<LJUserManager>.Inst.GetCharacterPassiveLevel(m_nSelectID));
		
		imgName.color = new Color(m_sCharData.fColorR / COLOR_MAX, m_sCharData.fColorG / COLOR_MAX, m_sCharData.fColorB / COLOR_MAX);
		
		if(m_ePassiveType == LJCSVUpgrade.E_TYPE.None)
		{
			uiLabelAbillity.text = Localization.Get("none");
			uiLabelPassive.text = Localization.Get("none");
			labelPrice.text = m_sCharData.nPrice.ToString("N0");
			labelCash.text = m_sCharData.nCash.ToString("N0");
			uiSpritePassive.gameObject.SetActive(false);
			goLevel.SetActive(false);
		}
		else
		{
			uiLabelAbillity.text = Localization.Get(sAbillityData.strInfo);
			uiLabelPassive.text = Localization.Get(sPassiveData.strInfo);

			labelPrice.text = m_sCharData.nPrice.ToString("N0");
			labelCash.text = m_sCharData.nCash.ToString("N0");
			
			uiSpritePassive.gameObject.SetActive(true);
			
			goLevel.SetActive(true);
			
			int nOldNum = 0, nNewNum = 0;
			bool bTrue = false;

			m_nNowLevel = GSingletonMono<LJUserManager>.Inst.GetCharacterLevel(m_nSelectID) - 1;

			if(m_nNowLevel < 0) m_nNowLevel = 0;
			
			// Only markers between the old and new levels change. For example, going from 1 to 3
			// turns on markers 1 and 2, and going from 3 to 0 turns off 0 to 2. arrUpgradelevel
			// needs an entry for each index reached.
			if(m_nPrevLevel > m_nNowLevel)
			{
				nOldNum = m_nNowLevel;
				nNewNum = m_nPrevLevel;
				bTrue = false;
			}
			else
			{
				nOldNum = m_nPrevLevel;
				nNewNum = m_nNowLevel;
				bTrue = true;
			}
			

			for (int n = nOldNum; n < nNewNum; ++n)
			{
				arrUpgradelevel[n].SetActive(bTrue);
			}

			uiSpritePassive.spriteName = sPassiveData.strSprite;
			m_nPrevLevel = m_nNowLevel;
						
		}
	
		uiGridInfo.Reposition();
	}
	
	/// <summary>
	/// Keeps the current item while its scale is above 1.15, otherwise takes the first item above
	/// it. If none is above 1.15, the old item stays. Items scale 1.3 at the centre, so 1.15 means
	/// within 0.15 units of it.
	/// </summary>
	public void Update()
	{
		if (m_selCharacterItem.tmCache.localScale.x > 1.15f)
		{
			return;
		}

		for(int n = 0; n < m_listCharacter.Count; ++n)
		{
			if(m_listCharacter[n].tmCache.localScale.x > 1.15f)
			{
				m_selCharacterItem = m_listCharacter[n];
				break;
			}
		}
		
		selectID = m_selCharacterItem.data.nID;
	}

    /// <summary>
    /// Always hides the wait indicator first. An error shows a message box and returns; a cancel
    /// logs out. A success with publishAction grants and selects Angler, fetches profile and
    /// friends, shows the log popup and refreshes the screen.
    /// </summary>
    void OnFacebookLoginCB(string error, bool IsCancelled)
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(false);

        if (string.IsNullOrEmpty(error) == false)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false);
            
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
            return;
        }
        
        else if (IsCancelled == true)
        {
            GSingletonMono<GFaceBookManager>.Inst.Logout();
        }
        
        else
        {
            if (GSingletonMono<GFaceBookManager>.Inst.publishAction)
            {
				GSingletonMono<LJUserManager>.Inst.SetCharacter ((int)LJCSVCharacter.E_ID.Angler);
				GSingletonMono<GFaceBookManager>.Inst.GetMyInfo ();
				GSingletonMono<GFaceBookManager>.Inst.LoadFriend ();
				GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true);

				GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = (int)LJCSVCharacter.E_ID.Angler;

				_UpdateCharacter();
				
				UpdateButton();
				_UpdateItemCheck();

				GSingletonMono<GIgawManager>.Inst.retention("fb_connect");
			}
		}
	}
}
