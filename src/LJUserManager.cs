/*
 * Holds the signed-in player's game state as one scene singleton: currencies and selected
 * character, pet and relay IDs, owned characters, pets and items, upgrade levels, unlock sets,
 * per-mode high scores, leaderboard, daily challenge, fortune cookie and timed reward. Most
 * numbers sit in GCryptValue wrappers that are created lazily on first get or set. Each ID
 * dictionary is paired with a cached string: the string property's getter rebuilds it with
 * GCryptPlayerPrefs.ConvertObj2Str when the cache is empty, its setter parses text back into the
 * dictionary, and every mutator empties the cache so the next read re-serializes. The challenge,
 * fortune cookie and time reward use their own '@'-separated text formats. GetUpgradeStatus
 * combines upgrade and character passive data from LJCSVManager, and SetRank merges table friends,
 * social friends and the player into one sorted list.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Other classes reach this object through GSingletonMono&lt;LJUserManager&gt;.Inst, and several
/// nested types below also go through that instance rather than through their own fields.
/// </summary>
public class LJUserManager : GSingletonMono<LJUserManager> {
	/// <summary>
	/// Leaderboard result for the player, filled by SetRank on the outer class.
	/// </summary>
	public class S_Rank {
		/// <summary>
		/// Each GCryptValue below is created on first get or set, so the backing field being null
		/// never reaches a caller.
		/// </summary>
		private GCryptValue<int> cvRank;
		public int nRank {
			get {
				if( cvRank == null )
				   cvRank = new GCryptValue<int>();
				return cvRank.value;
			}
			set {
				if( cvRank == null )
				   cvRank = new GCryptValue<int>();
				cvRank.value = value;
			}
		}

		/// <summary>
		/// SetRank sets this to nRank minus one, which is the player's zero-based index in
		/// listRank.
		/// </summary>
		private GCryptValue<int> cvRivalRank;
		public int nRivalRank {
			get {
				if( cvRivalRank == null )
				   cvRivalRank = new GCryptValue<int>();
				return cvRivalRank.value;
			}
			set {
				if( cvRivalRank == null )
				   cvRivalRank = new GCryptValue<int>();
				cvRivalRank.value = value;
			}
		}

		private GCryptValue<int> cvRankNow;
		public int nRankNow {
			get {
				if( cvRankNow == null )
				   cvRankNow = new GCryptValue<int>();
				return cvRankNow.value;
			}
			set {
				if( cvRankNow == null )
				   cvRankNow = new GCryptValue<int>();
				cvRankNow.value = value;
			}
		}

		private GFaceBookManager.User m_sUserTarget;
		public GFaceBookManager.User sUserTarget {
			get { return m_sUserTarget; }
			set { m_sUserTarget = value; }
		}

		private GFaceBookManager.User m_sUserRival;
		public GFaceBookManager.User sUserRival {
			get { return m_sUserRival; }
			set { m_sUserRival = value; }
		}

		/// <summary>
		/// Orders users by descending score. Equal scores compare as 0, and List.Sort is not
		/// stable, so tied users may come out in any order.
		/// </summary>
		public class Comp : IComparer<GFaceBookManager.User> {
		    public int Compare(GFaceBookManager.User lhs, GFaceBookManager.User rhs) {
		        if (lhs.score < rhs.score) {
		            return 1;
		        } else if (lhs.score > rhs.score) {
		            return -1;
		        } else {
		            return 0;
		        }
		    }
		}

		/// <summary>
		/// SetRank clears and refills this list in place.
		/// </summary>
		private List<GFaceBookManager.User> m_listRank = new List<GFaceBookManager.User>();
		public List<GFaceBookManager.User> listRank {
			get { return m_listRank; }
			set { m_listRank = value; }
		}

		private GCryptValue<bool> cvChange;
		public bool isChange {
			get {
				if( cvChange == null )
				   cvChange = new GCryptValue<bool>();
				return cvChange.value;
			}
			set {
				if( cvChange == null )
				   cvChange = new GCryptValue<bool>();
				cvChange.value = value;
			}
		}
	}

	/// <summary>
	/// Player wallet and current loadout.
	/// </summary>
	public class S_UserInfo {
		private GCryptValue<int> cvGold;
		public int nGold {
			get {
				if( cvGold == null )
				   cvGold = new GCryptValue<int>();
				return cvGold.value;
			}
			set {
				if( cvGold == null )
				   cvGold = new GCryptValue<int>();
				cvGold.value = value;
			}
		}

		private GCryptValue<int> cvExp;
		public int nExp {
			get {
				if( cvExp == null )
				   cvExp = new GCryptValue<int>();
				return cvExp.value;
			}
			set {
				if( cvExp == null )
				   cvExp = new GCryptValue<int>();
				cvExp.value = value;
			}
		}

		private GCryptValue<int> cvCash;
		public int nCash {
			get {
				if( cvCash == null )
				   cvCash = new GCryptValue<int>();
				return cvCash.value;
			}
			set {
				if( cvCash == null )
				   cvCash = new GCryptValue<int>();
				cvCash.value = value;
			}
		}

		private GCryptValue<int> cvSelCharID;
		public int nSelCharID {
			get {
				if( cvSelCharID == null )
				   cvSelCharID = new GCryptValue<int>();

				// A FaceBook-priced character cannot stay selected while the social login is down.
				// The getter writes ID 2 back into the stored value, so the switch persists even
				// after reconnecting.
				if( GSingleton<LJCSVManager>.Inst.character.GetData( cvSelCharID.value ).eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook && !GSingletonMono<GFaceBookManager>.Inst.connected )
				   cvSelCharID.value = 2;

				return cvSelCharID.value;
			}
			set {
				if( cvSelCharID == null )
				   cvSelCharID = new GCryptValue<int>();
				cvSelCharID.value = value;
			}
		}

		private GCryptValue<int> cvSelPetID;
		public int nSelPetID {
			get {
				if( cvSelPetID == null )
				   cvSelPetID = new GCryptValue<int>();
				return cvSelPetID.value;
			}
			set {
				if( cvSelPetID == null )
				   cvSelPetID = new GCryptValue<int>();
				cvSelPetID.value = value;
			}
		}

		private GCryptValue<int> cvSelRelayID;
		public int nSelRelayID {
			get {
				if( cvSelRelayID == null )
				   cvSelRelayID = new GCryptValue<int>();
				return cvSelRelayID.value;
			}
			set {
				if( cvSelRelayID == null )
				   cvSelRelayID = new GCryptValue<int>();
				cvSelRelayID.value = value;
			}
		}

		/// <summary>
		/// Sets each field through its property setter, so the selected-character fallback in the
		/// getter does not run here.
		/// </summary>
		public void Reset() {
			nGold = 0;
			nExp = 0;
			nCash = 0;
			nSelCharID = 0;
			nSelPetID = 0;
			nSelRelayID = 0;
		}
	}

	/// <summary>
	/// Best floor reached, keyed by game mode. Reading a mode that has never been set adds an entry
	/// for it.
	/// </summary>
	public class S_HighScore {
		private Dictionary<int, GCryptValue<int>> m_hashFloor = new Dictionary<int, GCryptValue<int>>();

		public int GetFloor( int nMode ) {
			GCryptValue<int> cv = null;
			if( !m_hashFloor.TryGetValue( nMode, out cv ) ) {
				cv = new GCryptValue<int>();
				m_hashFloor.Add( nMode, cv );
			}
			return cv.value;
		}

		public void SetFloor( int nMode, int nValue ) {
			GCryptValue<int> cv = null;
			if( !m_hashFloor.TryGetValue( nMode, out cv ) ) {
				cv = new GCryptValue<int>();
				m_hashFloor.Add( nMode, cv );
			}
			cv.value = nValue;
		}

		/// <summary>
		/// Builds the storage key for a mode's high score: mode 0 gives "highScore" and mode 3
		/// gives "highScore3".
		/// </summary>
		public string GetKey( int nMode ) {
			if( nMode == 0 )
				return "highScore";
			else
				return "highScore" + nMode.ToString();
		}
	}

	/// <summary>
	/// Running floor total kept in one encrypted int.
	/// </summary>
	public class S_TotalScore {
		private GCryptValue<int> cvFloor;
		public int nFloor {
			get {
				if( cvFloor == null )
				   cvFloor = new GCryptValue<int>();
				return cvFloor.value;
			}
			set {
				if( cvFloor == null )
				   cvFloor = new GCryptValue<int>();
				cvFloor.value = value;
			}
		}
	}

	/// <summary>
	/// One fruit slot of the daily mission and whether it has been collected.
	/// </summary>
	public class S_ChallengeItem {
		public int nID;
		public bool isGetItem;
	}

	/// <summary>
	/// Daily mission state. It is read from and written to an '@'-separated string and also pushes
	/// the fruit IDs into three UI screens.
	/// </summary>
	public class S_Challenge {
		private LJCSVDailyMission.S_Data stData = new LJCSVDailyMission.S_Data();
		
		public int nMissionitemCount;
		public int nCurrentGetFruitIndex;
		public List<S_ChallengeItem> listItem = new List<S_ChallengeItem>();

		/// <summary>
		/// inProgress is an alias of enable, so both names are stored as 0 in GetObjToStr.
		/// </summary>
		public enum E_ChallengeState {
			enable,
			gain_fortunecookie,
			complete,
			inProgress = enable
		}
		public E_ChallengeState eChallengeState;

		public LJCSVDailyMission.S_Data data {
			get { return stData; }
			set { stData = value; }
		}

		public DateTime dtEndTime;

		public LJCSVFortuneCookie.S_Data FortuneCookie = new LJCSVFortuneCookie.S_Data();

		private StringBuilder sb = new StringBuilder();

		/// <summary>
		/// Expects missionID@fruitIndex@state@endTime followed by one id@collected pair per mission
		/// item. An empty first field leaves every member as it was and returns this unchanged.
		/// </summary>
		public S_Challenge GetStrToObj( string data ) {
			string[] astr = data.Split( '@' );

			// empty data
			if( string.IsNullOrEmpty( astr[0] ) ) {

			} else {
				int nIndex = 0;
				this.data = GSingleton<LJCSVManager>.Inst.dailyMission.GetData( GValueParse.IntParse( astr[nIndex++] ) );
				// The item count comes from the mission table and not from the string, so the
				// string must hold at least that many pairs.
				nMissionitemCount = this.data.nItemCount;
				nCurrentGetFruitIndex = GValueParse.IntParse( astr[nIndex++] );
				eChallengeState = (E_ChallengeState)GValueParse.IntParse( astr[nIndex++] );
				dtEndTime = GValueParse.DateParse( astr[nIndex++] );
				// Pairs start at index 4. For example, with 3 items the loop reads indices 4/5,
				// 6/7 and 8/9. Items are appended to listItem, which is not cleared here.
				for( int i=nIndex; i < nIndex + nMissionitemCount*2; i+=2 ) {
					S_ChallengeItem item = new S_ChallengeItem();
					item.nID = GValueParse.IntParse( astr[i] );
					item.isGetItem = bool.Parse( astr[i+1] );
					listItem.Add( item );
				}

				// The UI always gets five slots. Slots past the mission's item count get -1. These
				// values are read from the singleton's challenge object, which is this one when
				// the method is called through challenge.
				for( int i = 0; i < 5; i++ ) {
					if( i < GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount ) {
						GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit( i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID );
						GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit( i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID );
						GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit( i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID );
					} else {
						GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit( i, -1 );
						GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit( i, -1 );
						GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit( i, -1 );
					}
				}
				GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetTimelabel();
			}

			return this;
		}

		/// <summary>
		/// Writes fields in the same order GetStrToObj reads them. DateTime.ToString uses the
		/// current culture, and booleans come out as "True"/"False", which bool.Parse accepts.
		/// </summary>
		public string GetObjToStr() {
			sb.Length = 0;

			sb.Append(stData.nID);
			sb.Append("@");
			sb.Append(nCurrentGetFruitIndex);
			sb.Append("@");
			sb.Append((int)eChallengeState);
			sb.Append("@");
			sb.Append(dtEndTime.ToString());

			// Relies on listItem holding at least nMissionitemCount entries, as SetMission and
			// GetStrToObj arrange.
			for( int i = 0; i < nMissionitemCount; i++ ) {
				sb.Append("@");
				sb.Append(listItem[i].nID);
				sb.Append("@");
				sb.Append(listItem[i].isGetItem);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Starts a new mission from the daily mission table: it rebuilds the items from
		/// data.itemList, rewinds the fruit index and marks the state enable.
		/// </summary>
		public void SetMission( int nID ) {
			if( listItem.Count > 0 )
				listItem.Clear();

			data = GSingleton<LJCSVManager>.Inst.dailyMission.GetData( nID );
			nMissionitemCount = data.nItemCount;
			nCurrentGetFruitIndex = 0;
			eChallengeState = E_ChallengeState.enable;

			// This resets the cookie held by the manager's fortuneCookie object, not this object's
			// own FortuneCookie field.
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie = new LJCSVFortuneCookie.S_Data();

			for( int i=0; i < nMissionitemCount; i++ ) {
				S_ChallengeItem item = new S_ChallengeItem();
				item.nID = data.itemList[i];
				item.isGetItem = false;
				listItem.Add( item );
			}
		}
	}

	/// <summary>
	/// Pending fortune-cookie reward, with its unlock time and the ID of the local notification
	/// scheduled for it.
	/// </summary>
	public class S_FortuneCookie {
		public DateTime dtEndTime;
		public LJCSVFortuneCookie.S_Data FortuneCookie = new LJCSVFortuneCookie.S_Data();
		public string strNotificationID = string.Empty;
		private StringBuilder sb = new StringBuilder();
		/// <summary>
		/// Remaining whole hours plus one, and 0 once the time has passed. For example, 2h30m left
		/// gives 3. TimeSpan.Hours is only the hours component, which holds here because the
		/// longest timer is 12 hours.
		/// </summary>
		public int nCompleteImmediateDonut {
			get {
				if( dtEndTime > DateTime.Now )
				   return ( dtEndTime - DateTime.Now ).Hours + 1;
				else
				   return 0;
			}
		}

		public void SetFortuneCookie() {
			// UnityEngine.Random.Range with int arguments excludes the upper bound, so the chosen
			// ID runs from 1 to GetCount() minus one.
			int random = UnityEngine.Random.Range( 1, GSingleton<LJCSVManager>.Inst.fortuneCookie.GetCount() );
			FortuneCookie = GSingleton<LJCSVManager>.Inst.fortuneCookie.GetData( random );
			OpenFortunCookie();
		}

		/// <summary>
		/// A cookie with nID 0 counts as empty and starts nothing. For the other types, the end
		/// time and the notification delay always match: 3 hours equals 180 minutes equals 10800
		/// seconds. Any type without a case leaves the timer and notification ID unchanged.
		/// </summary>
		public void OpenFortunCookie() {
			if( FortuneCookie.nID == 0 )
				return;

			switch( FortuneCookie.eType ) {
				case LJCSVFortuneCookie.E_TYPE.Basic:
					dtEndTime = DateTime.Now.AddMinutes( 3 * 60 );
					strNotificationID = GSingletonMono<GVBNotificationManager>.Inst.Add( string.Empty, string.Empty, Localization.Get( "flying_larva" ), Localization.Get( "challenge_reward_desc_basic" ), string.Empty, 3 * 60 * 60 );
					break;
				case LJCSVFortuneCookie.E_TYPE.Bronze:
					dtEndTime = DateTime.Now.AddMinutes( 3 * 60 );
					strNotificationID = GSingletonMono<GVBNotificationManager>.Inst.Add( string.Empty, string.Empty, Localization.Get( "flying_larva" ), Localization.Get( "challenge_reward_desc_bronze" ), string.Empty, 3 * 60 * 60 );
					break;
				case LJCSVFortuneCookie.E_TYPE.Silver:
					dtEndTime = DateTime.Now.AddMinutes( 8 * 60 );
					strNotificationID = GSingletonMono<GVBNotificationManager>.Inst.Add( string.Empty, string.Empty, Localization.Get( "flying_larva" ), Localization.Get( "challenge_reward_desc_silver" ), string.Empty, 8 * 60 * 60 );
					break;
				case LJCSVFortuneCookie.E_TYPE.Gold:
					dtEndTime = DateTime.Now.AddMinutes( 12 * 60 );
					strNotificationID = GSingletonMono<GVBNotificationManager>.Inst.Add( string.Empty, string.Empty, Localization.Get( "flying_larva" ), Localization.Get( "challenge_reward_desc_gold" ), string.Empty, 12 * 60 * 60 );
					break;
			}
		}

		/// <summary>
		/// Format is cookieID@endTime@notificationID. An empty first field leaves the state
		/// unchanged.
		/// </summary>
		public S_FortuneCookie GetStrToObj( string data ) {
			string[] astr = data.Split( '@' );

			// empty data
			if( string.IsNullOrEmpty( astr[0] ) ) {

			} else {
				int nIndex = 0;
				FortuneCookie = GSingleton<LJCSVManager>.Inst.fortuneCookie.GetData( GValueParse.IntParse( astr[nIndex++] ) );
				dtEndTime = GValueParse.DateParse( astr[nIndex++] );
				strNotificationID = astr[nIndex++];
			}

			return this;
		}

		/// <summary>
		/// Mirror of GetStrToObj. An empty cookie writes ID 0, which OpenFortunCookie treats as
		/// nothing to open.
		/// </summary>
		public string GetObjToStr() {
			sb.Length = 0;

			sb.Append( FortuneCookie.nID );
			sb.Append("@");
			sb.Append( dtEndTime.ToString() );
			sb.Append("@");
			sb.Append( strNotificationID );

			return sb.ToString();
		}

		/// <summary>
		/// Clears the cookie and sets the end time to now, so nCompleteImmediateDonut reads 0.
		/// </summary>
		public void Reset() {
			FortuneCookie = new LJCSVFortuneCookie.S_Data();
			dtEndTime = DateTime.Now;
			strNotificationID = string.Empty;
		}
	}

    /// <summary>
    /// Timer for a reward that opens 3 hours after it is armed, with a matching local notification.
    /// </summary>
    public class S_TimeReward 
    {
		public DateTime dtOpenTime;
		public string strNotificationID = string.Empty;
		private StringBuilder sb = new StringBuilder();

		/// <summary>
		/// Arms the timer: the open time is now plus 180 minutes, and the notification fires after
		/// 10800 seconds.
		/// </summary>
		public void SetTimeReward()
        {
			dtOpenTime = DateTime.Now.AddMinutes( 3 * 60 );
			strNotificationID = GSingletonMono<GVBNotificationManager>.Inst.Add( string.Empty, string.Empty, Localization.Get( "flying_larva" ), Localization.Get( "time_reward_desc" ), string.Empty, 3 * 60 * 60 );
		}

		/// <summary>
		/// Format is openTime@notificationID. Unlike the other parsers, empty data does not leave
		/// the object unchanged: it arms a fresh 3-hour timer and schedules a new notification.
		/// </summary>
		public S_TimeReward GetStrToObj( string data )
        {
			string[] astr = data.Split( '@' );

			if( !string.IsNullOrEmpty( astr[0] ) ) 
            {
				int nIndex = 0;
				dtOpenTime = GValueParse.DateParse( astr[nIndex++] );
				strNotificationID = astr[nIndex++];
			}
            else
			    SetTimeReward();

			return this;
		}

		public string GetObjToStr()
        {
			sb.Length = 0;

			sb.Append( dtOpenTime.ToString() );
			sb.Append("@");
			sb.Append( strNotificationID );

			return sb.ToString();
		}
	}

	/// <summary>
	/// Cleared by todayFirstLoginTime when it detects a new day.
	/// </summary>
	private GCryptValue<bool>		m_cvTodayADFirstShow			= null;

	private S_UserInfo				m_stUserInfo					= new S_UserInfo();
	private S_Rank					m_stRank						= new S_Rank();
	private S_HighScore				m_stHighScore					= new S_HighScore();
	private S_TotalScore			m_stTotalScore					= new S_TotalScore();
	/// <summary>
	/// Character, pet and upgrade maps hold a level per ID, and the item map holds a count. The
	/// four unlock maps store 1 and are only tested for whether a key is present.
	/// </summary>
	private Dictionary<int, GCryptValue<int>>	m_hashCharacter		= new Dictionary<int, GCryptValue<int>>();
	private Dictionary<int, GCryptValue<int>>	m_hashPet			= new Dictionary<int, GCryptValue<int>>();
	private Dictionary<int, GCryptValue<int>>	m_hashItem			= new Dictionary<int, GCryptValue<int>>();
	private Dictionary<int, GCryptValue<int>>	m_hashUpgrade		= new Dictionary<int, GCryptValue<int>>();
	private Dictionary<int, GCryptValue<int>>	m_hashCharUnlock	= new Dictionary<int, GCryptValue<int>>();
	private Dictionary<int, GCryptValue<int>>	m_hashUpgradeUnlock	= new Dictionary<int, GCryptValue<int>>();
	private Dictionary<int, GCryptValue<int>>	m_hashBoostUnlock	= new Dictionary<int, GCryptValue<int>>();
	private Dictionary<int, GCryptValue<int>>	m_hashModeUnlock	= new Dictionary<int, GCryptValue<int>>();

	private GCryptValue<bool>		m_cvFirstTimeLogin				= null;
	private GCryptValue<bool>		m_cvFirstTimeGameServiceLogin	= null;
	private GCryptValue<bool>		m_cvFirstTimeLobby				= null;
	private GCryptValue<bool>		m_cvFirstTimePlay				= null;

	private GCryptValue<int>		m_cvChallengeRewardCount		= null;
	private GCryptValue<int>		m_cvInGameRewardCount			= null;

	private GCryptValue<int>		m_cvChallengeFixedRewardCount	= null;
	private GCryptValue<int>		m_cvInGameFixedRewardCount		= null;

	private S_Challenge				m_stChallenge					= new S_Challenge();
	private S_FortuneCookie			m_stFortuneCookie				= new S_FortuneCookie();
	private S_TimeReward			m_stTimeReward					= new S_TimeReward();

	//Hash Key가 소모품 ID입니다
	private Dictionary<int, GCryptValue<bool>>	m_hashFreeItemURLView = new Dictionary<int, GCryptValue<bool>>();

	/// <summary>
	/// MinValue makes the first day check see a new day.
	/// </summary>
	private DateTime				m_dtTodayFirstLoginTime			= DateTime.MinValue;

	private DateTime				m_dtFreeRandomRewardEndTime		= DateTime.MinValue;

	/// <summary>
	/// Serialized caches. An empty string means the next read of the matching property rebuilds it
	/// from the dictionary.
	/// </summary>
	private string					m_strCharList					= string.Empty;
	private string					m_strCharUnlockList				= string.Empty;
	private string					m_strModeUnlockList				= string.Empty;
	private string					m_strUpgradeUnlockList			= string.Empty;
	private string					m_strBoostUnlockList			= string.Empty;

	private string					m_strPetList					= string.Empty;
	private string					m_strItemList					= string.Empty;
	private string					m_strUpgradeList				= string.Empty;

	private string					m_strFreeItemURLView			= string.Empty;
	private float					m_fSoundVolume					= 1.0f;

	private int						m_nBuyCount						= 1;

	/// <summary>
	/// The setter also applies the value to AudioListener.volume right away.
	/// </summary>
	public float soundVolume {
		get { return m_fSoundVolume; }
		set { m_fSoundVolume = value; AudioListener.volume = value; }
	}

	public S_UserInfo userInfo {
		get { return m_stUserInfo; }
	}

	public S_Rank rank {
		get { return m_stRank; }
	}

	public S_HighScore highScore {
		get { return m_stHighScore; }
	}

	public S_TotalScore totalScore {
		get { return m_stTotalScore; }
	}

	public S_Challenge challenge {
		get { return m_stChallenge; }
	}

	public S_FortuneCookie fortuneCookie {
		get { return m_stFortuneCookie; }
	}

	public S_TimeReward timeReward {
		get { return m_stTimeReward; }
	}

	/// <summary>
	/// Empty input leaves the dictionary unchanged and empties the cache, so the next get
	/// serializes the current dictionary.
	/// </summary>
	public string freeItemURLView {
		get {
			// 유저별 구분을 위해 저장
			if( string.IsNullOrEmpty( m_strFreeItemURLView ) )
				m_strFreeItemURLView = GCryptPlayerPrefs.ConvertObj2Str( m_hashFreeItemURLView );

			return m_strFreeItemURLView;
		}
		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashFreeItemURLView, value );

			m_strFreeItemURLView = value;
		}
	}

	/// <summary>
	/// Same cache pattern as freeItemURLView, with extra rules in the setter.
	/// </summary>
	public string charList {
		get {
			if( string.IsNullOrEmpty( m_strCharList ) ) {
				m_strCharList = GCryptPlayerPrefs.ConvertObj2Str( m_hashCharacter );
			}

			return m_strCharList;
		}

		set {
			if( !string.IsNullOrEmpty( value ) ) {
				// After parsing, the setter drops any entry for ID 0 and makes sure character 2 is
				// owned at level 1.
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashCharacter, value );

				// 기본 캐릭터 데이터 제외하기
				if( m_hashCharacter.ContainsKey( 0 ) )
					m_hashCharacter.Remove( 0 );

				// 추가되어 있는지 검사
				if( !m_hashCharacter.ContainsKey( 2 ) )
					SetCharacter( 2 );	// 캐릭터는 설정해줘야 적용해도 됨
			}
			// 유저별 구분을 위해 저장
			m_strCharList = value;
		}
	}

	/// <summary>
	/// Same cache pattern: a non-empty value is parsed into m_hashCharUnlock, and an empty one only
	/// empties the cache.
	/// </summary>
	public string charUnlockList {
		get {
			// 유저별 구분을 위해 저장
			if( string.IsNullOrEmpty( m_strCharUnlockList ) )
				m_strCharUnlockList = GCryptPlayerPrefs.ConvertObj2Str( m_hashCharUnlock );

			return m_strCharUnlockList;
		}
		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashCharUnlock, value );

			m_strCharUnlockList = value;
		}
	}

	public string upgradeUnlockList {
		get {
			// 유저별 구분을 위해 저장
			if( string.IsNullOrEmpty( m_strUpgradeUnlockList ) )
				m_strUpgradeUnlockList = GCryptPlayerPrefs.ConvertObj2Str( m_hashUpgradeUnlock );

			return m_strUpgradeUnlockList;
		}
		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashUpgradeUnlock, value );

			m_strUpgradeUnlockList = value;
		}
	}

	public string boosterUnlockList {
		get {
			// 유저별 구분을 위해 저장
			if( string.IsNullOrEmpty( m_strBoostUnlockList ) )
				m_strBoostUnlockList = GCryptPlayerPrefs.ConvertObj2Str( m_hashBoostUnlock );

			return m_strBoostUnlockList;
		}
		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashBoostUnlock, value );

			m_strBoostUnlockList = value;
		}
	}

	public string modeUnlockList {
		get {
			// 유저별 구분을 위해 저장
			if( string.IsNullOrEmpty( m_strModeUnlockList ) )
				m_strModeUnlockList = GCryptPlayerPrefs.ConvertObj2Str( m_hashModeUnlock );

			return m_strModeUnlockList;
		}
		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashModeUnlock, value );

			m_strModeUnlockList = value;
		}
	}

	/// <summary>
	/// Pets use the plain cache pattern without the extra character rules.
	/// </summary>
	public string petList {
		get {
			if( string.IsNullOrEmpty( m_strPetList ) ) {
				m_strPetList = GCryptPlayerPrefs.ConvertObj2Str( m_hashPet );
			}
			
			return m_strPetList;
		}
		
		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashPet, value );

			// 유저별 구분을 위해 저장
			m_strPetList = value;
		}
	}

	public string itemList {
		get {
			if( string.IsNullOrEmpty( m_strItemList ) ) {
				m_strItemList = GCryptPlayerPrefs.ConvertObj2Str( m_hashItem );
			}
			
			return m_strItemList;
		}
		
		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashItem, value );
			
			// 유저별 구분을 위해 저장
			m_strItemList = value;
		}
	}

	public string upgradeList {
		get {
			if( string.IsNullOrEmpty( m_strUpgradeList ) ) {
				m_strUpgradeList = GCryptPlayerPrefs.ConvertObj2Str( m_hashUpgrade );
			}

			return m_strUpgradeList;
		}

		set {
			if( !string.IsNullOrEmpty( value ) )
				GCryptPlayerPrefs.ConvertStr2Obj( m_hashUpgrade, value );

			// 유저별 구분을 위해 저장
			m_strUpgradeList = value;
		}
	}

	/// <summary>
	/// Read and written only through a lazily created GCryptValue, like the flags and counters
	/// below.
	/// </summary>
	public bool todayADFirstShow {
		get {
			if ( m_cvTodayADFirstShow == null ) m_cvTodayADFirstShow = new GCryptValue<bool>();
			return m_cvTodayADFirstShow.value;
		}
		set {
			if ( m_cvTodayADFirstShow == null ) m_cvTodayADFirstShow = new GCryptValue<bool>();
			m_cvTodayADFirstShow.value = value;
		}
	}

	public bool bFirstTimeLogin {
		get {
			if( m_cvFirstTimeLogin == null ) m_cvFirstTimeLogin = new GCryptValue<bool>();
			return m_cvFirstTimeLogin.value;
		}
		set {
			if( m_cvFirstTimeLogin == null ) m_cvFirstTimeLogin = new GCryptValue<bool>();
			m_cvFirstTimeLogin.value = value;
		}
	}

	public bool bFirstTimeGameServiceLogin {
		get {
			if( m_cvFirstTimeGameServiceLogin == null ) m_cvFirstTimeGameServiceLogin = new GCryptValue<bool>();
			return m_cvFirstTimeGameServiceLogin.value;
		}
		set {
			if( m_cvFirstTimeGameServiceLogin == null ) m_cvFirstTimeGameServiceLogin = new GCryptValue<bool>();
			m_cvFirstTimeGameServiceLogin.value = value;
		}
	}

	public bool bFirstTimeLobby {
		get {
			if( m_cvFirstTimeLobby == null ) m_cvFirstTimeLobby = new GCryptValue<bool>();
			return m_cvFirstTimeLobby.value;
		}
		set {
			if( m_cvFirstTimeLobby == null ) m_cvFirstTimeLobby = new GCryptValue<bool>();
			m_cvFirstTimeLobby.value = value;
		}
	}

	public bool bFirstTimePlay {
		get {
			if( m_cvFirstTimePlay == null ) m_cvFirstTimePlay = new GCryptValue<bool>();
			return m_cvFirstTimePlay.value;
		}
		set {
			if( m_cvFirstTimePlay == null ) m_cvFirstTimePlay = new GCryptValue<bool>();
			m_cvFirstTimePlay.value = value;
		}
	}

	public int nChallengeRewardCount {
		get {
			if( m_cvChallengeRewardCount == null ) m_cvChallengeRewardCount = new GCryptValue<int>();
			return m_cvChallengeRewardCount.value;
		}
		set {
			if( m_cvChallengeRewardCount == null ) m_cvChallengeRewardCount = new GCryptValue<int>();
			m_cvChallengeRewardCount.value = value;
		}
	}

	public int nInGameRewardCount {
		get {
			if( m_cvInGameRewardCount == null ) m_cvInGameRewardCount = new GCryptValue<int>();
			return m_cvInGameRewardCount.value;
		}
		set {
			if( m_cvInGameRewardCount == null ) m_cvInGameRewardCount = new GCryptValue<int>();
			m_cvInGameRewardCount.value = value;
		}
	}

	public int nChallengeFixedRewardCount {
		get {
			if( m_cvChallengeFixedRewardCount == null ) m_cvChallengeFixedRewardCount = new GCryptValue<int>();
			return m_cvChallengeFixedRewardCount.value;
		}
		set {
			if( m_cvChallengeFixedRewardCount == null ) m_cvChallengeFixedRewardCount = new GCryptValue<int>();
			m_cvChallengeFixedRewardCount.value = value;
		}
	}

	public int nInGameFixedRewardCount {
		get {
			if( m_cvInGameFixedRewardCount == null ) m_cvInGameFixedRewardCount = new GCryptValue<int>();
			return m_cvInGameFixedRewardCount.value;
		}
		set {
			if( m_cvInGameFixedRewardCount == null ) m_cvInGameFixedRewardCount = new GCryptValue<int>();
			m_cvInGameFixedRewardCount.value = value;
		}
	}

	/// <summary>
	/// Reading this has a side effect. If the stored time is before today's midnight, it is
	/// replaced with the current time and the daily ad flag is cleared.
	/// </summary>
	public DateTime todayFirstLoginTime {
		get {
			if( m_dtTodayFirstLoginTime < DateTime.Today ) {
				m_dtTodayFirstLoginTime = DateTime.Now;
				todayADFirstShow = false;
			}

			return m_dtTodayFirstLoginTime;
		}
	}

	/// <summary>
	/// Empty input stores the current time. Otherwise the text goes through DateTime.Parse, which
	/// uses the current culture and throws on text it cannot read.
	/// </summary>
	public string strTodayFirstLoginTime {
		get { return m_dtTodayFirstLoginTime.ToString(); }
		set {
			if( !value.Equals( string.Empty ) )
				m_dtTodayFirstLoginTime = DateTime.Parse( value );
			else
				m_dtTodayFirstLoginTime = DateTime.Now;
		}
	}

	/// <summary>
	/// Returns true only on the first check of a new day. It stores today's midnight, so a later
	/// read of todayFirstLoginTime that same day no longer sees a new day and does not clear
	/// todayADFirstShow. Which of the two is read first therefore matters.
	/// </summary>
	public bool isFirstLoginToday {
		get {
			if( m_dtTodayFirstLoginTime < DateTime.Today ) {
				m_dtTodayFirstLoginTime = DateTime.Today;	// Clock Count Problem을 위해서 현재 시간이 아닌 오늘 0시로 대체
				return true;
			} else
				return false;
		}
	}

	public int buyCount {
		get { return m_nBuyCount; }
		set { m_nBuyCount = value; }
	}

	// Use this for initialization
	void Start() {
	}

	/// <summary>
	/// Clears the wallet, characters, pets, items, upgrades and their caches, and sets the buy
	/// count to 0. The unlock maps, high scores, challenge, cookie, time reward and URL-view flags
	/// are left as they are, though the URL-view cache is emptied.
	/// </summary>
	public void Release() {
		m_stUserInfo.Reset();
		m_hashCharacter.Clear();
		m_hashPet.Clear();
		m_hashItem.Clear();
		m_hashUpgrade.Clear();

		m_strCharList = string.Empty;
		m_strPetList = string.Empty;
		m_strItemList = string.Empty;
		m_strUpgradeList = string.Empty;
		m_strFreeItemURLView = string.Empty;

		m_nBuyCount = 0;
	}

	/// <summary>
	/// Adds or resets a false flag for every URLView-type entry in the free item shop table.
	/// </summary>
	public void InitURLView() {
		foreach (var item in GSingleton<LJCSVManager>.Inst.freeItemShop.hashData) {
			if (item.Value.eActionType == LJCSVFreeItemShop.E_ACTIONTYPE.URLView) {
				SetURLView(item.Value.nID, false);
			}
		}
	}
	
	/// <summary>
	/// Creates the flag if it is missing, then sets it. The cache is emptied in both cases, so
	/// freeItemURLView re-serializes on its next read.
	/// </summary>
	public void SetURLView(int nID, bool value) {
		GCryptValue<bool> vCrypt = null;
		if (!m_hashFreeItemURLView.TryGetValue(nID, out vCrypt)) {
			vCrypt = new GCryptValue<bool>();
			vCrypt.value = false;
			m_hashFreeItemURLView.Add(nID, vCrypt);
			m_strFreeItemURLView = string.Empty; // so save the DB
		}
		
		vCrypt.value = value;
		m_strFreeItemURLView = string.Empty;
	}
	
	/// <summary>
	/// IDs never registered read as not viewed.
	/// </summary>
	public bool IsURLView(int nID) {
		GCryptValue<bool> vCrypt = null;
		if (m_hashFreeItemURLView.TryGetValue(nID, out vCrypt)) {
			return vCrypt.value;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Marks an ID as unlocked. Repeat calls change nothing and leave the cache alone. The three
	/// methods below follow the same rule for their own maps.
	/// </summary>
	public void SetBoostUnlockList( int nID )
	{
		GCryptValue<int> UnlockCrypt = null;
		if( !m_hashBoostUnlock.TryGetValue( nID, out UnlockCrypt ) )
		{
			UnlockCrypt = new GCryptValue<int>();
			UnlockCrypt.value = 1;
			m_hashBoostUnlock.Add( nID, UnlockCrypt );
			m_strBoostUnlockList = string.Empty;
		}
	}

	public void SetModeUnlockList( int nID )
	{
		GCryptValue<int> UnlockCrypt = null;
		if( !m_hashModeUnlock.TryGetValue( nID, out UnlockCrypt ) )
		{
			UnlockCrypt = new GCryptValue<int>();
			UnlockCrypt.value = 1;
			m_hashModeUnlock.Add( nID, UnlockCrypt );
			m_strModeUnlockList = string.Empty;
		}
	}

	public void SetUpgradeUnlockList( int nID )
	{
		GCryptValue<int> UnlockCrypt = null;
		if( !m_hashUpgradeUnlock.TryGetValue( nID, out UnlockCrypt ) )
		{
			UnlockCrypt = new GCryptValue<int>();
			UnlockCrypt.value = 1;
			m_hashUpgradeUnlock.Add( nID, UnlockCrypt );
			m_strUpgradeUnlockList = string.Empty;
		}
	}

	public void SetCharacterUnLockList( int nID )
	{
		GCryptValue<int> UnlockCrypt = null;
		if( !m_hashCharUnlock.TryGetValue( nID, out UnlockCrypt ) )
		{
			UnlockCrypt = new GCryptValue<int>();
			UnlockCrypt.value = 1;
			m_hashCharUnlock.Add( nID, UnlockCrypt );
			m_strCharUnlockList = string.Empty;
		}
	}

	//unlock check
	public bool HasCharUnlock( int nID )
	{
		return m_hashCharUnlock.ContainsKey( nID );
	}

	public bool HasModeUnlock( int nID )
	{
		return m_hashModeUnlock.ContainsKey( nID );
	}

	public bool HasUpgradeUnlock( int nID )
	{
		return m_hashUpgradeUnlock.ContainsKey( nID );
	}

	public bool HasBoostUnlock( int nID )
	{
		return m_hashBoostUnlock.ContainsKey( nID );
	}

	// 캐릭터 데이터 설정
	public void SetCharacter( int nID ) {
		// Grants the character at level 1 only if it is not already owned. An owned character
		// keeps its level, and the cache is left untouched.
		GCryptValue<int> crypt = null;
		if( !m_hashCharacter.TryGetValue( nID, out crypt ) ) {
			crypt = new GCryptValue<int>();
			crypt.value = 1;		// 초기 레벨 1로 설정
			m_hashCharacter.Add( nID, crypt );
		}
		else
			return;
		
		m_strCharList = string.Empty;
	}

	/// <summary>
	/// Characters that are not owned are ignored. Otherwise the level goes up by one and the cache
	/// is emptied.
	/// </summary>
	public void SetCharacterLevelUp( int nID ) {
		GCryptValue<int> crypt = null;
		if ( !m_hashCharacter.TryGetValue( nID, out crypt ) )
			return;
		
		crypt.value = crypt.value + 1;	// 레벨업
		m_strCharList = string.Empty;		// so save
	}

	/// <summary>
	/// Returns 0 for a character that is not owned.
	/// </summary>
	public int GetCharacterLevel( int nID ) {
		GCryptValue<int> crypt = null;
		
		if ( m_hashCharacter.TryGetValue( nID, out crypt ) )
			return crypt.value;
		
		return 0;
	}

	// pasive 레벨 가져오기
	public int GetCharacterPassiveLevel( int nID ) {
		// One passive level for every three character levels: levels 1-3 give 0, 4-6 give 1, and 7
		// gives 2. A character that is not owned has level 0, and (0-1)/3 truncates toward zero,
		// so it also gives 0.
		return ( GetCharacterLevel( nID ) - 1 ) / 3;
	}

	// 캐릭터가 있는지 확인
	public bool HasCharacter( int nID ) {
		return m_hashCharacter.ContainsKey( nID );
	}

	/// <summary>
	/// Adds the pet at level 1 only on its first grant. Nothing here raises a pet's level.
	/// </summary>
	public void SetPet( int nID ) {
		GCryptValue<int> crypt = null;

		if ( !m_hashPet.TryGetValue( nID, out crypt ) ) {
			crypt = new GCryptValue<int>();
			crypt.value = 1;		// 초기 레벨 1로 설정
			m_hashPet.Add( nID, crypt );
		} else
			return;

		m_strPetList = string.Empty;
	}

	public bool HasPet( int nID ) {
		return m_hashPet.ContainsKey( nID );
	}

	/// <summary>
	/// Overwrites the level, creating the entry if needed.
	/// </summary>
	public void SetUpgradeLevel( LJCSVUpgrade.E_TYPE eType, int nLevel ) {
		GCryptValue<int> crypt = null;
		
		if ( !m_hashUpgrade.TryGetValue( (int)eType, out crypt ) ) {
			crypt = new GCryptValue<int>();
			m_hashUpgrade.Add( (int)eType, crypt );
		}
		
		crypt.value = nLevel;		// 레벨설정
		m_strUpgradeList = string.Empty;		// so save
	}

	/// <summary>
	/// A type with no entry starts from a new GCryptValue and is then incremented.
	/// </summary>
	public void UpgradeLevel( LJCSVUpgrade.E_TYPE eType ) {
		GCryptValue<int> crypt = null;
		
		if ( !m_hashUpgrade.TryGetValue( (int)eType, out crypt ) ) {
			crypt = new GCryptValue<int>();
			m_hashUpgrade.Add( (int)eType, crypt );
		}
		
		crypt.value = crypt.value + 1;	// 레벨업
		m_strUpgradeList = string.Empty;		// so save
	}

	/// <summary>
	/// Missing types read as 0, and negative stored levels are raised to 0.
	/// </summary>
	public int GetUpgradeLevel( LJCSVUpgrade.E_TYPE eType ) {
		GCryptValue<int> crypt = null;
		int nValue = 0;
		
		if ( m_hashUpgrade.TryGetValue( (int)eType, out crypt ) )
			nValue = crypt.value;

		return Mathf.Max( nValue, 0 );
	}

	// 강화에 대한 스테이터스
	public LJStatus GetUpgradeStatus() {
		// Total bonus from three sources: the level of each upgrade type from 1 through 17 that
		// has a max level of 0 or more, the passive of every owned character other than the
		// selected one, and the selected character's own passive read at its level minus one.
		LJStatus stReturn = LJStatus.zero;

		for ( int i = 1; i < 18; ++i ) {
			LJCSVUpgrade.E_TYPE	eType = (LJCSVUpgrade.E_TYPE)i;

			if( GSingleton<LJCSVManager>.Inst.upgrade.GetMaxLevel( eType ) >= 0 ) {
				LJCSVUpgrade.S_Data stData = GSingleton<LJCSVManager>.Inst.upgrade.GetData( eType, GetUpgradeLevel( eType ) );
				stReturn += stData.status;
			}
		}

		// 보유하고 있는 캐릭터
		foreach( KeyValuePair<int, GCryptValue<int>> kv in m_hashCharacter ) {
			// 선택된 캐릭터는 제외
			if ( kv.Key == m_stUserInfo.nSelCharID || kv.Value.value == 0 )
				continue;
			
			LJCSVCharacter.S_Data stData = GSingleton<LJCSVManager>.Inst.character.GetData( kv.Key );
			LJCSVUpgrade.S_Data stUpgradeData = GSingleton<LJCSVManager>.Inst.upgrade.GetPassiveData( stData.ePassiveType, GSingletonMono<LJUserManager>.Inst.GetCharacterPassiveLevel( kv.Key ) );
			stReturn += stUpgradeData.status;
		}

		// 선택된 캐릭터 정보 갱신
		LJCSVCharacter.S_Data selectChar = GSingleton<LJCSVManager>.Inst.character.GetData( m_stUserInfo.nSelCharID );

		if ( selectChar.ePassiveType != LJCSVUpgrade.E_TYPE.None ) {
			LJCSVUpgrade.S_Data stUpgradeData = GSingleton<LJCSVManager>.Inst.upgrade.GetDataCharacter( selectChar.ePassiveType, GetCharacterLevel( m_stUserInfo.nSelCharID ) - 1 );
			stReturn += stUpgradeData.status;
		}

		return stReturn;
	}

	//해당 페시브를 가지는 캐릭터를 가지고있는지 검사.
	public bool HasCharacterPassive(LJCSVUpgrade.E_TYPE eType) {
		// True when some character other than the selected one carries this passive and is either
		// owned or FaceBook-priced while the social login is connected.
		List<int> list = GSingleton<LJCSVManager>.Inst.character.GetDataPassiveID( eType );
		if( list != null ) {
			for( int unionIndex = 0, unionCount = list.Count; unionIndex < unionCount; unionIndex++ ) {
				if( m_stUserInfo.nSelCharID == list[unionIndex] )
					continue;

				LJCSVCharacter.S_Data charData = GSingleton<LJCSVManager>.Inst.character.GetData( list[unionIndex] );
				if( HasCharacter( list[unionIndex] ) || (charData.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook && GSingletonMono<GFaceBookManager>.Inst.connected) )
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Rebuilds the leaderboard and then locates the player in it.
	/// </summary>
	public void SetRank() {
		rank.listRank.Clear();
		foreach( var iter in GSingleton<LJCSVManager>.Inst.friends.hashData ) {
			// User is filled field by field without new, so it is a struct, and each list entry is
			// a separate copy.
			GFaceBookManager.User user;
			user.id = iter.Value.nID.ToString();
			user.name = iter.Value.strName;
			user.score = iter.Value.nScore;
			user.url = string.Empty;
			user.silhouette = false;
			rank.listRank.Add( user );	
		}

		// 소셜 연결되어 있으면 추가
		if( GSingletonMono<GFaceBookManager>.Inst.connected ) {
			for( int i = 0, count = GSingletonMono<GFaceBookManager>.Inst.listFriend.Count; i < count; i++ ) {
				// The player's own social account is skipped because the player is added once
				// below with id "0".
				if( GSingletonMono<GFaceBookManager>.Inst.listFriend[i].id != GSingletonMono<GFaceBookManager>.Inst.myInfo.id )
					rank.listRank.Add( GSingletonMono<GFaceBookManager>.Inst.listFriend[i] );
			}
		}

		// The player's entry uses the mode-0 high score and is identified by id "0".
		GFaceBookManager.User my;
		my.id = "0";
		my.silhouette = false;
		my.name = string.Empty;
		my.score = GSingletonMono<LJUserManager>.Inst.highScore.GetFloor( 0 );
		my.url = GSingletonMono<GFaceBookManager>.Inst.connected ? GSingletonMono<GFaceBookManager>.Inst.myInfo.url : string.Empty;
		rank.listRank.Add( my );

		rank.listRank.Sort( new S_Rank.Comp() );

		// The first entry with id "0" wins. For example, the player at index 2 gives nRank 3 and
		// nRivalRank 2. A table friend whose nID is 0 would also match.
		for( int i = 0; i < rank.listRank.Count; i++ ) {
			if( rank.listRank[i].id == "0" ) {
				rank.nRank = i + 1;
				rank.nRivalRank = i;
				break;
			}
		}
	}

	/// <summary>
	/// Sets an absolute count, creating the entry if needed.
	/// </summary>
	public void SetItemAmount( int nID, int nAmount ) {
		GCryptValue<int> crypt = null;
		
		if ( !m_hashItem.TryGetValue( nID, out crypt ) ) {
			crypt = new GCryptValue<int>();
			m_hashItem.Add( nID, crypt );
		}
		
		crypt.value = nAmount;		// 수량설정
		m_strItemList = string.Empty;		// so save
	}

	public int GetItemAmount( int nID ) {
		GCryptValue<int> crypt = null;
		
		if ( m_hashItem.TryGetValue( nID, out crypt ) )
			return crypt.value;
		
		return 0;
	}

	/// <summary>
	/// Adds a delta to the current count. Missing items start from a new GCryptValue, and the
	/// result is not clamped, so a negative delta can go below zero.
	/// </summary>
	public void UpdateItemAmount( int nID, int nAmount ) {
		GCryptValue<int> crypt = null;
		
		if ( !m_hashItem.TryGetValue( nID, out crypt ) ) {
			crypt = new GCryptValue<int>();
			m_hashItem.Add( nID, crypt );
		}
		
		crypt.value = crypt.value + nAmount;	// 수량설정
		m_strItemList = string.Empty;		// so save
	}

	// 아이템 사용
	public bool UseItem( int nID ) {
		// Uses one unit only if the item exists with a count above zero. Otherwise nothing changes
		// and the method returns false.
		GCryptValue<int> crypt = null;

		if ( m_hashItem.TryGetValue( nID, out crypt ) &&
		     0 < crypt.value ) {
			crypt.value = crypt.value - 1;		// 수량설정
			m_strItemList = string.Empty;		// so save
			return true;
		}

		return false;
	}

	/// <summary>
	/// Picks the next challenge reward threshold, and each call moves it into a later band. 0 picks
	/// from 0-4. Values 1-14 pick from 5-9. From 15 up, it picks within the next multiple of 15: 15
	/// gives (30/15*15)=30, so 30-44, and 30 gives 45-59. Since 0-4 can return 0, the first branch
	/// can repeat.
	/// </summary>
	public void SetFixedChallengeRewardCount() {
		if( nChallengeFixedRewardCount == 0 )
			nChallengeFixedRewardCount = UnityEngine.Random.Range( 0, 5 );
		else if( nChallengeFixedRewardCount < 15 )
			nChallengeFixedRewardCount = UnityEngine.Random.Range( 5, 10 );	// 0, 0 + 5 / 15 * 15
		else
			nChallengeFixedRewardCount = UnityEngine.Random.Range( 0, 15 ) + ( nChallengeFixedRewardCount + 15 ) / 15 * 15;

	}

	/// <summary>
	/// Same rule as SetFixedChallengeRewardCount, applied to the in-game reward threshold. For
	/// example, 20 becomes 30 plus 0-14.
	/// </summary>
	public void SetFixedIngameRewardCount() {
		if( nInGameFixedRewardCount == 0 )
			nInGameFixedRewardCount = UnityEngine.Random.Range( 0, 5 );
		else if( nInGameFixedRewardCount < 15 )
			nInGameFixedRewardCount = UnityEngine.Random.Range( 5, 10 );
		else
			nInGameFixedRewardCount = UnityEngine.Random.Range( 0, 15 ) + ( nInGameFixedRewardCount + 15 ) / 15 * 15;
	}
}
