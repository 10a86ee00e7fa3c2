/*
 * Builds a queue of newly reached unlocks and shows them one at a time in a message box. Awake
 * collects, once, every character, upgrade, play mode and item whose table row has a positive
 * unlock floor. Show checks those candidates against the player's floors and the user manager's
 * recorded unlocks, then fills m_listClear. OnClickNextClear pops the last queued entry, displays
 * it and records it as unlocked, or hides the panel when the queue is empty. OnclickMoveTo opens
 * the menu that matches the displayed entry and then moves on to the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LJUILimit : GUIBase
{
    /// <summary>
    /// One pending unlock notice. Each property creates its wrapper field when that field is still
    /// null, so a struct made by new S_Data() or default can be written and read without setup.
    /// strType picks the display and navigation branch: "character", "upgrades", "mode" or
    /// "booster".
    /// </summary>
    public struct S_Data
    {
        GCryptValue<string> cvSprite;
        GCryptValue<int> cvID;
        GCryptValue<string> cvName;
        GCryptValue<string> cvType;
        GCryptValue<int> cvFloor;
        GCryptValue<int> cvMode;
        GCryptValue<bool> cvClear;

        public string strsprite
        {
            get
            {
                if( null == cvSprite )
                    cvSprite = new GCryptValue<string>();
                return cvSprite.value;
            }
            set
            {
                if( null == cvSprite )
                    cvSprite = new GCryptValue<string>();
                cvSprite.value = value;
            }
        }

        public string strName
        {
            get
            {
                if( null == cvName )
                    cvName = new GCryptValue<string>();
                return cvName.value;
            }
            set
            {
                if( null == cvName )
                    cvName = new GCryptValue<string>();
                cvName.value = value;
            }
        }

        public string strType
        {
            get
            {
                if( null == cvType )
                    cvType = new GCryptValue<string>();
                return cvType.value;
            }
            set
            {
                if( null == cvType )
                    cvType = new GCryptValue<string>();
                cvType.value = value;
            }
        }

        public int nFloor
        {
            get
            {
                if( null == cvFloor )
                    cvFloor = new GCryptValue<int>();
                return cvFloor.value;
            }
            set
            {
                if( null == cvFloor )
                    cvFloor = new GCryptValue<int>();
                cvFloor.value = value;
            }
        }

        public int nID
        {
            get
            {
                if( null == cvID )
                    cvID = new GCryptValue<int>();
                return cvID.value;
            }
            set
            {
                if( null == cvID )
                    cvID = new GCryptValue<int>();
                cvID.value = value;
            }
        }

        public int nMode
        {
            get
            {
                if( null == cvMode )
                    cvMode = new GCryptValue<int>();
                return cvMode.value;
            }
            set
            {
                if( null == cvMode )
                    cvMode = new GCryptValue<int>();
                cvMode.value = value;
            }
        }

        public bool isClear
        {
            get
            {
                if( null == cvClear )
                    cvClear = new GCryptValue<bool>();
                return cvClear.value;
            }
            set
            {
                if( null == cvClear )
                    cvClear = new GCryptValue<bool>();
                cvClear.value = value;
            }
        }

    }

	/// <summary>
	/// The entry currently on screen. OnclickMoveTo reads its type, id and mode after
	/// OnClickNextClear has already removed it from the queue.
	/// </summary>
	private	LJUILimit.S_Data					sUnlockData	= default( LJUILimit.S_Data);
    /// <summary>
    /// Character, upgrade and mode unlocks found by the current Show. They are sorted by floor
    /// before being appended to m_listClear.
    /// </summary>
    private	List< LJUILimit.S_Data>				m_listData = new List<LJUILimit.S_Data>( );
	private	List< LJUILimit.S_Data>				m_listHighData = new List<LJUILimit.S_Data>( );
	/// <summary>
	/// Display queue, read from its end. Booster entries are added first and the sorted m_listData
	/// entries after them, so every non-booster notice is shown before any booster.
	/// </summary>
	private	List< LJUILimit.S_Data>				m_listClear = new List<LJUILimit.S_Data>( );
	/// <summary>
	/// Candidates collected only in Awake: entries with a positive unlock floor. Show filters them
	/// again on every opening.
	/// </summary>
	private	List< LJCSVCharacter.S_Data>		m_listChar = new List<LJCSVCharacter.S_Data>( );
	private	List< LJCSVUpgrade.S_Data>			m_listUpgrade = new List<LJCSVUpgrade.S_Data>( );
	private	List< LJCSVPlayMode.S_Data>			m_listMode = new List<LJCSVPlayMode.S_Data>( );
	private	List< LJCSVItem.S_Data>				m_listBoost = new List<LJCSVItem.S_Data>( );

    public List<LJUILimit.S_Data> listData
    {
        get { return m_listData; }
        set { m_listData = value; }
    }

    public GameObject goMessageBox;
    public UISprite uiSpriteIcon;
    public UITexture uiTexture;
    public UILabel uiLabelName;
    public UILabel uiLabelMode;
    private LJCSVCharacter.S_Data m_sCharData;

    public override void Awake()
	{
		base.Awake();

		int	nTotalFloor		= GSingletonMono< LJUserManager>.Inst.totalScore.nFloor;
		int	nHighFloorMax	= int.MinValue;
		for( int nI = 0; nI < GSingleton< LJCSVManager>.Inst.playMode.hashData.Count; ++nI )
		{
			nHighFloorMax = Mathf.Max( GSingletonMono< LJUserManager>.Inst.highScore.GetFloor( nI), nHighFloorMax);
		}

		// 해금 캐릭터 찾기
		foreach( KeyValuePair< int, LJCSVCharacter.S_Data> kvp in GSingleton< LJCSVManager>.Inst.character.hashData)
		{
			if( 0 < kvp.Value.nLimitFloor)
				m_listChar.Add( kvp.Value);
		}
		// 해금 업그레이드 찾기
		for( int nI = 0, nCnt = 18; nI < nCnt; ++nI)
		{
			LJCSVUpgrade.S_Data	sData = GSingleton< LJCSVManager>.Inst.upgrade.GetData( ( LJCSVUpgrade.E_TYPE)nI, 0);
			if( 0 < sData.nLimitFloor)
				m_listUpgrade.Add( sData);
		}
		// 해금 모드 찾기
		for( int nI = 0, nCnt = GSingleton< LJCSVManager>.Inst.playMode.hashData.Count; nI < nCnt; ++nI)
		{
			LJCSVPlayMode.S_Data	sData = GSingleton< LJCSVManager>.Inst.playMode.GetData( nI);
			if( 0 < sData.nUnlockFloor)
				m_listMode.Add( sData);
		}
        // 부스터 해금 찾기
        foreach(KeyValuePair< int, LJCSVItem.S_Data> kvp in GSingleton< LJCSVManager>.Inst.item.hashData)
        {
			if( 0 < kvp.Value.nLimitFloor)
				m_listBoost.Add( kvp.Value);
        }
	}

	/// <summary>
	/// Each opening rebuilds the queue from scratch, so entries left unread from an earlier opening
	/// are dropped. The message box stays hidden until the first entry is displayed.
	/// </summary>
	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show( IsShow, eType);

		if( IsShow)
		{
            goMessageBox.SetActive(false);
			m_listClear.Clear();
			m_listData.Clear();

			// Characters, upgrades and modes unlock by the cumulative floor nTotalFloor. Boosters
			// unlock by nHighFloorMax, the best high-score floor of any single mode. With no
			// modes, nHighFloorMax stays int.MinValue and no booster passes, since every
			// candidate's floor is positive.
			int	nTotalFloor		= GSingletonMono< LJUserManager>.Inst.totalScore.nFloor;
			int	nHighFloorMax	= int.MinValue;
			for( int nI = 0; nI < GSingleton< LJCSVManager>.Inst.playMode.hashData.Count; ++nI )
			{
				nHighFloorMax = Mathf.Max( GSingletonMono< LJUserManager>.Inst.highScore.GetFloor( nI), nHighFloorMax);
			}

			// 해금 캐릭터 찾기
			for( int nI = 0, nCnt = m_listChar.Count; nI < nCnt; ++nI)
			{
				// A character is queued only when its floor is reached, no unlock notice is
				// recorded for it and the player does not already own it.
				if( nTotalFloor >= m_listChar[ nI].nLimitFloor)
				{
					if( false == GSingletonMono< LJUserManager>.Inst.HasCharUnlock( m_listChar[ nI].nID))
					{
						if( false == GSingletonMono< LJUserManager>.Inst.HasCharacter( m_listChar[ nI].nID))
						{
							LJUILimit.S_Data	sData;
							sData = new LJUILimit.S_Data();
							sData.strName		= m_listChar[ nI].strName;
							sData.nID			= m_listChar[ nI].nID;
							sData.strsprite		= m_listChar[ nI].strTexture; // unlock 캐릭터알림은 텍스쳐.
							sData.nFloor		= m_listChar[ nI].nLimitFloor;
							sData.strType		= "character";
							sData.nMode			= -1;
							sData.isClear		= false;

							// A Limit-priced character is also kept in m_sCharData; if several
							// qualify, the last one in list order wins.
							if( LJCSVCharacter.E_PRICE_TYPE.Limit == m_listChar[ nI].eType)
								m_sCharData = m_listChar[ nI];

							m_listData.Add( sData);
						}
					}
				}
			}
			// 해금 업그레이드 찾기
			for( int nI = 0, nCnt = m_listUpgrade.Count; nI < nCnt; ++nI)
			{
				if( nTotalFloor >= m_listUpgrade[ nI].nLimitFloor)
				{
					if( false == GSingletonMono< LJUserManager>.Inst.HasUpgradeUnlock(( int)m_listUpgrade[ nI].eType))
					{
						LJUILimit.S_Data	sData;
						sData = new LJUILimit.S_Data();
						sData.strName		=  m_listUpgrade[ nI].strName;
						sData.strsprite		=  m_listUpgrade[ nI].strSprite;
						sData.nFloor		=  m_listUpgrade[ nI].nLimitFloor;
						sData.nID			=  (int)m_listUpgrade[ nI].eType;
						sData.strType		= "upgrades";
						sData.nMode			= -1;
						sData.isClear		= false;
						m_listData.Add( sData);
					}
				}
			}
			// 해금 모드 찾기
			for( int nI = 0, nCnt = m_listMode.Count; nI < nCnt; ++nI)
			{
				if( nTotalFloor >= m_listMode[ nI].nUnlockFloor)
				{
					if( false == GSingletonMono< LJUserManager>.Inst.HasModeUnlock( m_listMode[ nI].nMode))
					{
						LJUILimit.S_Data	sData;
                        sData = new LJUILimit.S_Data();
						sData.strName		= m_listMode[ nI].strName;
						sData.nID			= m_listMode[ nI].nMode;
						sData.strsprite		= string.Empty;
						sData.nFloor		= m_listMode[ nI].nUnlockFloor;
						sData.strType		= "mode";
						sData.nMode			= m_listMode[ nI].nMode;
						sData.isClear		= false;
						m_listData.Add( sData);
					}
				}
			}
            // 부스터 해금 찾기
            for( int nI = m_listBoost.Count - 1, nCnt = 0; nI >= nCnt; --nI)
            {
				if( nHighFloorMax >= m_listBoost[ nI].nLimitFloor)
				{
					if( false == GSingletonMono< LJUserManager>.Inst.HasBoostUnlock( m_listBoost[ nI].nID))
					{
						LJUILimit.S_Data	sData;
                        sData = new LJUILimit.S_Data();
						sData.strName		= m_listBoost[ nI].strName;
                        sData.nID			= m_listBoost[ nI].nID;
						sData.strsprite		= m_listBoost[ nI].strSprite;
						sData.nFloor		= m_listBoost[ nI].nLimitFloor;
						sData.strType		= "booster";
						sData.nMode			= -1;
						sData.isClear		= false;
						m_listClear.Add( sData);
					}
				}
            }
            // 일단 무조건 정렬.
			m_listData.Sort( new Comp());

			// 리스트복사.
			for( int nI = 0, nCnt = m_listData.Count; nI < nCnt; ++nI)
			{
				LJUILimit.S_Data sData = m_listData[nI];
				m_listClear.Add(sData);
			}

			// An empty queue closes the panel at once. The nested Show(false) only reaches
			// base.Show and the else path, so nothing is rebuilt.
			if( m_listClear.Count > 0)
				OnClickNextClear();
			else
				Show( false, E_SHOW_TYPE.Hide);

		}
	}

	/// <summary>
	/// Orders by nFloor, descending. Equal floors compare as 0, and List.Sort is not stable, so the
	/// relative order of such entries is not guaranteed.
	/// </summary>
	public class Comp : IComparer<LJUILimit.S_Data>
	{
		#region Default
		
			// 생성자.
			public Comp()
			{
			}
			
		#endregion

		public int Compare( LJUILimit.S_Data lhs, LJUILimit.S_Data rhs)
        {
			if( lhs.nFloor < rhs.nFloor )
				return 1;
			if( lhs.nFloor > rhs.nFloor )
				return -1;
			
			return 0;
		}
	}

    /// <summary>
    /// Pops one entry from the end of the queue, shows it and reports it to the user manager as
    /// unlocked. The report happens at display time, not when the player acts on the notice. With
    /// nothing left, the panel is hidden.
    /// </summary>
    public void OnClickNextClear()
    {
		// 다음을 읽어온다.
		if( 0 == m_listClear.Count)
		{
			Show( false, GUIBase.E_SHOW_TYPE.Hide);
			return;
        }
        goMessageBox.SetActive(true);
        // 쌓인 갯수중에서
        int nIndex = m_listClear.Count - 1;
        sUnlockData = m_listClear[nIndex]; // 마지막부터 읽게함.
        // Characters use the texture widget, upgrades and boosters use the sprite widget, and
        // modes use neither.
        switch (sUnlockData.strType)
        {
            case "character":
                uiTexture.name = m_listClear[nIndex].strsprite;
                uiTexture.gameObject.SetActive(true);
                uiSpriteIcon.gameObject.SetActive(false);
                // Passes "<name>_unlock" to the retention call, using the untranslated name key.
                GSingletonMono<GIgawManager>.Inst.retention(string.Format( "{0}_unlock", sUnlockData.strName) );

                GSingletonMono<LJUserManager>.Inst.SetCharacterUnLockList(sUnlockData.nID);
                break;
            case "upgrades":
                uiSpriteIcon.spriteName = m_listClear[nIndex].strsprite;
                uiTexture.gameObject.SetActive(false);
                uiSpriteIcon.gameObject.SetActive(true);
                GSingletonMono<LJUserManager>.Inst.SetUpgradeUnlockList(sUnlockData.nID);
                break;
            case "booster":
                uiSpriteIcon.spriteName = m_listClear[nIndex].strsprite;
                uiTexture.gameObject.SetActive(false);
                uiSpriteIcon.gameObject.SetActive(true);
                GSingletonMono<LJUserManager>.Inst.SetBoostUnlockList(sUnlockData.nID);
                break;
            case "mode":
                sUnlockData.nMode = m_listClear[nIndex].nMode;
                uiTexture.gameObject.SetActive(false);
                uiSpriteIcon.gameObject.SetActive(false);
                GSingletonMono<LJUserManager>.Inst.SetModeUnlockList(sUnlockData.nID);
                break;
        }
        // Mode notices put the localized "unlock_alarm_desc" text into uiLabelMode and clear
        // uiLabelName; every other type does the reverse.
        if ("mode" == sUnlockData.strType)
        {
            uiLabelMode.text = string.Format(Localization.Get("unlock_alarm_desc"), Localization.Get( m_listClear[nIndex].strName) );
            uiLabelName.text = string.Empty;
        }
        else
        {
            uiLabelMode.text = string.Empty;
            uiLabelName.text = string.Format(Localization.Get("unlock_alarm_desc"), Localization.Get(m_listClear[nIndex].strName));
        }

        // The entry is removed only after display, because the code above still reads it through
        // m_listClear[nIndex].
        m_listClear.RemoveAt(nIndex);
    }

    /// <summary>
    /// Switches the lobby menu to the screen that owns the displayed unlock, then shows the next
    /// notice or closes the panel.
    /// </summary>
    public void OnclickMoveTo()
    {
		if( string.IsNullOrEmpty( sUnlockData.strType) )// 재진입방지.
			return;

        switch( sUnlockData.strType )
        {
            case "character":
                GSingletonMono<GUIManager>.Inst.Get< LJUIMenu>().eMenu = LJUIMenu.E_MENU.Character;
                break;
            // Upgrades and boosters share the booster menu. eBoostType is set before eMenu, so the
            // tab is already chosen when the eMenu setter shows that panel.
            case "upgrades":
                GSingletonMono<GUIManager>.Inst.Get< LJUIBooster>().eBoostType = LJUIBooster.E_BoosterType.Upgrade;
                GSingletonMono<GUIManager>.Inst.Get< LJUIMenu>().eMenu = LJUIMenu.E_MENU.Booster;
                break;
            case "booster":
                GSingletonMono<GUIManager>.Inst.Get< LJUIBooster>().eBoostType = LJUIBooster.E_BoosterType.Booster;
                GSingletonMono<GUIManager>.Inst.Get< LJUIMenu>().eMenu = LJUIMenu.E_MENU.Booster;
                break;
            // A mode notice returns to the main lobby view and selects that mode through
            // LJUIMenu.mode, which also refreshes the start button and the unlock labels.
            case "mode":
                if ( GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu != LJUIMenu.E_MENU.Total)
                {
                    GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
                }
                GSingletonMono<GUIManager>.Inst.Get< LJUIMenu>().mode = sUnlockData.nMode;
                break;
        }
        OnClickNextClear();
    }

}
