/*
 * Runs one stage of play as a single scene component. It keeps the run's counters and the combined
 * status, loads the character, pet and mode-specific props onto the map, and drives a coroutine
 * state machine. Init(statusItem, statusUpgrade) sums the stats, and Init() then clears the
 * previous run, loads the character, background and first floor, and enters Ready. OnReady plays
 * the intro and switches to Play. OnPlay then runs the countdown, the hunter and the passive
 * timers every frame until something moves the state on. The UpdateFruit, UpdateRandomBox and
 * UpdateMegaJump methods schedule the floor where the next item appears, and the matching IsCreate
 * checks read that schedule.
 */
#region USING

using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

#endregion // USING

/// <summary>
/// Other systems reach this through GSingletonMono&lt;LJStageManager&gt;.Inst, and several methods
/// below use that same path to reach back into this class.
/// </summary>
public class LJStageManager : GSingletonMono<LJStageManager>
{
    #region DEFINE

    /// <summary>
    /// The fsm property registers a coroutine for Ready, Play, GameOver, Revive and Resume only;
    /// Exit and Total get none here.
    /// </summary>
    public enum E_STATE
    {
        Ready,
        Play,
        GameOver,
        Revive,
        Resume,
        Exit,
        Total
    }

    /// <summary>
    /// Selects which of PlayBGM's three sounds plays. Total matches no case in the switch, so it
    /// only creates the sounds and leaves each one in its current state.
    /// </summary>
    public enum E_BGM
    {
        Normal,
        Fever,
        Result,
        Total
    }

    // Play modes (LJCSVPlayMode rows) as ints, since mode is an int; Play is the time-attack mode.
    public static class E_MODE { public const int CLASSIC = 0, SPEED = 1, Play = 1, BOSS = 2, IcePage = 2, HIDDEN = 3, Memorial = 3; }
    #endregion // DEFINE

    #region VARIABLES

    /// <summary>
    /// Built lazily by the fsm property rather than in Awake, so reading state or fsm is enough to
    /// create it.
    /// </summary>
    GFSMCoroutine<E_STATE> m_fsm;

    /// <summary>
    /// Cached by the cameraShake getter once a main camera exists.
    /// </summary>
    GCameraShakeSphere m_cameraShake;

    LJObjChar m_objChar;

    LJObjPet m_objPet;

    LJObjETCPrussian m_objPrussian;
    LJObjETCHunt m_objHunt;
    /// <summary>
    /// Indexed by LJCSVItem.E_WARP. LoadObject creates it and Release destroys it.
    /// </summary>
    LJObjETCWarp[] m_objWarp;

    /// <summary>
    /// Child of the character created by LoadChar, and kept inactive until something else shows it.
    /// </summary>
    GameObject m_goBalloon;
    #endregion // VARIABLES

    #region MEMBERS

    LJMapCamera m_mapCamera;
    GCryptValue<int> m_cvMode;
    LJCSVPlayMode.S_Data m_stCSVPlayMode;
    /// <summary>
    /// Combined stats of character, pet, items and upgrades. Awake zeroes it and Init(statusItem,
    /// statusUpgrade) rebuilds it; Reset never touches it.
    /// </summary>
    LJStatus m_status;
    GCryptValue<int> m_cvSP;
    GCryptValue<int> m_cvFP;
    GCryptValue<int> m_cvCP;
    GCryptValue<int> m_cvScore;
    GCryptValue<int> m_cvGold;
    GCryptValue<float> m_cvTimeScale;
    /// <summary>
    /// Seconds of play left. Init sets it from the mode's fLimitTime and OnPlay counts it down.
    /// </summary>
    GCryptValue<float> m_cvPlayLeftTime;

    /// <summary>
    /// Whole seconds last formatted by leftTimeText, used as the cache key for m_sbLeftTime.
    /// </summary>
    int m_nLeftTime = 0;

    /// <summary>
    /// Buffer reused by leftTimeText. Init empties it so the next read rebuilds the text.
    /// </summary>
    StringBuilder m_sbLeftTime = new StringBuilder();

    GCryptValue<int> m_cvCashRelayUseCount;
    GCryptValue<int> m_cvRelayUseCount;
    GCryptValue<bool> m_cvUseFreeRevive;

    /// <summary>
    /// Filled by the mode setter from the strIgaworks column of that mode's play-mode row.
    /// </summary>
    string m_strCurrnetMode = string.Empty;

    GCryptValue<bool> m_cvGetRandomBox;

    GCryptValue<int> m_cvObstacleIgnore;
    GCryptValue<int> m_cvShieldPassive;
    GCryptValue<float> m_cvAutoShieldTime;
    GCryptValue<float> m_cvAutoSnailTime;
    GCryptValue<float> m_cvAutoShadowTime;
    GCryptValue<float> m_cvAutoMagnetTime;

    GSound m_soundBGM;
    GSound m_soundFeverBGM;
    GSound m_soundResultBGM;

    GParticleManager.S_Data m_stPauseFX;
    GParticleManager.S_Data m_stStartFX;

    Transform m_tmCameraShake;

    bool m_isRival = false;

    /// <summary>
    /// Upgrade types eligible for the random box, rebuilt by MakeRandomBoxTable.
    /// </summary>
    List<LJCSVUpgrade.E_TYPE> m_listRandomBox = new List<LJCSVUpgrade.E_TYPE>();

    bool m_isStartDash = false;

    bool m_isWarp = false;

    /// <summary>
    /// The countdown and the hunter logic in OnPlay run only while this is true. Reset clears it,
    /// and the timeStart property sets it.
    /// </summary>
    bool m_IsTimeStart = false;

    List<int> m_listUseBoosterID = new List<int>();

    /// <summary>
    /// Each pair below holds the floor ID where the next item is scheduled and how many times that
    /// schedule has been rolled. The Update methods write them and the IsCreate checks read the
    /// floor.
    /// </summary>
    int m_nCreateFruitFloorID;
    int m_nCreateFruitCount;

    int m_nCreateRandomBoxFloorID;
    int m_nCreateRandomBoxCount;

    int m_nCreateMegaJumpFloorID;
    int m_nCreateMegaJumpCount;

    GCryptValue<int> m_cvBonusGold;
    GCryptValue<int> m_cvBonusDonut;
    #endregion // MEMBERS

    #region PROPERTIES

    // 무적을 위한 프로퍼티
    public bool isInvincibility { get; set; }

    /// <summary>
    /// The first access builds the machine and registers one coroutine per state. Every state
    /// change goes through this property, including those from the state setter.
    /// </summary>
    public GFSMCoroutine<E_STATE> fsm
    {
        get
        {
            if (null == m_fsm)
            {
                m_fsm = new GFSMCoroutine<E_STATE>(this);

                m_fsm.AddState(E_STATE.Ready, new GFSMCoroutine<E_STATE>.FuncState(this.OnReady));
                m_fsm.AddState(E_STATE.Play, new GFSMCoroutine<E_STATE>.FuncState(this.OnPlay));
                m_fsm.AddState(E_STATE.GameOver, new GFSMCoroutine<E_STATE>.FuncState(this.OnGameOver));
                m_fsm.AddState(E_STATE.Revive, new GFSMCoroutine<E_STATE>.FuncState(this.OnRevive));
                m_fsm.AddState(E_STATE.Resume, new GFSMCoroutine<E_STATE>.FuncState(this.OnResume));
            }

            return m_fsm;
        }
    }

    /// <summary>
    /// Setting a value switches the fsm to that state; OnReady, OnRevive and OnResume use this to
    /// hand control back to Play.
    /// </summary>
    public E_STATE state
    {
        get { return fsm.state; }
        set { fsm.state = value; }
    }

    /// <summary>
    /// Looks the component up on the parent of the main camera, so that camera must have a parent.
    /// It returns null, and retries on the next read, while no main camera exists.
    /// </summary>
    public GCameraShakeSphere cameraShake
    {
        get
        {
            if (null == m_cameraShake && null != Camera.main)
            {
                m_cameraShake = Camera.main.transform.parent.GetComponent<GCameraShakeSphere>();
            }

            return m_cameraShake;
        }
    }

    public LJObjChar objChar { get { return m_objChar; } }

    public LJObjPet objPet { get { return m_objPet; } }
    
    public LJObjETCPrussian objPrussian { get { return m_objPrussian; } }
    public LJObjETCHunt objHunt { get { return m_objHunt; } }

    public GameObject goBalloon { get { return m_goBalloon; } }

    /// <summary>
    /// Adds an LJMapCamera to the main camera on the first read that finds none cached. It returns
    /// null while there is no main camera, and the timeSacle setter checks for that.
    /// </summary>
    public LJMapCamera mapCamera
    {
        get
        {
            if (null == m_mapCamera && null != Camera.main)
            {
                m_mapCamera = Camera.main.gameObject.AddComponent<LJMapCamera>();
            }

            return m_mapCamera;
        }
    }

    /// <summary>
    /// Both accessors create the wrapper on first use. The setter also looks up the play-mode row
    /// for the new value to fill m_strCurrnetMode, but it does not set dataPlayMode.
    /// </summary>
    public int mode
    {
        get
        {
            if (null == m_cvMode)
            {
                m_cvMode = new GCryptValue<int>();
            }

            return m_cvMode.value;
        }

        set
        {
            if (null == m_cvMode)
            {
                m_cvMode = new GCryptValue<int>();
            }

            m_cvMode.value = value;

            m_strCurrnetMode = GSingleton<LJCSVManager>.Inst.playMode.GetData(value).strIgaworks;
        }
    }

    /// <summary>
    /// Set separately from mode. Init reads fLimitTime from it, LoadObject reads strPrefabHunt and
    /// PlayBGM reads the BGM names, so it must be assigned before those run.
    /// </summary>
    public LJCSVPlayMode.S_Data dataPlayMode
    {
        get
        {
            return m_stCSVPlayMode;
        }

        set
        {
            m_stCSVPlayMode = value;
        }
    }

    /// <summary>
    /// This and the other wrapped counters below create their GCryptValue on first get or set, so a
    /// read before any write returns whatever a new wrapper holds.
    /// </summary>
    public int sp
    {
        get
        {
            if (null == m_cvSP) m_cvSP = new GCryptValue<int>();
            return m_cvSP.value;
        }

        set
        {
            if (null == m_cvSP) m_cvSP = new GCryptValue<int>();
            m_cvSP.value = value;
        }
    }

    public int fp
    {
        get
        {
            if (null == m_cvFP) m_cvFP = new GCryptValue<int>();
            return m_cvFP.value;
        }

        set
        {
            if (null == m_cvFP) m_cvFP = new GCryptValue<int>();
            m_cvFP.value = value;
        }
    }

    public int cp
    {
        get
        {
            if (null == m_cvCP) m_cvCP = new GCryptValue<int>();
            return m_cvCP.value;
        }

        set
        {
            if (null == m_cvCP) m_cvCP = new GCryptValue<int>();
            m_cvCP.value = value;
        }
    }

    public int score
    {
        get
        {
            if (null == m_cvScore) m_cvScore = new GCryptValue<int>();
            return m_cvScore.value;
        }

        set
        {
            if (null == m_cvScore) m_cvScore = new GCryptValue<int>();

            m_cvScore.value = value;
        }
    }

    public int gold
    {
        get
        {
            if (null == m_cvGold) m_cvGold = new GCryptValue<int>();
            return m_cvGold.value;
        }

        set
        {
            if (null == m_cvGold) m_cvGold = new GCryptValue<int>();
            m_cvGold.value = value;
        }
    }

    /// <summary>
    /// Scales Time.deltaTime in OnPlay and _UpdatePassive. A value approximately 0 also disables
    /// the map camera and any other value enables it, as in Release (0) versus Init and Reset (1).
    /// </summary>
    public float timeSacle
    {
        get
        {
            if (null == m_cvTimeScale) m_cvTimeScale = new GCryptValue<float>();
            return m_cvTimeScale.value;
        }

        set
        {
            if (null == m_cvTimeScale) m_cvTimeScale = new GCryptValue<float>();
            m_cvTimeScale.value = value;

            if (null != mapCamera)
            {
                if (Mathf.Approximately(value, 0f))
                {
                    mapCamera.enabled = false;
                }
                else
                {
                    mapCamera.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Private: only Init writes it and only OnPlay counts it down. Outside code reads it through
    /// leftTimeText or leftTime.
    /// </summary>
    float playLeftTime
    {
        get
        {
            if (null == m_cvPlayLeftTime) m_cvPlayLeftTime = new GCryptValue<float>();
            return m_cvPlayLeftTime.value;
        }

        set
        {
            if (null == m_cvPlayLeftTime) m_cvPlayLeftTime = new GCryptValue<float>();
            m_cvPlayLeftTime.value = value;
        }
    }

    /// <summary>
    /// Only Init and reads of leftTimeText update this, so it can lag behind playLeftTime.
    /// OnGameOver's time-out test relies on it.
    /// </summary>
    public int leftTime { get { return m_nLeftTime; } }

    /// <summary>
    /// Truncates the remaining seconds toward zero and formats them as MM:SS, rebuilding only when
    /// the whole second changes or the buffer is empty. For example, 125.7 becomes 125, which gives
    /// "02:05". A small negative remainder such as -0.3 truncates to 0 and gives "00:00". Values of
    /// 100 minutes or more print three digits, such as "100:00".
    /// </summary>
    public string leftTimeText
    {
        get
        {
            int nLeftTime = (int)playLeftTime;

            if (m_nLeftTime != nLeftTime || 0 == m_sbLeftTime.Length)
            {
                m_nLeftTime = nLeftTime;

                int nMin = m_nLeftTime / 60;
                int nSecond = m_nLeftTime % 60;

                m_sbLeftTime.Length = 0;
                m_sbLeftTime.Append(nMin.ToString("D2"));
                m_sbLeftTime.Append(":");
                m_sbLeftTime.Append(nSecond.ToString("D2"));
            }

            return m_sbLeftTime.ToString();
        }
    }

    public LJStatus status { get { return m_status; } }

    public int cashRelayUseCount
    {
        get
        {
            if (m_cvCashRelayUseCount == null) m_cvCashRelayUseCount = new GCryptValue<int>();
            return m_cvCashRelayUseCount.value;
        }

        set
        {
            if (m_cvCashRelayUseCount == null) m_cvCashRelayUseCount = new GCryptValue<int>();
            m_cvCashRelayUseCount.value = value;
        }
    }

    public int relayUseCount
    {
        get
        {
            if (m_cvRelayUseCount == null) m_cvRelayUseCount = new GCryptValue<int>();
            return m_cvRelayUseCount.value;
        }

        set
        {
            if (m_cvRelayUseCount == null) m_cvRelayUseCount = new GCryptValue<int>();
            m_cvRelayUseCount.value = value;
        }
    }

    public bool usedFreeRevive
    {

        get
        {
            if ( m_cvUseFreeRevive == null ) m_cvUseFreeRevive = new GCryptValue<bool>();
            return m_cvUseFreeRevive.value;
        }

        set
        {
            if ( m_cvUseFreeRevive == null ) m_cvUseFreeRevive = new GCryptValue<bool>();
            m_cvUseFreeRevive.value = value;
        }
    }

    public bool isGetRandomBox
    {
        get
        {
            if (m_cvGetRandomBox == null) m_cvGetRandomBox = new GCryptValue<bool>();
            return m_cvGetRandomBox.value;

        }

        set
        {
            if (m_cvGetRandomBox == null) m_cvGetRandomBox = new GCryptValue<bool>();
            m_cvGetRandomBox.value = value;
        }
    }

    public int obstacleIgnore
    {
        get
        {
            if (null == m_cvObstacleIgnore) m_cvObstacleIgnore = new GCryptValue<int>();
            return m_cvObstacleIgnore.value;
        }

        set
        {
            if (null == m_cvObstacleIgnore) m_cvObstacleIgnore = new GCryptValue<int>();
            m_cvObstacleIgnore.value = value;
        }
    }

    public int shieldPassive
    {
        get
        {
            if (null == m_cvShieldPassive) m_cvShieldPassive = new GCryptValue<int>();
            return m_cvShieldPassive.value;
        }

        set
        {
            if (null == m_cvShieldPassive) m_cvShieldPassive = new GCryptValue<int>();
            m_cvShieldPassive.value = value;
        }
    }

    public float autoShieldTime
    {
        get
        {
            if (null == m_cvAutoShieldTime) m_cvAutoShieldTime = new GCryptValue<float>();
            return m_cvAutoShieldTime.value;
        }

        set
        {
            if (null == m_cvAutoShieldTime) m_cvAutoShieldTime = new GCryptValue<float>();
            m_cvAutoShieldTime.value = value;
        }
    }

    public float autoSnailTime
    {
        get
        {
            if (null == m_cvAutoSnailTime) m_cvAutoSnailTime = new GCryptValue<float>();
            return m_cvAutoSnailTime.value;
        }

        set
        {
            if (null == m_cvAutoSnailTime) m_cvAutoSnailTime = new GCryptValue<float>();
            m_cvAutoSnailTime.value = value;
        }
    }

    public float autoShadowTime
    {
        get
        {
            if (null == m_cvAutoShadowTime) m_cvAutoShadowTime = new GCryptValue<float>();
            return m_cvAutoShadowTime.value;
        }

        set
        {
            if (null == m_cvAutoShadowTime) m_cvAutoShadowTime = new GCryptValue<float>();
            m_cvAutoShadowTime.value = value;
        }
    }

    public float autoMagnetTime
    {
        get
        {
            if (null == m_cvAutoMagnetTime) m_cvAutoMagnetTime = new GCryptValue<float>();
            return m_cvAutoMagnetTime.value;
        }

        set
        {
            if (null == m_cvAutoMagnetTime) m_cvAutoMagnetTime = new GCryptValue<float>();
            m_cvAutoMagnetTime.value = value;
        }
    }

    /// <summary>
    /// On first read this creates a new root GameObject named "CameraShake" with no parent, so its
    /// local values are world values. Nothing in this class destroys it.
    /// </summary>
    public Transform tmCameraShake
    {
        get
        {
            if (null == m_tmCameraShake)
            {
                m_tmCameraShake = new GameObject("CameraShake").transform;
                m_tmCameraShake.localPosition = Vector3.zero;
                m_tmCameraShake.localRotation = Quaternion.identity;
                m_tmCameraShake.localScale = Vector3.one;
            }

            return m_tmCameraShake;
        }
    }

    public bool rival { get { return m_isRival; } }

    public bool startDash
    {
        get { return m_isStartDash; }
        set { m_isStartDash = value; }
    }

    public bool warp
    {
        get { return m_isWarp; }
        set { m_isWarp = value; }
    }

    public bool timeStart
    {
        get { return m_IsTimeStart; }
        set { m_IsTimeStart = value; }
    }

    public List<int> listUseBoosterID { get { return m_listUseBoosterID; } }

    public int bonusGold
    {
        get
        {
            if (null == m_cvBonusGold) m_cvBonusGold = new GCryptValue<int>();
            return m_cvBonusGold.value;
        }

        set
        {
            if (null == m_cvBonusGold) m_cvBonusGold = new GCryptValue<int>();
            m_cvBonusGold.value = value;
        }
    }

    public int bonusDonut
    {
        get
        {
            if (null == m_cvBonusDonut) m_cvBonusDonut = new GCryptValue<int>();
            return m_cvBonusDonut.value;
        }

        set
        {
            if (null == m_cvBonusDonut) m_cvBonusDonut = new GCryptValue<int>();
            m_cvBonusDonut.value = value;
        }
    }

    public string strCurrnetMode
    {
        get { return m_strCurrnetMode; }
    }
    #endregion // PROPERTIES

    #region FUNCTIONS

    /// <summary>
    /// Starts from a zero status so that reading status before Init gives defined values.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        m_status = LJStatus.zero;
    }

    /// <summary>
    /// The status is the sum of the character, pet, item and upgrade stats. The character stats
    /// come from the selected character's CSV row, and the pet used here is the one loaded before
    /// this call, because Init() below destroys and reloads them.
    /// </summary>
    public void Init(LJStatus statusItem, LJStatus statusUpgrade)
    {
        m_status = LJStatus.zero;

        m_status += GSingleton<LJCSVManager>.Inst.character.GetData(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID).status;

        if (null != m_objPet)
        {
            m_status += m_objPet.data.status;
        }

        m_status += statusItem;
        m_status += statusUpgrade;

        // The sum above stays valid through Init() because Reset there clears counters and objects
        // but leaves m_status alone.
        Init();
    }

    /// <summary>
    /// Order matters here. Reset removes the old character, pet, sounds and buffs before LJMap is
    /// reset, and the new character is then parented under that map's transform. Setting state to
    /// Ready starts the intro coroutine. This method loads no pet itself.
    /// </summary>
    public void Init()
    {
        this.enabled = true;

        Reset();

        mapCamera.Reset();

        // 맵 초기화
        GSingletonMono<LJMap>.Inst.Reset();

        // 캐릭터 로드
        LoadChar(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID);

        // 배경 로드
        GSingleton<LJCSVManager>.Inst.mapStage.LoadBG(0);

        // 맵 로드
        GSingletonMono<LJMap>.Inst.enabled = true;
        GSingletonMono<LJMap>.Inst.LoadFloor(0);

        // Clears the relay and free-revive counts of the previous run, which Reset leaves as they
        // were.
        cashRelayUseCount = 0;
        relayUseCount = 0;

        timeSacle = 1f;

        usedFreeRevive = false;

        // 상태 변경
        state = LJStageManager.E_STATE.Ready;

        if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
        {
            GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Play, 1);
        }

        // The countdown starts at the mode's limit. m_nLeftTime is matched to it, and emptying the
        // buffer forces leftTimeText to rebuild on the next read.
        playLeftTime = m_stCSVPlayMode.fLimitTime;
        m_nLeftTime = (int)m_stCSVPlayMode.fLimitTime;

        m_sbLeftTime.Length = 0;
    }

    /// <summary>
    /// Tears down more than Reset does. Scale 0 turns the map camera off, the component is
    /// disabled, the fsm is reset, and the hunter, prussian, balloon and warp objects made by
    /// LoadObject and LoadChar are destroyed.
    /// </summary>
    public void Release()
    {
        Reset();

        timeSacle = 0f;
        this.enabled = false;

        fsm.Reset();

        if (null != m_objPrussian)
        {
            Object.Destroy(m_objPrussian.gameObject);
            m_objPrussian = null;
        }

        if (null != m_objHunt)
        {
            Object.Destroy(m_objHunt.gameObject);
            m_objHunt = null;
        }

        if (null != m_goBalloon)
        {
            Object.Destroy(m_goBalloon);
            m_goBalloon = null;
        }
        if( m_objWarp != null )
        {
            for (int i = 0; i < m_objWarp.Length; ++i)
            {
                if (null != m_objWarp[i])
                {
                    Object.Destroy(m_objWarp[i].gameObject);
                }
            }

            m_objWarp = null;
        }            
    }

    /// <summary>
    /// Clears per-run state only. Buffs, score counters, the character and pet, sounds and effects
    /// go, and the item-floor schedules are rolled again. Mode, dataPlayMode, m_status and the
    /// LoadObject props are left for Release.
    /// </summary>
    public void Reset()
    {
        // 버프 초기화
        GSingletonMono<LJBuffManager>.Inst.RemoveAll();

        sp = 0;
        fp = 0;
        gold = 0;
        score = 0;
        timeSacle = 1f;

        bonusGold = 0;
        bonusDonut = 0;

        // 캐릭터 제거
        if (null != m_objChar)
        {
            // Off at once: Destroy waits for the frame's end, and the Update before it would walk a released map.
            m_objChar.gameObject.SetActive(false);
            Object.Destroy(m_objChar.gameObject);
            m_objChar = null;
        }

        if (null != m_objPet)
        {
            Object.Destroy(m_objPet.gameObject);
            m_objPet = null;
        }

        // 사운드 초기화
        _ReleasePlayBGM();

        // 이펙트 초기화
        _ReleasePauseFX();
        _ReleaseStartFX();

        // Passing true restarts each schedule, so every run gets fresh first floors.
        UpdateFruit(true);

        GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().RefreshDailyMission();

        // Lays out the fruit slots for the current challenge's item count.
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().RepositionFruitSlot( GSingletonMono<LJUserManager>.Inst.challenge.data.nItemCount );

        UpdateRandomBox(true);

        UpdateMegaJump(true);

        // timeStart goes false, so OnPlay's countdown and hunter stay idle until something sets it
        // again.
        isGetRandomBox = false;
        m_IsTimeStart = false;
    }

    /// <summary>
    /// Creates the three sounds on first use, each paused at once. If any Add returns null, the
    /// method returns before the later sounds are created and before any switching. Normal uses
    /// Resume on the main track so it continues from its pause, while Fever and Result use Play.
    /// Each choice pauses or stops the other two tracks.
    /// </summary>
    public void PlayBGM(E_BGM eBGM)
    {
        if (null == m_soundBGM)
        {
            // The main track is the theme BGM for the selected theme object, taken from the
            // current play-mode row.
            if (null == (m_soundBGM = GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<LJStageManager>.Inst.dataPlayMode.GetThemeBGM(GSingleton<LJCSVManager>.Inst.mapStage.selThemeObjID), true)))
            {
                return;
            }

            m_soundBGM.state = GSound.E_STATE.Pause;
        }

        if (null == m_soundFeverBGM)
        {
            if (null == (m_soundFeverBGM = GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<LJStageManager>.Inst.dataPlayMode.strBGMFever, true)))
            {
                return;
            }

            m_soundFeverBGM.state = GSound.E_STATE.Pause;
        }

        if (null == m_soundResultBGM)
        {
            // The result track is the same fixed resource for every mode.
            if (null == (m_soundResultBGM = GSingletonMono<GSoundManager>.Inst.Add("Audio/BGM/result_larva_bgm", true)))
            {
                return;
            }

            m_soundResultBGM.state = GSound.E_STATE.Pause;
        }


        switch (eBGM)
        {
            case E_BGM.Normal:
                {
                    m_soundBGM.state = GSound.E_STATE.Resume;
                    m_soundFeverBGM.state = GSound.E_STATE.Stop;
                    m_soundResultBGM.state = GSound.E_STATE.Stop;
                }
                break;

            case E_BGM.Fever:
                {
                    m_soundBGM.state = GSound.E_STATE.Pause;
                    m_soundFeverBGM.state = GSound.E_STATE.Play;
                    m_soundResultBGM.state = GSound.E_STATE.Stop;
                }
                break;

            case E_BGM.Result:
                {
                    m_soundBGM.state = GSound.E_STATE.Pause;
                    m_soundFeverBGM.state = GSound.E_STATE.Pause;
                    m_soundResultBGM.state = GSound.E_STATE.Play;
                }
                break;
        }

        
    }

    /// <summary>
    /// A reset picks a first floor in 50..99, since Random.Range on ints excludes its maximum. Each
    /// later call picks a floor in the block of 100 given by the current count, and never less than
    /// 5 above the previous pick. For example, after reset the floor might be 97 with count 1. The
    /// next roll of 1 gives 101, which is below 102, so the floor becomes 102 and the count becomes
    /// 2.
    /// </summary>
    public void UpdateFruit( bool isReset )
    {
        if( isReset )
        {
            m_nCreateFruitCount = 0;
            m_nCreateFruitFloorID = Random.Range( 50, 100 );
        }
        else
        {
            int nFloor = Random.Range( 0, 100 ) + (m_nCreateFruitCount * 100);

            m_nCreateFruitFloorID = (nFloor < m_nCreateFruitFloorID + 5) ? m_nCreateFruitFloorID + 5 : nFloor;
        }
        ++m_nCreateFruitCount;
    }

    /// <summary>
    /// Works like UpdateFruit with blocks of 300 and a first floor in 100..299. For example, with a
    /// first floor of 250 and count 1, a roll of 40 gives 340, which is kept because it is not
    /// below 255.
    /// </summary>
    public void UpdateRandomBox( bool isReset )
    {
        if( isReset )
        {
            m_nCreateRandomBoxCount = 0;
            m_nCreateRandomBoxFloorID = Random.Range( 100, 300 );
        }
        else
        {
            int nFloor = Random.Range( 0, 300 ) + (m_nCreateRandomBoxCount * 300);

            m_nCreateRandomBoxFloorID = (nFloor < m_nCreateRandomBoxFloorID + 5) ? m_nCreateRandomBoxFloorID + 5 : nFloor;
        }
        ++m_nCreateRandomBoxCount;
    }

    /// <summary>
    /// Works like UpdateFruit with blocks of 150 and a first floor in 50..149. For example, with a
    /// first floor of 148, a roll of 0 gives 150, which is below 153, so the floor becomes 153.
    /// </summary>
    public void UpdateMegaJump( bool isReset )
    {
        if( isReset )
        {
            m_nCreateMegaJumpCount = 0;
            m_nCreateMegaJumpFloorID = Random.Range( 50, 150 );
        }
        else
        {
            int nFloor = Random.Range( 0, 150 ) + (m_nCreateMegaJumpCount * 150);

            m_nCreateMegaJumpFloorID = (nFloor < m_nCreateMegaJumpFloorID + 5) ? m_nCreateMegaJumpFloorID + 5 : nFloor;
        }
        ++m_nCreateMegaJumpCount;
    }

    /// <summary>
    /// Jumps only while the character is moving and its deathType is still Total, which the rest of
    /// this class also treats as alive.
    /// </summary>
    public void Jump()
    {
        if (null == m_objChar) return;

        // PC에선 돌아다니는 중에만 점프 가능하도록.
        if (m_objChar.state == LJObjChar.E_STATE.Moving && m_objChar.deathType == LJObjChar.E_DEATH.Total)
        {
            // The first jump on a real floor (floorNow above -1) closes the booster-start panel
            // that OnReady opened.
            if (GSingletonMono<LJMap>.Inst.floorNow > -1 && GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().isShow)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
            }

            m_objChar.Jump(LJObjChar.E_JUMP.Normal, 1);
        }
    }

    /// <summary>
    /// Starts at 1, so enum value 0 is never considered. A type is added when the data for its
    /// current upgrade level is of Default use and the user's best floor is still below that data's
    /// nLimitFloor. The list can end up empty, and it is passed as is to the gift box table.
    /// </summary>
    public void MakeRandomBoxTable()
    {
        m_listRandomBox.Clear();

        for (int i = 1; i < (int)LJCSVUpgrade.E_TYPE.Total; ++i)
        {
            LJCSVUpgrade.E_TYPE e = (LJCSVUpgrade.E_TYPE)i;
            LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(e, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(e));
            if (data.eUse == LJCSVUpgrade.E_USE.Default && GSingletonMono<LJUserManager>.Inst.totalScore.nFloor < data.nLimitFloor)
            {
                m_listRandomBox.Add(e);
            }
        }

        GSingleton<LJCSVManager>.Inst.giftBox.UpdateRandomTable(m_listRandomBox);
    }

    /// <summary>
    /// Loads the character prefab from Resources, puts it on the Player layer and places it at the
    /// origin of the map's transform. It must come after LJMap.Reset, as in Init, so that it lands
    /// under the fresh map.
    /// </summary>
    public void LoadChar(int nID)
    {
        timeSacle = 1f;

        LJCSVCharacter.S_Data data = GSingleton<LJCSVManager>.Inst.character.GetData(nID);
        GameObject goChar = Object.Instantiate(Resources.Load(data.strPrefab)) as GameObject;

        GCommon.SetLayer(goChar, LayerMask.NameToLayer("Player"));

        m_objChar = goChar.AddComponent<LJObjChar>();
        m_objChar.data = data;
        m_objChar.tmCache.parent = GSingletonMono<LJMap>.Inst.tmCache;
        m_objChar.tmCache.localPosition = Vector3.zero;

        m_objChar.material.enabledRenderer = true;

        // The balloon hangs under the character's transform and starts hidden.
        if (null != (m_goBalloon = Object.Instantiate(Resources.Load("Prefabs/Character/balloon")) as GameObject))
        {
            Transform tm = m_goBalloon.transform;

            tm.parent = m_objChar.tmCache;
            tm.localPosition = Vector3.zero;
            tm.localRotation = Quaternion.identity;

            m_goBalloon.SetActive(false);
        }
    }

    /// <summary>
    /// Builds each mode prop once and keeps it across runs. Later calls only hide the existing
    /// objects again, and Release destroys them.
    /// </summary>
    public void LoadObject()
    {
        // 카멜레온
        if (null == m_objPrussian)
        {
            // The prussian is made only when mode is 0. In any other mode the field stays null,
            // and OnReady then skips the whole prussian intro.
            if( mode == 0 )
            {
                GameObject goEtc = Object.Instantiate(Resources.Load("Prefabs/Character/etc_prussian")) as GameObject;
                if (null != goEtc)
                {
                    m_objPrussian = goEtc.AddComponent<LJObjETCPrussian>();

                    Transform tm = m_objPrussian.transform;

                    tm.parent = GSingletonMono<LJMap>.Inst.tmCache;
                    tm.localPosition = Vector3.zero;
                    tm.localRotation = Quaternion.identity;

                    goEtc.SetActive(false);
                }
            }
        }
        else
        {
            m_objPrussian.gameObject.SetActive(false);
        }

        // 사냥꾼
        if (null == m_objHunt)
        {
            // A hunter exists only when the current play-mode row names a hunter prefab. OnPlay
            // checks for null before using it.
            if (!string.IsNullOrEmpty(m_stCSVPlayMode.strPrefabHunt))
            {
                GameObject goEtc = Object.Instantiate(Resources.Load(m_stCSVPlayMode.strPrefabHunt)) as GameObject;
                if (null != goEtc)
                {
                    m_objHunt = goEtc.AddComponent<LJObjETCHunt>();

                    Transform tm = m_objHunt.transform;

                    tm.parent = GSingletonMono<LJMap>.Inst.tmCache;
                    tm.localPosition = Vector3.zero;
                    tm.localRotation = Quaternion.identity;

                    goEtc.SetActive(false);
                }
            }
        }
        else
        {
            m_objHunt.gameObject.SetActive(false);
        }
		
        // 워프
        if (null == m_objWarp)
        {
            // 황금
            {
                // Sized to E_WARP.Total so that GetWarpObject can index it by enum. Any slot whose
                // prefab fails to load stays null.
                m_objWarp = new LJObjETCWarp[(int)LJCSVItem.E_WARP.Total];

                GameObject goEtc = Object.Instantiate(Resources.Load("Prefabs/BG/larva_bg_pipe_gold")) as GameObject;
                if (null != goEtc)
                {
                    m_objWarp[(int)LJCSVItem.E_WARP.Gold] = goEtc.AddComponent<LJObjETCWarp>();
                    goEtc.transform.parent = GSingletonMono<LJMap>.Inst.tmCache;
                    goEtc.SetActive(false);
                }
            }

            // 녹색
            {
                GameObject goEtc = Object.Instantiate(Resources.Load("Prefabs/BG/larva_bg_pipe_green")) as GameObject;
                if (null != goEtc)
                {
                    m_objWarp[(int)LJCSVItem.E_WARP.Green] = goEtc.AddComponent<LJObjETCWarp>();
                    goEtc.transform.parent = GSingletonMono<LJMap>.Inst.tmCache;
                    goEtc.SetActive(false);
                }
            }

            // 은색
            {
                GameObject goEtc = Object.Instantiate(Resources.Load("Prefabs/BG/larva_bg_pipe_silver")) as GameObject;
                if (null != goEtc)
                {
                    m_objWarp[(int)LJCSVItem.E_WARP.Silver] = goEtc.AddComponent<LJObjETCWarp>();
                    goEtc.transform.parent = GSingletonMono<LJMap>.Inst.tmCache;
                    goEtc.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_objWarp.Length; ++i)
            {
                m_objWarp[i].gameObject.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Same pattern as LoadChar, on the Pet layer. The pet must be loaded before Init(statusItem,
    /// statusUpgrade) for its stats to be added.
    /// </summary>
    public void LoadPet(int nID)
    {
        LJCSVPet.S_Data data = GSingleton<LJCSVManager>.Inst.pet.GetData(nID);
        GameObject goPet = Object.Instantiate(Resources.Load(data.strPrefab)) as GameObject;

        GCommon.SetLayer(goPet, LayerMask.NameToLayer("Pet"));

        m_objPet = goPet.AddComponent<LJObjPet>();
        m_objPet.data = data;
        m_objPet.tmCache.parent = GSingletonMono<LJMap>.Inst.tmCache;
        m_objPet.tmCache.localPosition = Vector3.zero;
    }

    /// <summary>
    /// m_objWarp exists only between LoadObject and Release.
    /// </summary>
    public LJObjETCWarp GetWarpObject(LJCSVItem.E_WARP eWarp)
    {
        return m_objWarp[(int)eWarp];
    }
    #endregion // FUNCTIONS

    #region PRIVATE FUNCTIONS

    /// <summary>
    /// Removes each sound from the manager and clears the field, so the next PlayBGM creates all
    /// three again.
    /// </summary>
    void _ReleasePlayBGM()
    {

        if (null != m_soundBGM)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundBGM);
            m_soundBGM = null;
        }

        if (null != m_soundFeverBGM)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundFeverBGM);
            m_soundFeverBGM = null;
        }

        if (null != m_soundResultBGM)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundResultBGM);
            m_soundResultBGM = null;
        }
    }

    /// <summary>
    /// The pause effect is created by OnResume and stays in place until this runs.
    /// </summary>
    void _ReleasePauseFX()
    {
        if (null != m_stPauseFX)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stPauseFX);
            m_stPauseFX = null;
        }
    }

    void _ReleaseStartFX()
    {
        if (null != m_stStartFX)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stStartFX);
            m_stStartFX = null;
        }
    }

    /// <summary>
    /// Runs once from OnReady and then every Play frame. It does nothing unless a character exists
    /// with deathType Total.
    /// </summary>
    void _UpdatePassive()
    {
        if (null == m_objChar || (null != m_objChar && objChar.deathType != LJObjChar.E_DEATH.Total)) return;

        // 액티브
        // 보호막
        if (0 < shieldPassive)
        {
            // While shield charges remain and a shield buff is active, this return also skips the
            // timers below for that frame. Otherwise one charge is spent per call to grant a
            // shield.
            if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield))
            {
                return;
            }

            GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Shield, m_status.shieldTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().OnBuffAddCB);
            --shieldPassive;
        }

        // The timers accumulate scaled time and restart at 0 when they fire, dropping any
        // overshoot. For example, with a threshold of 10 and a timer at 9.98, a delta of 0.033
        // gives 10.013, the buff is added, and the timer returns to 0. A status value of 0 or less
        // turns that timer off.
        float fDelta = Time.deltaTime * timeSacle;

        // 보호막
        if (0f < m_status.autoShieldTime)
        {
            autoShieldTime += fDelta;
            if (autoShieldTime >= m_status.autoShieldTime)
            {
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Shield, m_status.shieldTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().OnBuffAddCB);
                autoShieldTime = 0f;
            }
        }

        if (0f < m_status.autoSnailTime)
        {
            autoSnailTime += fDelta;
            if (autoSnailTime >= m_status.autoSnailTime)
            {
                // 달팽이 폭탄
                autoSnailTime = 0f;
            }
        }

        if (0f < m_status.autoShadowTime)
        {
            autoShadowTime += fDelta;
            if (autoShadowTime >= m_status.autoShadowTime)
            {
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Shadow, m_status.shadowTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().OnBuffAddCB);
                autoShadowTime = 0f;
            }
        }

        if (0f < m_status.autoMagnetTime)
        {
            autoMagnetTime += fDelta;
            if (autoMagnetTime >= m_status.autoMagnetTime)
            {
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Magnet, m_status.magnetTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().OnBuffAddCB);
                autoMagnetTime = 0f;
            }
        }
    }
    #endregion // PRIVATE FUNCTIONS

    #region STATES

    /// <summary>
    /// The intro sequence: reset the passive timers and charges, start the normal BGM, maybe pick a
    /// rival, wait 0.5 s, run the prussian intro, wait for the rival popup to close, show Ready for
    /// 1.5 s and Fly for 0.5 s, then set the character moving and enter Play. It uses m_objChar
    /// without a check, so Init must have loaded the character.
    /// </summary>
    IEnumerator OnReady(E_STATE eState)
    {
        autoShieldTime = 0f;
        autoSnailTime = 0f;
        autoShadowTime = 0f;
        autoMagnetTime = 0f;

        obstacleIgnore = m_status.obstacleIgnore;
        shieldPassive = m_status.shieldPassive;

        PlayBGM(E_BGM.Normal);

        _UpdatePassive();

        if (null != m_objPrussian)
        {
            m_objPrussian.gameObject.SetActive(true);
        }

        // 라이벌 테스트
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRival>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
        m_isRival = false;
        if( mode == 0 )
        {            
            // The rival needs mode 0, a best floor above 0 for this mode, and a 25-in-100 roll,
            // since 0..24 of 0..99 pass. It also needs a rank of at least 2 with index rank-1
            // present in listRank. For example, rank 3 needs at least three entries.
            if( 0 < GSingletonMono<LJUserManager>.Inst.highScore.GetFloor( mode ) && 25 > Random.Range( 0, 100 ) && 0 < GSingletonMono<LJUserManager>.Inst.rank.nRank - 1 && GSingletonMono<LJUserManager>.Inst.rank.listRank.Count > GSingletonMono<LJUserManager>.Inst.rank.nRank - 1 )
            {
                m_isRival = true;

                GSingletonMono<GUIManager>.Inst.Get<LJUIRival>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
                GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRival>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
            }
        }


        yield return new WaitForSeconds(0.5f);
        if (null != m_objPrussian)
        {
            // In tutorial step 1 the prussian is not told to act; the code only waits until its
            // motion leaves Dead. Either way, the loop below holds until the prussian object is
            // deactivated, and only then releases the tutorial wait.
            if (GSingletonMono<LJTutorialManager>.Inst.currentID == 1)
            {
                while (LJObjETCPrussian.E_MOTION.Dead == m_objPrussian.motion)
                {
                    yield return null;
                }
            }
            else
            {
                m_objPrussian.motion = LJObjETCPrussian.E_MOTION.Action;
            }

            m_objChar.motion = LJObjChar.E_MOTION.Action;

            while (m_objPrussian.gameObject.activeSelf)
            {
                yield return null;
            }

            GSingletonMono<LJTutorialManager>.Inst.wait = false;
        }

        yield return null;
        while (GSingletonMono<GUIManager>.Inst.Get<LJUIRival>().isShow)
        {
            yield return null;
        }

        GSingletonMono<GUIManager>.Inst.Get<LJUITextReady>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        yield return new WaitForSeconds(1.5f);

        GSingletonMono<GUIManager>.Inst.Get<LJUITextFly>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        yield return new WaitForSeconds(0.5f);

        m_objChar.state = LJObjChar.E_STATE.Moving;

        state = E_STATE.Play;

        
        // Modes 0 and 1 get the Start booster panel, and modes 2 and up get the Warp panel.
        if ( GSingletonMono<LJStageManager>.Inst.mode < 2 )
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().eState = LJUIIngameBoosterStart.E_STATE.Start;
        }
        else
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().eState = LJUIIngameBoosterStart.E_STATE.Warp;
        }
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
    }

    /// <summary>
    /// Loops once per frame for as long as the state stays Play. The countdown and hunter logic
    /// need timeStart and no final fever, while floor loading and passives run on every frame.
    /// </summary>
    IEnumerator OnPlay(E_STATE eState)
    {
        float fHuntTime = 0f;

        while (fsm.IsEqualState(eState))
        {
            float fDeltaTime = Time.deltaTime * timeSacle;

            if( !m_objChar.isUseFinalFever && m_IsTimeStart )
            {
                // Time drains only while the character is alive. Once it reaches 0 or below, the
                // character is marked for death instead of being killed here.
                if( 0f < playLeftTime && null != m_objChar && m_objChar.deathType == LJObjChar.E_DEATH.Total )
                {
                    playLeftTime -= fDeltaTime;

                    // The check sits inside the branch above, so deathReserve is set only on the
                    // frame the time runs out.
                    if( 0f >= playLeftTime )
                    {
                        m_objChar.deathReserve = true;
                    }
                }

                if( null != m_objChar && null != m_objHunt )
                {
                    // The hunter is only considered from floor 5 up.
                    if( 5 <= GSingletonMono<LJMap>.Inst.floorNow )
                    {
                        if( m_objChar.state == LJObjChar.E_STATE.Moving )
                        {
                            if( !GSingletonMono<LJBuffManager>.Inst.HasBuff( LJCSVUpgrade.E_TYPE.Giant ) )
                            {
                                if( !m_objHunt.gameObject.activeSelf )
                                {
                                    fHuntTime += fDeltaTime;

                                    // The timer counts scaled time while the hunter is inactive,
                                    // so about 90 frames at 60 fps and scale 1 bring the hunter
                                    // and the hurry-up text. The timer is not reset when the
                                    // hunter spawns, but it stops growing while the hunter is
                                    // active.
                                    if( 1.5f <= fHuntTime )
                                    {
                                        GSingletonMono<GUIManager>.Inst.Get<LJUITextHurryup>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                                        m_objHunt.gameObject.SetActive(true);
                                        m_objHunt.state = LJObjETCHunt.E_STATE.Respawn;
                                    }
                                }
                            }
                            else
                            {
                                // A Giant buff dismisses an active hunter and restarts the wait,
                                // unless the hunter is already being destroyed or the character is
                                // dead.
                                if( null != m_objHunt && m_objHunt.state != LJObjETCHunt.E_STATE.Destroy && m_objChar.state != LJObjChar.E_STATE.Death )
                                {
                                    if( m_objHunt.gameObject.activeSelf )
                                    {
                                        m_objHunt.state = LJObjETCHunt.E_STATE.Destroy;
                                        GSingletonMono<GUIManager>.Inst.Get<LJUITextHurryup>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
                                    }
                                }
                                
                                fHuntTime = 0f;
                            }
                        }
                        else
                        {
                            // Same dismissal when the character stops moving, so the 1.5 s wait
                            // starts over once it moves again.
                            if( null != m_objHunt && m_objHunt.state != LJObjETCHunt.E_STATE.Destroy && m_objChar.state != LJObjChar.E_STATE.Death )
                            {                            
                                if ( m_objHunt.gameObject.activeSelf )
                                {
                                    m_objHunt.state = LJObjETCHunt.E_STATE.Destroy;
                                    GSingletonMono<GUIManager>.Inst.Get<LJUITextHurryup>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
                                }
                            }

                            fHuntTime = 0f;
                           
                        }
                    }
                }
            }

            GSingletonMono<LJMap>.Inst.LoadFloor(0);
            _UpdatePassive();

            yield return null;
        }
    }

    IEnumerator OnGameOver(E_STATE eState)
    {
        PlayBGM(E_BGM.Result);

        // The run ends for good if final fever was used, or if this is mode 1 with leftTime 0 and
        // no FinalFever items left. Anything else shows the relay popup. leftTime is the cached
        // value described at its property.
        if( GSingletonMono<LJStageManager>.Inst.objChar.isUseFinalFever || (GSingletonMono<LJStageManager>.Inst.mode == 1 && GSingletonMono<LJStageManager>.Inst.leftTime == 0 && GSingletonMono<LJUserManager>.Inst.GetItemAmount(GSingleton<LJCSVManager>.Inst.item.GetID(LJCSVItem.E_TYPE.FinalFever)) == 0))
        {
            // The result screen type is picked in priority order: a floor above this mode's best
            // wins, then a completed challenge, then a random box picked up, then the plain
            // result.
            if( GSingletonMono<LJMap>.Inst.floorNow > GSingletonMono<LJUserManager>.Inst.highScore.GetFloor( GSingletonMono<LJStageManager>.Inst.mode ) )
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.NewRecord;
            }
            else if( GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.ChallengeComplete;
            }
            else if( isGetRandomBox )
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.OpenRandomBox;
            }
            else
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
            }
        }
        else
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        }

        // Idles until another caller changes the state, for example to Revive.
        while (fsm.IsEqualState(eState))
        {

            yield return null;
        }
    }

    /// <summary>
    /// Switches the music back, revives the character, waits one frame and resumes Play.
    /// </summary>
    IEnumerator OnRevive(E_STATE eState)
    {
        PlayBGM(E_BGM.Normal);

        m_objChar.Revive();

        yield return null;

        state = E_STATE.Play;
    }

    IEnumerator OnResume(E_STATE eState)
    {
        // Plays the pause effect at the character and returns to Play only after it finishes. The
        // effect handle stays in m_stPauseFX until Reset releases it.
        m_stPauseFX = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_UI_Pause", m_objChar.tmCache);
        while ( m_stPauseFX.isPlaying )
        {
            yield return null;
        }

        state = E_STATE.Play;
    }

    #endregion // STATES

    #region OTHER FUNCTION

    /// <summary>
    /// True only on the exact scheduled floor, and never below 50, which matches the lowest floor a
    /// reset can pick. The schedule moves only when UpdateFruit is called.
    /// </summary>
    public bool IsCreateFruitItem( int nFloorID )
    {
        if( nFloorID < 50 )
        {
            return false;
        }

        if( m_nCreateFruitFloorID == nFloorID )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule with the random box schedule, whose lowest possible floor is 100.
    /// </summary>
    public bool IsCreateRandomBox( int nFloorID )
    {
        if( nFloorID < 100 )
        {
            return false;
        }

        if( m_nCreateRandomBoxFloorID == nFloorID )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule with the mega jump schedule, whose lowest possible floor is 50.
    /// </summary>
    public bool IsCreateMegaJump( int nFloorID )
    {
        if( nFloorID < 50 )
        {
            return false;
        }

        if( m_nCreateMegaJumpFloorID == nFloorID )
        {
            return true;
        }

        return false;
    }

    #endregion
}
