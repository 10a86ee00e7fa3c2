/*
 * Drives the player character: a state machine with Ready, Moving, Drop, Jump, DeathWait and Death
 * states picks, each frame, the handler that moves the character. Moving walks along the current
 * ground, sweeping the collider for obstacles, items and walls and turning around at walls. Jump
 * and Drop follow an arc from GMath.GetJumpPos toward a target floor until a ray toward the ground
 * finds a surface, which lands the character back into Moving. Obstacle contacts go through
 * SetHit, which weighs active buffs and either survives the hit or picks a death type and enters
 * Death; the death handlers animate until DeathWait declares game over. Map, camera, buffs,
 * particles, sounds and UI are shared through GSingletonMono singletons, and warping runs as a
 * coroutine that chains two warp jumps around a screen fade.
 */
using System;
using System.Collections;
using UnityEngine;



/// <summary>
/// tmCache, colliderCast, g_nLayerMask, cameraDot, cameraDistance and material are not declared in
/// this class and are used here as inherited members.
/// </summary>
public class LJObjChar : LJObject
{
    #region DEFINE
    // Variable
    private const float GROUND_LOCAL_Y  = 0.01f;
    #endregion



    #region MEMBER VARIABLE
    // Character
    private LJCSVCharacter.S_Data           m_stData;
    /// <summary>
    /// Built on first access by the fsm property, so code may read state at any time without an
    /// explicit setup call.
    /// </summary>
    private GFSM<E_STATE>                   m_fsm               = null;

    // Game
    private Collider                        m_colliderWall      = null;

    // Reference
    private Animator[]                      m_aniamtor          = null;
    private LJCharNearCollider              m_nearCollider      = null;
    private LJFever                         m_fever             = null;
    private Transform                       m_tmShieldFX        = null;

    // Game
    private float                           m_fDir              =   1.0f;
    /// <summary>
    /// Current run speed, ramped each moving frame by m_fStartSpeedDelay times the scaled delta and
    /// capped at data.fSpeed; OnMovingEnter and _FlipDir restart it from a low value.
    /// </summary>
    private float                           m_fSpeed            =   0.0f;
    private float                           m_fStartSpeedDelay  =   0.0f;

    // Jump
    private Vector3                         m_vOldJumpPos       = Vector3.zero;
    /// <summary>
    /// Local position of the ground the character stands on; jump heights are measured from it to
    /// the target floor.
    /// </summary>
    private Vector3                         m_vGroundNowPos     = Vector3.zero;
    /// <summary>
    /// Passed by reference to GMath.GetJumpPos. OnJumpUpdate treats a negative value as the
    /// descending half of the arc.
    /// </summary>
    private float                           m_fJumpPower        =   0.0f;
    private float                           m_fJumpSpeed        =   1.0f;
    private float                           m_fJumpMaxHeight    =   0.0f;

    /// <summary>
    /// Camera-local height. Below it, or while falling, the camera scrolls by 1/5.5 of the
    /// character's movement; at or above it while rising, it scrolls by the full movement.
    /// </summary>
    private float                           m_fHighLimit        =   0.0f;
    /// <summary>
    /// While positive, OnJumpUpdate only counts it down and the jump stays frozen in place.
    /// </summary>
    private float                           m_fStarJumpStopTime =   0.0f;
    /// <summary>
    /// Pause before a sideways collision death begins to slide, counted down in OnDeathUpdate.
    /// </summary>
    private float                           m_fHitStopTime      =   0.0f;

    // Particle
    private GParticleManager.S_Data         m_stParticleJump    =   null;
    private GParticleManager.S_Data         m_stParticleDeathUp =   null;

    // Status
    private E_MODEL                         m_eModel            = E_MODEL.Total;
    private E_MOTION                        m_eMotion           = E_MOTION.Total;
    private E_JUMP                          m_eJump             = E_JUMP.Total;
    private E_DEATH                         m_eDeathType        = E_DEATH.Total;

    /// <summary>
    /// Floor on which the character died. Zero keeps the floor-drop death check in Update armed;
    /// Revive sets it back to zero.
    /// </summary>
    private int                             m_nDeathFloor       = 0;

	// Run
	private GParticleManager.S_Data         m_stParticleRunFX   =   null;
    private GSound                          m_soundRun          = null;
    /// <summary>
    /// 0 outside fever and 1 during fever. It indexes data.stFX for effects and sounds and selects
    /// the fever models in the model setter.
    /// </summary>
    private int                             m_nSelFever         = 0;
    #endregion



    #region MEMBER PROPERTY
    // Overrides : LJObject
    public override E_OBJ_TYPE objType
    {
        get    { return E_OBJ_TYPE.Character; }
    }

    public override float destroyDistance
    {
        get    { return float.MaxValue; }
    }

    // Character
    public LJCSVCharacter.S_Data data
    {
        get
        {
            return  m_stData;
        }

        set
        {
            m_stData        = value;
            // Reads m_aniamtor, so data must be assigned after Awake has filled the animator
            // array.
            m_tmShieldFX    = m_aniamtor[3].transform.FindChild(m_stData.strShieldFXParent);
        }
    }

    public GFSM<E_STATE> fsm
    {
        get
        {
            // Each registered state has matching On<State>Enter, Update and Exit methods further
            // down in this class.
            if(null == m_fsm)
            {
                m_fsm   = new GFSM<E_STATE>();
                m_fsm.AddState(this, E_STATE.Ready);
                m_fsm.AddState(this, E_STATE.Moving);
                m_fsm.AddState(this, E_STATE.Drop);
                m_fsm.AddState(this, E_STATE.Jump);
                m_fsm.AddState(this, E_STATE.DeathWait);
                m_fsm.AddState(this, E_STATE.Death);
            }

            return m_fsm;
        }
    }

    public E_STATE state
    {
        get
        {
            return  fsm.state;
        }

        set
        {
			// While the machine is in Death with a death type set, only Death or DeathWait may be
			// assigned and other values are ignored. Death type Up is exempt, which lets
			// OnDeathEnter start the DeathFire jump out of Death. The guard checks fsm.state, so
			// from DeathWait any state may be assigned.
			if( m_eDeathType != E_DEATH.Total &&
				fsm.state == E_STATE.Death && value != E_STATE.Death && value != E_STATE.DeathWait && m_eDeathType != E_DEATH.Up )
			{
				return;
			}

            fsm.state   = value;
        }
    }

    // Reference
    public LJCharNearCollider nearCollider
    {
        get
        {
            if(null == m_nearCollider)
            {
                // When the child is absent the field stays null and the search repeats on the next
                // access.
                Transform   tmNear  = tmCache.FindChild("Collider_Near");

                if(null != tmNear)
                {
                    // Reuses an existing LJCharNearCollider on the child and adds one only if none
                    // is attached.
                    if(null == (m_nearCollider = tmNear.GetComponent<LJCharNearCollider>()))
                    {
                        m_nearCollider  = tmNear.gameObject.AddComponent<LJCharNearCollider>();
                    }
                }
            }

            return  m_nearCollider;
        }
    }

    public LJFever fever
    {
        get
        {
            if(null == m_fever)
            {
                // Adds a new LJFever component on first access instead of looking one up, and
                // caches it for later calls.
                m_fever = gameObject.AddComponent<LJFever>();
            }

            return  m_fever;
        }
    }

    public Transform tmShieldFX
    {
        get
        {
            return  m_tmShieldFX;
        }
    }

    // Status

    public E_JUMP jump
    {
        get
        {
            return  m_eJump;
        }
    }

    public E_DEATH deathType
    {
        get
        {
            return  m_eDeathType;
        }

        set
        {
            m_eDeathType    = value;
        }
    }
    
    public bool isCheckObstacle
    {
        get
        {
            // Stage invincibility overrides every state. Of the remaining states, only Moving, or
            // a Normal jump or any jump under the Giant buff, reports true; Drop reaches the final
            // false.
            if(GSingletonMono<LJStageManager>.Inst.isInvincibility)
            {
                return  false;
            }

            switch(state)
            {
                case E_STATE.Ready:
                    return  false;

                case E_STATE.Moving:
                    return  true;

                case E_STATE.Jump:
                    if(E_JUMP.Normal == m_eJump || GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
                    {
                        return  true;
                    }

                    return      false;

                case E_STATE.DeathWait:
                    return  false;

                case E_STATE.Death:
                    return  false;
            }

            return  false;
        }
    }

    public E_MODEL model
    {
        get
        {
            return      m_eModel;
        }

        set
        {
            // The requested value is only used outside fever when neither Shield nor Shadow is
            // active. During fever the model always comes from data: Shield gives
            // nModelFeverShield, Shadow gives nModelFeverShadow, anything else gives
            // nModelFeverNormal. Outside fever, Shield forces Ball and Shadow forces Ghost. For
            // example, assigning Glass while Shield is active and not in fever yields Ball.
            int nNormal = (int)value;

            if(1 == m_nSelFever)
            {
                int nBuff   = (int)GSingletonMono<LJBuffManager>.Inst.GetBuffType();

                switch(nBuff)
                {
                    case (int)LJCSVUpgrade.E_TYPE.Shield:
                        nNormal = m_stData.nModelFeverShield;
                        break;

                    case (int)LJCSVUpgrade.E_TYPE.Shadow:
                        nNormal = m_stData.nModelFeverShadow;
                        break;

                    default:
                        nNormal = m_stData.nModelFeverNormal;
                        break;
                }
            }
            else
            {
                int nBuff   = (int)GSingletonMono<LJBuffManager>.Inst.GetBuffType();

                switch(nBuff)
                {
                    case (int)LJCSVUpgrade.E_TYPE.Shield:
                        nNormal = (int)E_MODEL.Ball;
                        break;
                    
                    case (int)LJCSVUpgrade.E_TYPE.Shadow:
                        nNormal = (int)E_MODEL.Ghost;
                        break;
                    
                    default:
                        break;
                }
            }

            E_MODEL check   = (E_MODEL)nNormal;

			// Only a change toggles objects. m_eModel starts at Total, so the first assignment
			// always activates exactly one animator.
			if( m_eModel != check )
	        {
	            m_eModel    = check;

	            // Enables the child animator at the chosen index and disables all others, so only
	            // one model is visible.
	            for(int i = 0; i < m_aniamtor.Length; ++i)
	            {
	                if(i == nNormal)
	                {
	                    m_aniamtor[i].gameObject.SetActive(true);
	                }
	                else
	                {
	                    m_aniamtor[i].gameObject.SetActive(false);
	                }
	            }
	        }
        }
    }

    public E_MOTION motion
    {
        get
        {
            return  m_eMotion;
        }

        set
        {
			// Triggers fire only when the motion changes, so assigning the same motion twice does
			// not replay it. The animator of the current model is used, so model must be set
			// before motion when both change.
			if( m_eMotion != value )
	        {
	            int nModel  = (int)m_eModel;
	            m_eMotion   = value;

	            switch(m_eMotion)
	            {
	                case E_MOTION.Ready:
	                    m_aniamtor[nModel].SetTrigger("Ready");
	                    break;

	                case E_MOTION.ReadyAction:
	                    m_aniamtor[nModel].SetTrigger("ReadyAction");
	                    break;

	                case E_MOTION.Jump:
	                    // Clears a pending Ready trigger so it cannot fire after the jump
	                    // animation starts. The JumpType integer then picks the variant: 0 for
	                    // normal, 1 for special, 2 for turn.
	                    m_aniamtor[nModel].ResetTrigger("Ready");
	                    m_aniamtor[nModel].SetTrigger("Jump");
	                    m_aniamtor[nModel].SetInteger("JumpType", 0);
	                    break;

	                case E_MOTION.JumpSP:
	                    m_aniamtor[nModel].ResetTrigger("Ready");
	                    m_aniamtor[nModel].SetTrigger("Jump");
	                    m_aniamtor[nModel].SetInteger("JumpType", 1);
	                    break;

	                case E_MOTION.JumpTurn:
	                    m_aniamtor[nModel].ResetTrigger("Ready");
	                    m_aniamtor[nModel].SetTrigger("Jump");
	                    m_aniamtor[nModel].SetInteger("JumpType", 2);
	                    // Effect and sound are taken from the set matching the current fever
	                    // selection.
	                    GSingletonMono<GParticleManager>.Inst.Add(data.stFX[m_nSelFever].strEffectJumpTurn, tmCache);
						GSingletonMono<GSoundManager>.Inst.Add(data.stFX[m_nSelFever].strSoundJumpTurn, false, tmCache);
	                    break;

	                case E_MOTION.Death:
	                    m_aniamtor[nModel].SetTrigger("Death");
	                    break;

	                case E_MOTION.Action:
	                    m_aniamtor[nModel].SetTrigger("Action"); 
	                    break;
	            }
	        }
        }
    }

    /// <summary>
    /// Becomes true on the first frame of a jump's descent, so the descent setup in OnJumpUpdate
    /// runs once per jump.
    /// </summary>
    private bool    m_IsLandingGround   = false;

    public float fStarJumpStopTime
    {
        get
        {
            return  m_fStarJumpStopTime;
        }

        set
        {
            m_fStarJumpStopTime = value;
        }
    }

    private bool    m_IsJumpShake   = false;

    public bool isJumpShake
    {
        get
        {
            return  m_IsJumpShake;
        }

        set
        {
            m_IsJumpShake   = value;
        }
    }
    #endregion



    #region Variable
    /// <summary>
    /// Holds the warp target floor as a GCryptValue, which both the getter and the setter create on
    /// first use.
    /// </summary>
    private GCryptValue<int>    m_cvWarpFloor       =   null;
    #endregion



    #region Property
    public int warpFloor
    {
        get
        {
            if(null == m_cvWarpFloor)
            {
                m_cvWarpFloor   = new GCryptValue<int>();
            }

            return  m_cvWarpFloor.value;
        }

        set
        {
            if(null == m_cvWarpFloor)
            {
                m_cvWarpFloor   = new GCryptValue<int>();
            }

            m_cvWarpFloor.value = value;
        }
    }
    #endregion  // Property



    #region Variable
    /// <summary>
    /// Non-null while OnWarp runs. Update skips the floor-drop death check during that time, and
    /// OnDisable and Warp stop it.
    /// </summary>
    private Coroutine       m_coroutineWarp =   null;
    private LJObjETCWarp    m_objWarp       =   null;
    #endregion  // Variable



    #region Variable
    /// <summary>
    /// Set by OnFeverEnd after the final fever. Update consumes it the next time the character is
    /// in Moving.
    /// </summary>
    private bool        m_IsDeathReserve    =   false;
    #endregion  // Variable



    #region Property
    public bool deathReserve
    {
        get { return m_IsDeathReserve; }
        set { m_IsDeathReserve = value; }
    }
    #endregion  // Property

    #region Variable
    /// <summary>
    /// Set by a Super jump; OnJumpExit then zeroes the stage's sp and clears it.
    /// </summary>
    private bool    m_IsResetSP =   false;

    // Last Revival
    private bool    m_isUseFinalFever   = false;
    #endregion  // Variable



    #region Property
    public bool isUseFinalFever
    {
        get { return m_isUseFinalFever; }
        set
        {
            m_isUseFinalFever   = value;
        }
    }

    public float dir
    {
        get { return m_fDir; }
    }
    #endregion    
    #region Method
    // MonoBehaviour
    void Start()
    {
        // Reads the character through the stage manager's objChar rather than this, then enters
        // Ready.
        GSingletonMono<LJStageManager>.Inst.objChar.fever.scaleRate = data.fFeverScaleRate;
        state   = E_STATE.Ready;
    }

    public override void Awake()
    {
        base.Awake();

        // Animator order here decides which index the model and motion setters drive.
        m_aniamtor  = GetComponentsInChildren<Animator>();
    }

    public override void Update()
    {
        base.Update();

        // 이동 중일 때, 던전에서 탈주 버튼 눌렀다면 지정된 데스 타입으로 죽음.
        if (true == m_IsDeathReserve && state == E_STATE.Moving)
        {
            m_eDeathType    = E_DEATH.DeathJumpEnd;
            state           = E_STATE.Death;

            m_IsDeathReserve    = false;
        }


        // Runs the handler of the current state after any forced death above has been applied.
        fsm.Update();

        // Floor-drop death fires when no revive or warp jump is under way, no warp coroutine runs,
        // the inherited cameraDot is negative and cameraDistance exceeds 10. Storing the current
        // floor in m_nDeathFloor disarms the check until Revive clears it, unless the current
        // floor is 0.
        if(E_JUMP.Revive != m_eJump && E_JUMP.Warp != m_eJump && null == m_coroutineWarp &&
           0.0f > cameraDot && 10.0f < cameraDistance && 0 == m_nDeathFloor)
        {
            m_eDeathType    = E_DEATH.FloorDrop;
            state           = E_STATE.Death;

            m_nDeathFloor       = GSingletonMono<LJMap>.Inst.floorNow;
        }
    }

    void OnEnable()
    {
        // Resets the state machine, hides the near collider and restores the default model and the
        // 180 degree facing used at the start of a run.
        fsm.Reset();

        nearCollider.enabled    = false;
        model                   = E_MODEL.Normal;

        tmCache.localRotation   = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
    }

    void OnDisable()
    {
        // Returns pooled particles and sounds and stops a running warp, so a disabled character
        // leaves nothing playing.
        _ReleaseFXDeathUp();
        _ReleaseFXSPJump();
        _ReleaseFXRun();

        if(null != m_coroutineWarp)
        {
            StopCoroutine(m_coroutineWarp);
            m_coroutineWarp = null;
        }

        m_objWarp   = null;
    }

    // Override : LJObject
    public bool Jump(E_JUMP eJump, int nIncFloor)
    {
		// No new jump may start while a StartDash jump is active; m_eJump returns to Total only in
		// OnJumpExit. Returns false in that case.
		if( m_eJump == E_JUMP.StartDash )
		{
			return	false;
		}

		_ReleaseFXSPJump();

        switch(eJump)
        {
            // Normal jump: speed 1.2 and a camera high limit of 3.5 in Play mode, 4.65 otherwise.
            // The effect is detached from the character so it stays where the jump began.
            case E_JUMP.Normal:
                m_fJumpSpeed    = 1.2f;

                if(LJStageManager.E_MODE.Play == GSingletonMono<LJStageManager>.Inst.mode)
                {
                    m_fHighLimit    = 3.5f;
                }
                else
                {
                    m_fHighLimit    = 4.65f;
                }

                GSingletonMono<GParticleManager>.Inst.Add(data.stFX[m_nSelFever].strEffectJumpNormal, tmCache).go.transform.parent    = null;
                GSingletonMono<GSoundManager>.Inst.Add(data.stFX[m_nSelFever].strSoundJumpNormal, false, tmCache);

                // Spring raises the speed to 1.2 * 1.4 = 1.68 and adds the status' normal-jump
                // floors to the target.
                if(GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Spring))
                {
                    m_fJumpSpeed    *= 1.4f;
                    nIncFloor       += GSingletonMono<LJStageManager>.Inst.status.jumpNormalFloor;
                }

                break;

            case E_JUMP.Super:
                // A Super jump may start only from no jump or during a Normal jump; any other jump
                // in progress returns false.
                if(E_JUMP.Total != m_eJump && E_JUMP.Normal != m_eJump)
                {
                    return  false;
                }

                m_fJumpSpeed    = 1.8f;
                m_fHighLimit    = 4.8f;

                _ReleaseFXSPJump();
                m_stParticleJump    = GSingletonMono<GParticleManager>.Inst.Add(data.stFX[m_nSelFever].strEffectJumpSP, tmCache);
                GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Jump_Giant", tmCache).go.transform.parent  = null;
                
                motion      = E_MOTION.JumpSP;
                m_IsResetSP = true;

                GSingletonMono<GSoundManager>.Inst.Add(data.stFX[m_nSelFever].strSoundJumpSuper);
                // Floors are added in this order: status super floors, then Spring's normal
                // floors, then the whole count doubles under Giant. For example, with nIncFloor 1,
                // jumpSuperFloor 3, no Spring and Giant, the target is (1 + 3) * 2 = 8 floors up.
                nIncFloor   += GSingletonMono<LJStageManager>.Inst.status.jumpSuperFloor;

                if(GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Spring))
                {
                    m_fJumpSpeed    *= 1.4f;
                    nIncFloor       += GSingletonMono<LJStageManager>.Inst.status.jumpNormalFloor;
                }

                if(GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
                {
                    nIncFloor   *= 2;
                }

                GSingletonMono<GUIManager>.Inst.Get<LJUITextSuperJump>().Show(true, GUIBase.E_SHOW_TYPE.Hide);

                // 패시브 골드 증가
                if(0 < GSingletonMono<LJStageManager>.Inst.status.jumpSuperGold)
                {
                    LJUITextGold    txtGold = (LJUITextGold)GSingletonMono<GUIManager>.Inst.GetPool<LJUITextGold>(true, GUIBase.E_SHOW_TYPE.Default);
                    txtGold.uiWorldToScreen.vLocal      = tmCache.position;
                    txtGold.uiWorldToScreen.goTarget    = gameObject;
                    txtGold.Show(true, GUIBase.E_SHOW_TYPE.Hide);

                    GSingletonMono<LJStageManager>.Inst.gold    += GSingletonMono<LJStageManager>.Inst.status.jumpSuperGold;
                }
                break;

            // Star jumps have no check on the jump already in progress and use speed 2.2 with a
            // high limit of 4.0.
            case E_JUMP.Star:
                m_fJumpSpeed    = 2.2f;
                m_fHighLimit    = 4.0f;

                m_stParticleJump    = GSingletonMono<GParticleManager>.Inst.Add(data.stFX[m_nSelFever].strEffectJumpMega, tmCache);
				GSingletonMono<GSoundManager>.Inst.Add(data.stFX[m_nSelFever].strSoundJumpMega);
                nIncFloor   += GSingletonMono<LJStageManager>.Inst.status.jumpMegaFloor;

                GSingletonMono<GUIManager>.Inst.Get<LJUITextMegaJump>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                break;

            case E_JUMP.StartDash:
                m_fJumpSpeed    = 3.0f;
                m_fHighLimit    = 4.75f;

                m_stParticleJump    = GSingletonMono<GParticleManager>.Inst.Add(data.strEffectStartDash, tmCache);
				GSingletonMono<GSoundManager>.Inst.Add(data.strSoundJumpStartDash);
                break;

            case E_JUMP.LastDash:
                m_fJumpSpeed    = 2.0f;
                m_fHighLimit    = 5.05f;

                m_stParticleJump    = GSingletonMono<GParticleManager>.Inst.Add(data.strEffectLastDash, tmCache);
				GSingletonMono<GSoundManager>.Inst.Add(data.strSoundJumpLastDash);
                break;

            case E_JUMP.FeverDash:
                m_fJumpSpeed    = 2.0f;
                m_fHighLimit    = 4.8f;
                break;



            // Death jump skips the floor lookup below: it rises straight up with a fixed height
            // and power of 1.5.
            case E_JUMP.Death:
                GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = Vector3.up;

                m_fJumpMaxHeight        = 1.5f;
                m_fJumpPower            = m_fJumpMaxHeight;
                break;

            case E_JUMP.DeathFire:
                GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = Vector3.up;

                m_fJumpSpeed        = 1.8f;
                m_fHighLimit        = 4.8f;
                break;

            case E_JUMP.Revive:
                m_fJumpSpeed    = 2.2f;
                m_fHighLimit    = 4.0f;

				GSingletonMono<GSoundManager>.Inst.Add(data.strSoundJumpRevive);
                m_stParticleJump    = GSingletonMono<GParticleManager>.Inst.Add(data.strEffectJumpRevive, tmCache);

                // The revival text is suppressed when the revive comes from the final fever.
                if(false == isUseFinalFever)
                {
                    GSingletonMono<GUIManager>.Inst.Get<LJUITextRevival>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                }
                break;
        }

        if(eJump != E_JUMP.Death)
        {
            int     nFloor  = 0;
            // Looks for ground nIncFloor floors above the current one; nFloor comes back as -1
            // when none is found.
            Vector3 vFloor  = GSingletonMono<LJMap>.Inst.FindGroundPos(GSingletonMono<LJMap>.Inst.floorNow + nIncFloor, tmCache.localPosition, out nFloor);

            if(-1 != nFloor)
            {
                // Jump height is the distance from the current ground to the target ground plus
                // 0.2. For example, a target 5 units away gives a height and starting power of
                // 5.2.
                Vector3 vDist   = vFloor - m_vGroundNowPos;
                float   fDist   = vDist.magnitude;

                #region DEBUG
                // A jump from rest records where it began. A jump started mid-air, such as a Super
                // during a Normal jump, subtracts the distance already covered since that point,
                // so a target 6 away after 2 units of travel gives 6 - 2 + 0.2 = 4.2.
                if (E_JUMP.Total == m_eJump)
                {
                    m_vOldJumpPos = tmCache.localPosition;
                }
                else
                {
                    fDist   -= (tmCache.localPosition - m_vOldJumpPos).magnitude;
                }
                #endregion  // DEBUG

                // The camera scrolls along the straight line toward the target ground.
                GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = vDist.normalized;
                m_fJumpMaxHeight        = fDist + 0.2f;

                m_fJumpPower    = m_fJumpMaxHeight;
            }
            else
            {
                // With no ground found, the jump goes straight up with a fixed height of 1.2.
                GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = Vector3.up;

                m_fJumpMaxHeight        = 1.2f;
                m_fJumpPower            = m_fJumpMaxHeight;
            }
        }
        else
        {
            GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = Vector3.up;
        }

        // Returns true even when the state guard ignores the Jump assignment.
        m_eJump     = eJump;
        state       = E_STATE.Jump;

        return  true;
    }

    public void JumpWarp(int nStartFloor, int nEndFloor)
    {
        // Warp jumps use speed 1.0 and a high limit of 0, so while rising the camera follows the
        // full movement unless the camera-local height is negative.
        m_fJumpSpeed = 1.0f;
        m_fHighLimit = 0.0f;

        GSingletonMono<GSoundManager>.Inst.Add(data.strSoundJumpWarp);
        _ReleaseFXSPJump();
        m_stParticleJump        = GSingletonMono<GParticleManager>.Inst.Add(data.strEffectJumpWarp, tmCache);

        m_vGroundNowPos = GSingletonMono<LJMap>.Inst.FindGroundPos(nStartFloor, 0);

        // If the character is not on the start floor, it is first teleported to that floor's
        // ground.
        if(GSingletonMono<LJMap>.Inst.floorNow != nStartFloor)
        {
            tmCache.localPosition   = m_vGroundNowPos;
        }

        int     nFloor  = 0;
        Vector3 vFloor  = GSingletonMono<LJMap>.Inst.FindGroundPos(nEndFloor, tmCache.localPosition, out nFloor);

        // When the end floor has no ground, the height and power of the previous jump are kept.
        if(-1 != nFloor)
        {
            Vector3 vDist   = vFloor - m_vGroundNowPos;
            float   fDist   = vDist.magnitude;
            m_vOldJumpPos      = tmCache.localPosition;

            GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = vDist.normalized;
            m_fJumpMaxHeight        = fDist + 0.2f;

            m_fJumpPower    = m_fJumpMaxHeight;
        }

        m_eJump     = E_JUMP.Warp;
        state       = E_STATE.Jump;
    }

    public void Warp(int nWarpFloor, LJCSVItem.E_WARP eWarp)
    {
        // Restarts the warp from the beginning if one is already running.
        if(null != m_coroutineWarp)
        {
            StopCoroutine(m_coroutineWarp);
        }

        m_objWarp       = GSingletonMono<LJStageManager>.Inst.GetWarpObject(eWarp);
        warpFloor       = nWarpFloor;
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().eState    = LJUIIngameBoosterStart.E_STATE.Warp;
        m_coroutineWarp = StartCoroutine(OnWarp());
    }

    public void Landing(Vector3 vPos)
    {
        Vector3         vHit    = Vector3.zero;
        // A zero check height starts the downward ray at vPos itself; when no ground is found the
        // character is left unchanged.
        LJObjMapGround  ground  = _FindGroundPos(out vHit, vPos, Vector3.down, 0.0f);

        if(null != ground)
        {
            _LandingGround(ground, vHit);
        }
    }

    public bool SetHit(Collider col, Vector3 vHitPos)
    {
        // Returns true only when the hit kills the character; every survived or ignored contact
        // returns false. Checks run in order: dead, not checking obstacles, not an obstacle,
        // buffs, then the death itself.
        bool    ck  = true;

		if( state == E_STATE.Death )
        {
            return  false;
        }

        if(false == isCheckObstacle)
        {
            return  false;
        }

        LJObjObstacle   obj = LJObjObstacle.GetObjObstacle(col);
        if(null == obj)
        {
            return  false;
        }

        bool    isNotDie    = false;

        #region 장애물 상대에 따라 패배 여부 확인
        // Giant survives every obstacle and skips the floor, buff and shield checks below.
        if(GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            isNotDie    = true;
        }
        else
        {
            // Obstacles on another floor are ignored, except moving-floor obstacles without
            // Spring, which count wherever they are.
            if(E_OBJ_TYPE.ObstacleMoveFloor != obj.objType || E_OBJ_TYPE.ObstacleMoveFloor == obj.objType && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Spring))
            {
                if(GSingletonMono<LJMap>.Inst.floorNow != obj.floorID)
                {
                    return  false;
                }
            }
            
            // ck is true here, so the second term is simply whether Shadow is active; Unbeatable
            // or Shadow ignores the hit entirely.
            bool    isUnbeatable    = GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Unbeatable) || ck == GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shadow);

            if(isUnbeatable)
            {
                return  false;
            }

            // A shield absorbs one hit, is used up, and leaves 2 seconds of Unbeatable.
            if(GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield))
            {
                GSingletonMono<LJBuffManager>.Inst.Remove(LJCSVUpgrade.E_TYPE.Shield);
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Unbeatable, 2.0f);

                return  false;
            }
            else if(obj.data.IsIgnore)
            {
                // Ignorable obstacles are survived only while the stage's obstacleIgnore count is
                // above zero, each use taking one from it.
                if(0 < GSingletonMono<LJStageManager>.Inst.obstacleIgnore)
                {
                    --GSingletonMono<LJStageManager>.Inst.obstacleIgnore;
                    isNotDie    = true;
                }
            }
        }
        #endregion
        
        bool    isSkipHit   = false;
        // A moving-floor obstacle with a destroy effect is destroyed whether or not the character
        // survives, and the pushback below is skipped.
        if(E_OBJ_TYPE.ObstacleMoveFloor == obj.objType)
        {
            if(false == string.IsNullOrEmpty(obj.data.strFloorMovingDestroy))
            {
                GSingletonMono<GParticleManager>.Inst.Add(obj.data.strFloorMovingDestroy, obj.tmCache).go.transform.parent    = null;
                obj.Destroy();

                isSkipHit   = true;
            }
        }

        if(isNotDie)
        {
            // 버틸 때

            if(false == isSkipHit)
            {
                Vector3 vMy     = tmCache.localPosition;
                Vector3 vObjPos = obj.tmCache.localPosition;
                // The obstacle is pushed away horizontally: the y part of the direction is dropped
                // before normalizing.
                Vector3 vDir    = vObjPos - vMy;
                vDir.y          = 0.0f;

                obj.dirOut      = vDir.normalized;

                GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Hit_NPC", GSingletonMono<LJStageManager>.Inst.objChar.tmCache).go.transform.parent   = null;
                // 장애물 밖으로 밀어내기
                obj.DestructionFX();
            }


            // Bullets take their sound from dataBullet, everything else from data.
            if(E_OBJ_TYPE.Bullet == obj.objType)
            {
                GSingletonMono<GSoundManager>.Inst.Add(obj.dataBullet.strSoundDestruction, false);
            }
            else
            {
                GSingletonMono<GSoundManager>.Inst.Add(obj.data.strSoundDestruction, false);
            }

            // A survived hit shows a gold text at the contact point, relative to the character,
            // and awards 1 gold.
            LJUITextGold    txtGold     = (LJUITextGold)GSingletonMono<GUIManager>.Inst.GetPool<LJUITextGold>(true, GUIBase.E_SHOW_TYPE.Default);
            txtGold.uiWorldToScreen.vLocal      = vHitPos - tmCache.position;
            txtGold.uiWorldToScreen.goTarget    = this.gameObject;
            txtGold.Show(true, GUIBase.E_SHOW_TYPE.Hide);

            GSingletonMono<LJStageManager>.Inst.gold    += 1;
            return  false;
        }
        else
        {
            GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Hit_Player", GSingletonMono<LJStageManager>.Inst.objChar.tmCache).go.transform.parent    = null;

            // Here the bullet sound is chosen by a non-zero dataBullet.nID rather than by the
            // object type.
            if(0 != obj.dataBullet.nID)
            {
                GSingletonMono<GSoundManager>.Inst.Add(obj.dataBullet.strSoundHit, false);
            }
            else
            {
                GSingletonMono<GSoundManager>.Inst.Add(obj.data.strSoundHit, false);
            }


            // Plant obstacles map to a sideways collision death without a camera shake; every
            // other obstacle death type maps as below and shakes the camera.
            switch(obj.data.eDeathType)
            {
                case LJCSVObstacle.E_DEATH_TYPE.Obstacle_Plant_Left:
                {
                    m_eDeathType    = E_DEATH.CollisionLeft;
                    break;
                }
                case LJCSVObstacle.E_DEATH_TYPE.Obstacle_Plant_Rigth:
                {
                    m_eDeathType    = E_DEATH.CollisionRight;
                    break;
                }
                default:
                {
                    switch(obj.data.eDeathType)
                    {
                        case LJCSVObstacle.E_DEATH_TYPE.Up:
                            m_eDeathType    = E_DEATH.Up;
                            break;
            
                        case LJCSVObstacle.E_DEATH_TYPE.Fall:
                            m_eDeathType    = E_DEATH.Fall;
                            break;
            
                        case LJCSVObstacle.E_DEATH_TYPE.window:
                            m_eDeathType    = E_DEATH.Window;
                            break;

                        default:
                            m_eDeathType    = E_DEATH.Normal;
                            break;
                    }
                    
            		GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetTrigger("Shake");
                    break;
                }                    
            }
        }

        // Recording the death floor also disarms the floor-drop check in Update.
        m_nDeathFloor   = GSingletonMono<LJMap>.Inst.floorNow;
        state           = E_STATE.Death;
        return  true;
    }
    #endregion
    #region Method
    private void _FlipDir()
    {
        // Turning restarts the run-speed ramp from a low value: 1.0 rising at 50 per second under
        // Giant, otherwise 0.5 at 23 per second. For example, one 0.016 second frame raises 0.5 to
        // about 0.87.
        if(GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            m_fSpeed            = 1.0f;
            m_fStartSpeedDelay  = 50.0f;
        }
        else
        {
            m_fSpeed            = 0.5f;
            m_fStartSpeedDelay  = 23.0f;
        }

        if(true == Mathf.Approximately(m_fDir, 1.0f))
        {
            m_fDir  = -1.0f;
        }
        else
        {
            m_fDir  = 1.0f;
        }

        tmCache.localRotation   = Quaternion.Euler(data.vAngle * m_fDir);
        // Forgets the wall just turned from, so OnTriggerStay cannot turn again on it until
        // OnMovingUpdate records a wall ahead.
        m_colliderWall          = null;
    }

    private void _GetItem(Collider col)
    {
		// Items are not collected once the character is dead.
		if( state == E_STATE.Death )
        {
            return;
        }

        LJObjItem   item    = col.GetComponent<LJObjItem>();
        if(null != item)
        {
            item.GetItem();
        }
    }

    private bool _CheckCollisionObstacle(Vector3 vDir, out float fDistance, float fMaxDistance)
    {
        fDistance   = 0.0f;

        // ColliderCast   
        RaycastHit[]    hits    = colliderCast.colliderCast.CastAll(vDir, fMaxDistance, g_nLayerMask[(int)E_OBJ_TYPE.ObstacleOnWall]);

        if(null != hits && 0 < hits.Length)
        {
            if(true == SetHit(hits[0].collider, hits[0].point))
            {
                fDistance   = hits[0].distance;
                return  true;
            }
            else
            {
                return  false;
            }
        }
        else
        {
            return  false;
        }
    }

    private bool _CheckCollisionItem(Vector3 vDir, float fMaxDistance)
    {
        // Every item the sweep touches is collected, not just the first.
        RaycastHit[]    hits    = colliderCast.colliderCast.CastAll(vDir, fMaxDistance, g_nLayerMask[(int)E_OBJ_TYPE.Item]);

        if(null != hits && 0 < hits.Length)
        {
            for(int i = 0; i < hits.Length; ++i)
            {
                _GetItem(hits[i].collider);
            }
            
            return  true;
        }
        else
        {
            return  false;
        }
    }

    private LJObjMapGround _FindGroundPos(out Vector3 vResult, Vector3 vPos, Vector3 vDir, float fCheckHeight)
    {
        RaycastHit  hit;

        // The ray starts fCheckHeight back against vDir and has no length limit. The result stops
        // GROUND_LOCAL_Y short of the hit. For example, vPos y 2 with dir down and check height
        // 0.1: the ray starts at 2.1, hits a surface at 1.0 after 1.1, and the result is 2 - (1.1
        // - 0.1 - 0.01) = 1.01.
        if(true == Physics.Raycast(vPos - (vDir * fCheckHeight), vDir, out hit, float.PositiveInfinity, g_nLayerMask[(int)E_OBJ_TYPE.Ground]))
        {
            vResult = vPos + vDir * (hit.distance - fCheckHeight - GROUND_LOCAL_Y);
            // A hit collider without LJObjMapGround returns null, which callers treat as no
            // ground.
            return  hit.collider.GetComponent<LJObjMapGround>();
        }
        else
        {
            vResult = Vector3.zero;
            return  null;
        }
    }

    /// <summary>
    /// Makes the given ground current for the map, puts the character on it and switches to Moving;
    /// the return value is the new local position callers use for distance and scroll.
    /// </summary>
    private Vector3 _LandingGround(LJObjMapGround ground, Vector3 vPos)
    {
        tmCache.position                            = vPos;
        GSingletonMono<LJMap>.Inst.objGroundNow     = ground;
        m_vGroundNowPos                             = ground.tmCache.localPosition;
        GSingletonMono<LJMap>.Inst.floorNow         = ground.floorID;

        motion  = E_MOTION.Ready;
        state   = E_STATE.Moving;

        // If the state guard kept the character in Death, Moving was refused, and the floor it
        // landed on becomes the death floor.
        if(E_STATE.Death == state)
        {
            m_nDeathFloor   = GSingletonMono<LJMap>.Inst.floorNow;
        }
        
        return  tmCache.localPosition;
    }
    #endregion
    #region Method
    private void _ReleaseFXSPJump()
    {
        // Clears the reference after removal so repeated release calls do nothing.
        if(null != m_stParticleJump)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stParticleJump);
            m_stParticleJump    = null;
        }
    }
    private void _ReleaseFXDeathUp()
    {
        if(null != m_stParticleDeathUp)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stParticleDeathUp);
            m_stParticleDeathUp    = null;
        }
    }
    #endregion
    #region FSM
    void OnReadyEnter()
    {
        m_fDir              = 1.0f;

        // Places the character data.fPosZ along the current ground's forward axis, lifted by
        // GROUND_LOCAL_Y; objGroundNow must already be set.
        Vector3 vPos        = GSingletonMono<LJMap>.Inst.objGroundNow.tmCache.forward * data.fPosZ;
        vPos.y              += GROUND_LOCAL_Y;

        tmCache.localPosition   = vPos;
        tmCache.localRotation   = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));

        m_vGroundNowPos           = GSingletonMono<LJMap>.Inst.objGroundNow.tmCache.localPosition;
    }

    void OnReadyUpdate()
    {
        // Random.Range with integers excludes 100, so 50 of the 100 values pass: each Ready frame
        // has an even chance to switch to ReadyAction, which then stays until another motion is
        // set.
        if (E_MOTION.ReadyAction != motion && 50 > UnityEngine.Random.Range(0, 100))
        {
            motion = E_MOTION.ReadyAction;
        }
    }

    void OnReadyExit()
    {
    }
    #endregion



    #region FSM
    void OnMovingEnter()
    {
        // Turns the character to the current running direction before the run starts.
        tmCache.localRotation           = Quaternion.Euler(data.vAngle * m_fDir);

        // Giant runs from 1.5 at 35 per second and enables camera shake; otherwise the run starts
        // from 2.0 at 12 per second. Both ramps stop at data.fSpeed.
        if(GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            m_fSpeed            = 1.5f;
            m_fStartSpeedDelay  = 35.0f;

            GSingletonMono<LJStageManager>.Inst.cameraShake.enabled = true;
        }
        else
        {
            m_fSpeed            = 2.0f;
            m_fStartSpeedDelay  = 12.0f;
        }
    }

    void OnMovingUpdate()
    {
        float   fInput      = GSingletonMono<LJMap>.Inst.objGroundNow.GetSpeed(m_fDir, data.IsMoveSpeedIgnore);
        float   fDelta      = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
        Vector3 vPosNow     = tmCache.localPosition;
        Vector3 vDir        = GSingletonMono<LJMap>.Inst.objGroundNow.tmCache.right * m_fDir;
        // Distance this frame is speed times the MoveSpeed buff value times the ground's speed
        // factor times the scaled delta. For example, speed 2, buff 1, factor 1 and a 0.02 delta
        // move 0.04 units.
        float   fMove       = m_fSpeed * GSingletonMono<LJBuffManager>.Inst.GetBuffValue(LJCSVUpgrade.E_TYPE.MoveSpeed) * fInput * fDelta;
        float   fDistance   = 0.0f;
		// The run effect and looping sound are created once per stretch on ground and released on
		// leaving Moving. Shield and Shadow variants are used only outside fever.
		if( m_stParticleRunFX == null )
		{
			if( m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield) )
			{
				m_stParticleRunFX = GSingletonMono<GParticleManager>.Inst.Add(data.strEffectRunShield, tmCache);
			}
			else if( m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shadow) )
			{
				m_stParticleRunFX = GSingletonMono<GParticleManager>.Inst.Add(data.strEffectRunShadow, tmCache);
			}
			else
			{
				m_stParticleRunFX = GSingletonMono<GParticleManager>.Inst.Add(data.stFX[m_nSelFever].strEffectRun, tmCache);
			}
		}
        if(null == m_soundRun)
		{
			if( m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield) )
			{
				m_soundRun = GSingletonMono<GSoundManager>.Inst.Add(data.strSoundRunShield, true);
			}
			else if( m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shadow) )
			{
				m_soundRun = GSingletonMono<GSoundManager>.Inst.Add(data.strSoundRunShadow, true);
			}
			else
			{
				m_soundRun = GSingletonMono<GSoundManager>.Inst.Add(data.stFX[m_nSelFever].strSoundRun, true);
			}
        }

        // When the distance is effectively zero nothing moves, and only the animator's Movement
        // value is updated.
        if(false == Mathf.Approximately(fMove, 0.0f))
        {
            // A killing obstacle shortens this frame's move to the distance at which it was hit.
            if(true == _CheckCollisionObstacle(vDir, out fDistance, fMove))
            {
                fMove   = fDistance;
            }

            _CheckCollisionItem(vDir, fMove);

            // The ramp is applied after this frame's distance was computed, so the faster speed
            // takes effect next frame.
            if(false == Mathf.Approximately(m_fSpeed, data.fSpeed))
            {
                m_fSpeed    += m_fStartSpeedDelay * fDelta;
                m_fSpeed    = Mathf.Min(m_fSpeed, data.fSpeed);
            }


            RaycastHit  hit;
            // The cast has no length limit. A wall within 0.001 of the planned move turns the
            // character and moves it only up to the wall; a farther wall is remembered for
            // OnTriggerStay.
            if(true == colliderCast.colliderCast.Cast(vDir, out hit, float.PositiveInfinity, g_nLayerMask[(int)E_OBJ_TYPE.ObstacleOnMoving]))
            {
                float   fGap    = hit.distance - fMove;

                if(fGap <= 0.001f)
                {
                    _FlipDir();
                    fMove   = hit.distance;
                }
                else
                {
                    m_colliderWall  = hit.collider;
                }
            }
            else
            {
                // No wall at all in front also stops the move and turns the character.
                fMove   = 0.0f;
                _FlipDir();
            }

            vPosNow += vDir * fMove;
            if(false == Mathf.Approximately(fMove, 0.0f))
            {
                Vector3         vHit        = Vector3.zero;
                float           fQuakeY     = (null == GSingletonMono<LJMap>.Inst.objGroundNow) ? 0.0f : GSingletonMono<LJMap>.Inst.objGroundNow.quakeHeight;
                // The ground probe starts above the new spot by the ground's quake height, when
                // positive, plus 0.1, so a raised or shaking surface is still found from above.
                LJObjMapGround  grRegion    = _FindGroundPos(out vHit, vPosNow, Vector3.down, ((0.0f < fQuakeY) ? fQuakeY : 0.0f) + 0.1f);

                // Leaving the current ground, or finding none, starts a drop; otherwise the height
                // snaps to the ground under the new spot.
                if(null == grRegion || GSingletonMono<LJMap>.Inst.objGroundNow != grRegion)
                {
                    state   = E_STATE.Drop;
                }
                else
                {
                    vPosNow.y   = vHit.y;
                }
            }

            this.tmCache.localPosition  = vPosNow;
        }

        // The animator receives this frame's distance, 0 when standing still.
        m_aniamtor[(int)model].SetFloat("Movement", fMove);
    }

    void OnMovingExit()
    {
        _ReleaseFXRun();
    }



    void OnDropEnter()
    {
        // Drop uses the jump arc with zero power and the camera direction reset to up.
        m_fJumpPower    = 0.0f;
        GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = Vector3.up;
    }

    void OnDropUpdate()
    {
        float   fDelta      = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
        Vector3 vPosNow     = tmCache.localPosition;
        Vector3 vPosNext    = GMath.GetJumpPos(vPosNow, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir, fDelta * m_fJumpSpeed, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
        Vector3 vDist       = vPosNext - vPosNow;
        Vector3 vDir        = vDist.normalized;
        float   fDistance   = vDist.magnitude;

        // The probe reaches at least GROUND_LOCAL_Y so that slow frames still detect touchdown.
        // The ray points against the scroll direction, downward here.
        float   fCheckDist  = Mathf.Max(GROUND_LOCAL_Y, fDistance);
        Vector3 vCheckPos   = tmCache.position;
        Vector3 vHitPos     = Vector3.zero;

        LJObjMapGround  ground  = _FindGroundPos(out vHitPos, vCheckPos, -GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir, 0.0f);
        if(null != ground)
        {
            if(fCheckDist >= (vHitPos - vCheckPos).magnitude)
            {
                // Landing replaces this frame's end point and distance with the landed position.
                vPosNext    = _LandingGround(ground, vHitPos);
                vDist       = vPosNext - vPosNow;
                fDistance   = vDist.magnitude;
            }
        }

        _CheckCollisionItem(vDir, fDistance);

        tmCache.localPosition                                   = vPosNext;
        // While dropping, the camera follows at 1/5.5 of the movement.
        GSingletonMono<LJStageManager>.Inst.mapCamera.scrollAmount  += vDist / 5.5f;
    }

    void OnDropExit()
    {
		GSingletonMono<GSoundManager>.Inst.Add(data.stFX[m_nSelFever].strSoundLanding, false, tmCache);
    }
    #endregion
    #region FSM
    void OnJumpEnter()
    {
        // Starts the stage timer and resets the camera scroll value.
        GSingletonMono<LJStageManager>.Inst.timeStart   = true;
        GSingletonMono<LJStageManager>.Inst.mapCamera.scrollValue   = 0.0f;

        if(null != GSingletonMono<LJMap>.Inst.objGroundNow)
        {
            // When the map's ground speed is positive, the ground just left is set to drop. Its
            // effects are switched off until OnJumpExit turns them on for the new ground.
            if(0.0f < GSingletonMono<LJMap>.Inst.groundSpeed)
            {
                GSingletonMono<LJMap>.Inst.objGroundNow.SetDropGround();
            }

            GSingletonMono<LJMap>.Inst.objGroundNow.enabledFX   = false;
        }

        motion              = E_MOTION.Jump;
        m_IsLandingGround   = false;
    }

    void OnJumpUpdate()
    {
        // Hit stop is counted in unscaled time because timeSacle is restored only when it runs
        // out; the arc does not advance meanwhile.
        if(0.0f < m_fStarJumpStopTime)
        {
            m_fStarJumpStopTime -= Time.deltaTime;

            if(0.0f >= m_fStarJumpStopTime)
            {
                GSingletonMono<LJStageManager>.Inst.timeSacle   = 1.0f;
            }

            return;
        }
        else if( m_eJump == E_JUMP.DeathFire && m_stParticleDeathUp == null )
        {
            m_stParticleDeathUp = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Death_Up", tmCache);
        }

        float   fDelta      = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
        Vector3 vPosNow     = tmCache.localPosition;
        // Power before this frame's step; descent checks below use it, so landing is tested only
        // from the frame after power first went negative.
        float   fJumpPower  = m_fJumpPower;
        Vector3 vPosNext    = GMath.GetJumpPos(vPosNow, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir, fDelta * m_fJumpSpeed, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
        Vector3 vDist       = vPosNext - vPosNow;
        Vector3 vDir        = vDist.normalized;
        float   fDistance   = vDist.magnitude;
        float   fDistObject = 0.0f;

        // First frame of the descent: release the special jump effect, stop the jump shake and
        // point the camera straight up.
        if(0.0f > m_fJumpPower && false == m_IsLandingGround)
        {
            _ReleaseFXSPJump();

            if (true == m_IsJumpShake)
            {
                m_IsJumpShake   = false;
                GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetBool("isJumpShake", m_IsJumpShake);
            }

            GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir = Vector3.up;
            m_IsLandingGround   = true;
        }

        // Falling: probe the ground along this frame's step and land when it is within reach; the
        // near collider is disabled.
        if(0.0f > fJumpPower)
        {
            Vector3     vCheckPos   = tmCache.position;
            float       fCheckDist  = Mathf.Max(GROUND_LOCAL_Y, fDistance);
            Vector3     vHitPos     = Vector3.zero;
            LJObjMapGround  ground  = _FindGroundPos(out vHitPos, vCheckPos, -GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir, 0.0f);

            if(null != ground)
            {
                if(fCheckDist >= (vHitPos - vCheckPos).magnitude)
                {
                    vPosNext    = _LandingGround(ground, vHitPos);
                    vDist       = vPosNext - vPosNow;
                    fDistance   = vDist.magnitude;
                }
            }

            nearCollider.enabled    = false;
        }
        else
        {
            // Rising: check wall obstacles along the step. A killing hit shortens the distance
            // that the item sweep uses, and the near collider stays enabled.
            if(true == _CheckCollisionObstacle(vDir, out fDistObject, fDistance))
            {
                fDistance   = fDistObject;
            }

            nearCollider.enabled    = true;
        }

        _CheckCollisionItem(vDir, fDistance);

        tmCache.localPosition   = vPosNext;

        // Example: with a high limit of 3.5, a character rising at camera-local height 4.0 makes
        // the camera follow the full movement; below 3.5 or while falling it follows 1/5.5.
        if(m_fHighLimit > GSingletonMono<LJStageManager>.Inst.mapCamera.GetWorldToLocalPos(vPosNext.y) || 0.0f > fJumpPower)
        {
            GSingletonMono<LJStageManager>.Inst.mapCamera.scrollAmount  += vDist / 5.5f;
        }
        else
        {
            GSingletonMono<LJStageManager>.Inst.mapCamera.scrollAmount  += vDist;
        }
    }

    void OnJumpExit()
    {
        // After a Super jump the stage's sp is zeroed on landing.
        if(true == m_IsResetSP)
        {
            GSingletonMono<LJStageManager>.Inst.sp  = 0;
            m_IsResetSP                             = false;
        }
        else if(E_JUMP.DeathFire == m_eJump)
        {
            m_eDeathType    = E_DEATH.DeathJumpEnd;
            state           = E_STATE.Death;

            _ReleaseFXDeathUp();
            return;
        }

		// Every jump type except Normal grants 2 seconds of Unbeatable on landing, including
		// Super, Star, Revive and Warp.
		if( m_eJump != E_JUMP.Normal )
		{
			GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Unbeatable, 2.0f);
		}

        if(m_IsJumpShake)
        {
            isJumpShake = false;
            GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetBool("isJumpShake", isJumpShake);
        }
        
        GSingletonMono<LJMap>.Inst.objGroundNow.enabledFX   = true;
        // Total marks no jump in progress; OnWarp waits for it and Jump reads it for its StartDash
        // and Super checks.
        m_eJump                                             = E_JUMP.Total;

        GSingletonMono<GSoundManager>.Inst.Add(data.stFX[m_nSelFever].strSoundLanding, false, tmCache);
    }
    #endregion
    #region FSM
    void OnDeathWaitEnter()
    {
        // DeathWait only declares game over for the stage.
        GSingletonMono<LJStageManager>.Inst.state   = LJStageManager.E_STATE.GameOver;
    }

    void OnDeathWaitUpdate()
    {
    }

    void OnDeathWaitExit()
    {
    }



    void OnDeathEnter()
    {
        // Enum value passed to the animator: Normal 1, Window 2, Fall 3, CollisionLeft 5,
        // CollisionRight 6, DeathJumpEnd 8. FloorDrop sends 0 instead of its value.
        int nDeathAni   = (int)m_eDeathType;

        // Removes every buff, stops the camera, and preloads power 2.2 for the hop used by Normal
        // and FloorDrop deaths.
        GSingletonMono<LJBuffManager>.Inst.RemoveAll();

        tmCache.localRotation           = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
        m_fJumpPower                    = 2.2f;

        GSingletonMono<LJStageManager>.Inst.mapCamera.enabled   = false;
        m_fHitStopTime                  = 0.5f;

        switch(m_eDeathType)
        {
            case E_DEATH.Normal:
            {
                tmCache.localPosition           = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, tmCache.localPosition.z + -0.7f);

                m_aniamtor[(int)m_eModel].SetInteger("DeathType", nDeathAni);
                break;
            }

            case E_DEATH.Window:
            {
                // During fever the model setter substitutes the fever model for Glass.
                model   = E_MODEL.Glass;

                m_aniamtor[(int)m_eModel].SetInteger("DeathType", nDeathAni);
                break;
            }

            case E_DEATH.Fall:
            {
                tmCache.localPosition           = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, tmCache.localPosition.z + -0.7f);
                break;
            }

            // Up death turns into a DeathFire jump five floors up with a 0.5 second hit stop. It
            // returns before the death motion and sound; the state guard allows this jump to leave
            // Death, and OnJumpExit turns its end into a DeathJumpEnd death.
            case E_DEATH.Up:
            {
                GSingletonMono<LJStageManager>.Inst.mapCamera.enabled   = true;
                m_eJump                                                 = E_JUMP.DeathFire;
                m_fStarJumpStopTime                                     = 0.5f;
                GSingletonMono<LJStageManager>.Inst.objChar.Jump(E_JUMP.DeathFire, 5);
                return;
            }

            case E_DEATH.FloorDrop:
            {
                m_fJumpMaxHeight                = 2.7f;
                tmCache.localPosition           = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, tmCache.localPosition.z + -0.7f);

                m_aniamtor[(int)m_eModel].SetInteger("DeathType", 0);
                break;
            }

            // Sideways deaths start with no power and a tall arc of 10, used only if they slide
            // off the ground.
            case E_DEATH.CollisionLeft:
            case E_DEATH.CollisionRight:
            {
                m_aniamtor[(int)m_eModel].SetInteger("DeathType", nDeathAni);
                m_fJumpPower                = 0.0f;
                m_fJumpMaxHeight            = 10.0f;
                break;
            }

            case E_DEATH.DeathJumpEnd:
            {
                m_aniamtor[(int)m_eModel].SetInteger("DeathType", nDeathAni);
                break;
            }
        }

        motion  = E_MOTION.Death; 

		GSingletonMono<GSoundManager>.Inst.Add(data.strSoundDeath, false, tmCache);
    }

    void OnDeathUpdate()
    {
        float   fDelta  = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;

        switch(m_eDeathType)
        {
            // Normal and FloorDrop follow the jump arc at 0.3 of normal speed.
            case E_DEATH.Normal:
            case E_DEATH.FloorDrop:
            {
                tmCache.localPosition   = GMath.GetJumpPos(tmCache.localPosition, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir, fDelta * 0.3f, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
                break;
            }

            case E_DEATH.Window:
            {
                // Slides back along -z at 10 units per second until z reaches -3.5, then waits for
                // the animation to finish. For example, from z 0 this takes 0.35 seconds.
                if (-3.5f < tmCache.localPosition.z)
                {
                    tmCache.localPosition   -= (Vector3.forward * 10.0f) * fDelta;
                }
                else
                {
                    tmCache.localPosition    = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, -3.5f);

                    AnimatorStateInfo   stInfo  = m_aniamtor[(int)m_eModel].GetCurrentAnimatorStateInfo(0);

                    if( 1.0f <= stInfo.normalizedTime )
                    {
                        state   = E_STATE.DeathWait;
                    }
                }
                break;
            }

            case E_DEATH.Fall:
            {
                if(0.0f < tmCache.position.y)
                {
                    // Falls at 10 units per second down to (m_nDeathFloor - 2) * 2.5, or to 0.001
                    // when the death floor is 2 or lower. For example, a death on floor 6 falls
                    // until local y reaches 10. A world height at or below 0 also ends the fall.
                    if((0.001f < tmCache.localPosition.y && 0 >= (m_nDeathFloor - 2)) || tmCache.localPosition.y > ((m_nDeathFloor - 2) * 2.5f))
                    {
                        tmCache.localPosition   += (Vector3.down * 10.0f) * fDelta;
                    }
                    else
                    {
                        state   = E_STATE.DeathWait;
                    }
                }
                else
                {
                    state   = E_STATE.DeathWait;
                }
                break;
            }

            case E_DEATH.CollisionLeft:
            case E_DEATH.CollisionRight:
            {
                Vector3         vPosNow     = tmCache.localPosition;
                Vector3         vCheckDir   = Vector3.zero;
                float           fDistance   = 30.0f * fDelta;
                bool            ck          = false;

                // The hit stop runs in unscaled time; when it expires the slide animation is
                // triggered.
                if (0.0f < m_fHitStopTime)
                {
                    m_fHitStopTime -= Time.deltaTime;

                    if (0.0f >= m_fHitStopTime)
                    {
                        m_aniamtor[(int)model].SetTrigger("DeathMoving");
                    }

                    return;
                }

                if (E_DEATH.CollisionLeft == m_eDeathType)
                {
                    vCheckDir   = -GSingletonMono<LJMap>.Inst.objGroundNow.tmCache.right;
                }
                else
                {
                    vCheckDir   =  GSingletonMono<LJMap>.Inst.objGroundNow.tmCache.right;
                }

                RaycastHit  hit;
                // Slides sideways at 30 units per second. A wall within reach stops the slide
                // GROUND_LOCAL_Y short of it; no wall at all also counts as stopped.
                if (true == colliderCast.colliderCast.Cast(vCheckDir, out hit, float.PositiveInfinity, g_nLayerMask[(int)E_OBJ_TYPE.ObstacleOnMoving]))
                {
                    float   fGap    = hit.distance - fDistance;

                    if (GROUND_LOCAL_Y >= fGap)
                    {
                        ck          = true;
                        fDistance   = hit.distance;
                        vPosNow     += vCheckDir * (fDistance - GROUND_LOCAL_Y);
                    }
                    else
                    {
                        m_colliderWall  = hit.collider;
                    }
                }
                else
                {
                    ck  = true;
                }

                if (false == ck)
                {
                    vPosNow += vCheckDir * fDistance;
                }
                else
                {
                    Vector3 vHitPos     = Vector3.zero;

                    LJObjMapGround ground = _FindGroundPos(out vHitPos, vPosNow, -GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir, 0.0f);

                    m_aniamtor[(int)model].SetTrigger("DeathEnd");

                    // Once stopped, the character falls along the arc if no ground lies below, or
                    // moves toward the ground at 1 unit per second of scaled time and enters
                    // DeathWait on reaching it.
                    if (null == ground)
                    {
                        vPosNow = GMath.GetJumpPos(vPosNow, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir, fDelta * m_fJumpSpeed, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
                    }
                    else
                    {
                        Vector3 vDist       = vHitPos - vPosNow;
                        float   fDistance2  = vDist.magnitude;
                        float   fSpeed      = fDelta;

                        if (fSpeed > fDistance2)
                        {
                            fSpeed  = fDistance2;
                            state   = E_STATE.DeathWait;
                        }

                        vPosNow += (vDist.normalized * fSpeed);
                    }
                }
                tmCache.localPosition  = vPosNow;
                break;
            }

            // Up deaths are driven by the DeathFire jump, so nothing happens here.
            case E_DEATH.Up:
            {
                break;
            }

            case E_DEATH.DeathJumpEnd:
            {
                AnimatorStateInfo   stInfo  = m_aniamtor[(int)m_eModel].GetCurrentAnimatorStateInfo(0);

                if(1.0f <= stInfo.normalizedTime)
                {
                    state   = E_STATE.DeathWait;
                }
                break;
            }
        }

        // Any death type ends once cameraDistance exceeds 10.
        if(10.0f < cameraDistance)
        {
            state   = E_STATE.DeathWait;
        }
    }

    void OnDeathExit()
    {
    }
    #endregion
    #region Method
    /// <summary>
    /// Warp sequence: jump toward the floor after the last loaded one, fade out, move the map to
    /// warpFloor, then warp-jump from four floors below it to the target. It waits until OnJumpExit
    /// sets m_eJump back to Total, then restores the camera and grants 2 seconds of Unbeatable.
    /// </summary>
    IEnumerator OnWarp()
    {
        GSingletonMono<LJStageManager>.Inst.mapCamera.enabled   = false;
        m_objWarp.state                                         = LJObjETCWarp.E_STATE.Begin;
        m_objWarp.gameObject.SetActive(true);

        JumpWarp(GSingletonMono<LJMap>.Inst.floorNow, GSingletonMono<LJMap>.Inst.loadedFloor + 1);

        yield return    new WaitForSeconds(0.5f);

        LJUIScreenFade  ui  = GSingletonMono<GUIManager>.Inst.Get<LJUIScreenFade>();
        ui.fade             = LJUIScreenFade.E_FADE.Out;

        // Waits for the fade-out tween to finish, then holds a further second before fading back
        // in.
        while(ui.tweenAlpah.enabled)
        {
            yield return    null;
        }

        yield return    new WaitForSeconds(1.0f);
        ui.fade         = LJUIScreenFade.E_FADE.In;

        GSingletonMono<LJMap>.Inst.Warp(warpFloor);
        motion              = E_MOTION.Ready;
        m_IsLandingGround   = false;

        // JumpWarp teleports to the ground four floors below the target unless floorNow already
        // equals that floor.
        JumpWarp(warpFloor - 4, warpFloor);
        m_objWarp.state     = LJObjETCWarp.E_STATE.End;

        yield return new WaitForEndOfFrame();

        // The coroutine stays alive until the warp jump lands.
        while(E_JUMP.Total != m_eJump)
        {
            yield return null;
        }

        GSingletonMono<LJStageManager>.Inst.mapCamera.ResetScrollPos();
        GSingletonMono<LJStageManager>.Inst.mapCamera.enabled   = true;
        GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Unbeatable, 2.0f);

        GSingletonMono<GUIManager>.Inst.Get<LJUIIngameBoosterStart>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        m_coroutineWarp                                         = null;
    }
    #endregion


    #region Method
    void OnTriggerEnter(Collider other)
    {
        // The layer becomes a single-bit mask and is compared for equality, so it matches only
        // table entries holding exactly that layer.
        int nLayer  = (1 << other.gameObject.layer);

        if(g_nLayerMask[(int)E_OBJ_TYPE.Item] == nLayer)
        {
            _GetItem(other);
        }
        else if(g_nLayerMask[(int)E_OBJ_TYPE.ObstacleOnWall] == nLayer)
        {
            SetHit(other, other.transform.position);
        }
    }

    void OnTriggerStay(Collider other)
    {
        int nLayer  = (1 << other.gameObject.layer);

        // Turns only on contact with the exact wall recorded by OnMovingUpdate while Moving;
        // _FlipDir clears that record, so each recorded wall turns the character once.
        if(g_nLayerMask[(int)E_OBJ_TYPE.ObstacleOnMoving] == nLayer && E_STATE.Moving == state && other == m_colliderWall)
        {
            _FlipDir();
        }
    }

    // Game
    public void Revive()
    {
        GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDelta   = Vector3.zero;
        GSingletonMono<LJStageManager>.Inst.mapCamera.enabled       = true;

        Vector3 vPos    = tmCache.localPosition;
        // Ready is entered first: its Enter puts the character at the run's start spot.
        state                       = E_STATE.Ready;

        // The position keeps its height, is centred in x, and takes its depth from the ground's
        // forward axis times data.fPosZ. The ground position is set to (0, height, 0), so the
        // revive jump's height is measured from there.
        Vector3     vDist       = GSingletonMono<LJMap>.Inst.objGroundNow.tmCache.forward * data.fPosZ;
        vPos.x                  = 0.0f;
        vPos.z                  = 0.0f;
        m_vGroundNowPos         = vPos;
        vPos.z                  = vDist.z;
        tmCache.localPosition   = vPos;

        material.enabledRenderer    = true;

        // Clearing the death floor re-arms the floor-drop check, and clearing the jump lets the
        // revive jump pass Jump's StartDash check.
        m_nDeathFloor               = 0;
        m_eJump                     = E_JUMP.Total;
        m_eDeathType                = E_DEATH.Total;
        model                       = E_MODEL.Normal;
        motion                      = E_MOTION.Ready;
        // Revival launches a Revive jump five floors above the current floor.
        Jump(E_JUMP.Revive, 5);
    }

    public void OnFeverBegin()
    {
        // The run effect and sound are released so the next moving frame creates the fever
        // versions. m_nSelFever must change before model, because the setter picks data's fever
        // model and ignores Hulk.
        _ReleaseFXRun();
        m_nSelFever = 1;
        model       = E_MODEL.Hulk;
    }    

    public void OnFeverEnd()
    {
        _ReleaseFXRun();
        m_nSelFever = 0;
        model       = E_MODEL.Normal;

        if(true == isUseFinalFever)
        {
            // Ending the final fever reserves a death that Update applies the next time the
            // character is on ground.
            m_IsDeathReserve    = true;
        }
    }

    public void OnResetMoving()
    {
        // Releases the run effect and sound so the next moving frame creates them again for the
        // current buffs.
        _ReleaseFXRun();
    }

    private void    _ReleaseFXRun()
    {
        if(null != m_stParticleRunFX)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stParticleRunFX);
            m_stParticleRunFX   = null;
        }
        if(null != m_soundRun)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundRun);
            m_soundRun  = null;
        }
    }
    #endregion
    #region ENUM
    /// <summary>
    /// Starts at 1, and its values are sent to the animator's DeathType. Total marks that no death
    /// type is set.
    /// </summary>
    public enum E_DEATH
    {
        Normal  = 0x01,
        Window  ,
        Fall    ,
        Up      ,
        CollisionLeft,
        CollisionRight,
        FloorDrop,
        DeathJumpEnd,
        Total   ,
    }

    /// <summary>
    /// Total, also named None, marks that no jump is in progress.
    /// </summary>
    public enum E_JUMP
    {
        Normal      = 0x00,
        Super       ,
        Star        ,
        StartDash   ,
        LastDash    ,
        FeverDash   ,
        Death       ,
        DeathFire   ,
        Revive      ,
        Warp        ,
        Total       ,
        None        = Total,
    }

    /// <summary>
    /// Order must match the child Animator order; the value is used directly as the index into
    /// m_aniamtor.
    /// </summary>
    public enum E_MODEL
    {
        Normal      = 0x00,
        Countenance       ,
        Glass             ,
        Ball              ,
        Ghost             ,
        Hulk              ,
        Total,
    }

    public enum E_MOTION
    {
        Ready       = 0x00,
        ReadyAction ,
        Jump        ,
        JumpSP      ,
        JumpTurn    ,
        Death       ,
        Action      ,
        DeathJumpEnd,
        Total       ,
    }
    
    /// <summary>
    /// States registered with the state machine; Total is not registered.
    /// </summary>
    public enum E_STATE
    {
        Ready       = 0x00,
        Moving      ,
        Drop        ,
        Jump        ,
        DeathWait   ,
        Death       ,
        Total       ,
    }
    #endregion
}
