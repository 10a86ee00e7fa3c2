/*
 * A chaser that appears on enable at a fixed pose under the map camera's background transform. It
 * slides down toward the character, attacks once the character has moved past it, kills the
 * character, then slides back and deactivates itself. The private On<State>Enter/Update/Exit
 * methods are the handlers for the three states registered with the GFSM, which Update advances
 * every frame. m_fTime, m_vSrcPos and m_vDstPos are shared by the two slide phases, and each Enter
 * handler resets them.
 */
using UnityEngine;

public class LJObjETCHunt : MonoBehaviour
{
	private Transform m_tmCache = null;
	public Transform tmCache
	{
		get
		{
			if (null == m_tmCache)
			{
				m_tmCache = transform;
			}
			return m_tmCache;
		}
	}
	public enum E_STATE
	{
		Respawn,
		Attack,
		Destroy,
		Total
	}
	/// <summary>
	/// Built on first access with Respawn, Attack and Destroy registered against this component;
	/// Total is only a count and is never registered.
	/// </summary>
	private GFSM<E_STATE> m_fsm = null;
	public GFSM<E_STATE> fsm
	{
		get 
		{
			if (m_fsm == null)
			{
				m_fsm = new GFSM<E_STATE>();
				m_fsm.AddState(this, E_STATE.Respawn);
				m_fsm.AddState(this, E_STATE.Attack);
				m_fsm.AddState(this, E_STATE.Destroy);
			}
			return m_fsm;
		}
	}
	public E_STATE state
	{
		get { return fsm.state; }
		set { fsm.state = value; }
	}

	private Animator m_animator = null;
	public Animator animator
	{
		get
		{
			if (null == m_animator)
			{
				m_animator = GetComponent<Animator>();
			}
			return m_animator;
		}
	}
	private float m_fTime = 0f;
	/// <summary>
	/// Start local position, read from config in Awake; it is restored in OnEnable and is also the
	/// destination of the Destroy slide.
	/// </summary>
	private Vector3 m_vInitPos = Vector3.zero;
	private Vector3 m_vSrcPos = Vector3.zero;
	private Vector3 m_vDstPos = Vector3.zero;
	/// <summary>
	/// Handle of the looping movement sound; it is always released before a new one is added, so at
	/// most one plays per hunter.
	/// </summary>
	private GSound m_soundMoving = null;
	private bool m_IsAttack = false;
	/// <summary>
	/// True only when this hunter put the character into Death, so Destroy moves the character on
	/// to DeathWait only in that case.
	/// </summary>
	private bool m_IsDeathChar = false;
	/************************************************************************/
	/*   Function Unity                                                     */
	/************************************************************************/
	void Update()
	{
		fsm.Update();
	}
	void Awake()
	{
		m_vInitPos = LJConfig.HUNT_INIT_POS;
	}
	void OnEnable()
	{
		// Parent first so that the following local rotation and position are relative to the
		// camera background.
		tmCache.parent = GSingletonMono<LJStageManager>.Inst.mapCamera.tmCacheBG;
		tmCache.localRotation = LJConfig.HUNT_INIT_ROT;
		tmCache.localPosition = m_vInitPos;
		m_IsDeathChar = false;
	}
	void OnDisable()
	{
		_ReleaseSound();
	}
	void _ReleaseSound()
	{
		if (null != m_soundMoving)
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_soundMoving);
			m_soundMoving = null;
		}
	}
	void OnRespawnEnter()
	{
		animator.SetFloat("Movement", 1);
		m_vSrcPos = tmCache.localPosition;
		m_vDstPos = m_vSrcPos;
		// Target height is the character's world y measured from the parent's world y, lowered by
		// 2.4; e.g. character at y 5 and parent at y 1 gives a target local y of 1.6.
		m_vDstPos.y = GSingletonMono<LJStageManager>.Inst.objChar.tmCache.position.y - tmCache.parent.transform.position.y - 2.4f;
		m_fTime = 0f;
		_ReleaseSound();
		if (false == string.IsNullOrEmpty("Audio/SFX/LJ_sfx_hurry"))
		{
			m_soundMoving = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_hurry", true);
		}
	}
	void OnRespawnUpdate()
	{
		// Scaling by the stage time scale lets stage slowdowns stretch the slide too.
		float fDeltaTime = Time.deltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
		m_fTime += fDeltaTime;
		
		
		// t = time / 2 clamped; e.g. after 0.5 s of scaled time the hunter is a quarter of the way
		// down, and at 2 s it reaches the target and switches to Attack.
		tmCache.localPosition = Vector3.Lerp(m_vSrcPos, m_vDstPos, Mathf.Clamp01(m_fTime / 2f));
		if (m_fTime >= 2f)
		{
			state = E_STATE.Attack;
		}
	}
	void OnRespawnExit()
	{
		animator.SetFloat("Movement", 0);
		_ReleaseSound();
	}
	void OnAttackEnter()
	{
		m_fTime = 0f;
		m_IsAttack = false;
	}
	void OnAttackUpdate()
	{
		// Skip frames in a base-layer transition so the state info read below belongs to the
		// Attack clip, not the clip being left.
		if (animator.IsInTransition(0))
		{
			return;
		}
		
		if (m_IsAttack)
		{
			AnimatorStateInfo sInfo = animator.GetCurrentAnimatorStateInfo(0);
			bool bAttack = sInfo.IsName("Attack");
			// Leave for Destroy once the Attack clip has played through (normalizedTime 1) or the
			// animator is no longer in Attack.
			if (false == bAttack || (bAttack && 1f <= sInfo.normalizedTime))
			{
				state = E_STATE.Destroy;
			}
			// The kill lands at 70% of the clip; the Death check makes buff clearing, hiding and
			// the UI call happen only once.
			if (false == bAttack || (bAttack && 0.7f <= sInfo.normalizedTime))
			{
				if (GSingletonMono<LJStageManager>.Inst.objChar.state != LJObjChar.E_STATE.Death)
				{
					GSingletonMono<LJBuffManager>.Inst.RemoveAll();	
					GSingletonMono<LJStageManager>.Inst.objChar.state = LJObjChar.E_STATE.Death;
					GSingletonMono<LJStageManager>.Inst.objChar.deathType = LJObjChar.E_DEATH.Normal;
					GSingletonMono<LJStageManager>.Inst.objChar.material.enabledRenderer = false;							
					m_IsDeathChar = true;
					GSingletonMono<GUIManager>.Inst.Get<LJUITextHurryup>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
				}
			}
		}
		else
		{
			// Signed horizontal offset of the hunter from the character; e.g. character facing
			// right (dir > 0) at x 10 and hunter at x 10.4 gives 0.4 ≥ 0.35 and triggers the
			// attack.
			float fDir = tmCache.position.x - GSingletonMono<LJStageManager>.Inst.objChar.tmCache.position.x;
			if ((0f < GSingletonMono<LJStageManager>.Inst.objChar.dir && 0.35f <= fDir) ||
			    (0f > GSingletonMono<LJStageManager>.Inst.objChar.dir && -0.35f >= fDir))
			{
				// Set once so the trigger and the eat sound fire only once per Attack state.
				m_IsAttack = true;
				animator.SetTrigger("Attack");
				if (false == string.IsNullOrEmpty("Audio/SFX/LJ_sfx_eat"))
				{
					GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_eat");
				}
			}
		}
	}
	void OnAttackExit()
	{
	}
	void OnDestroyEnter()
	{
		animator.SetFloat("Movement", 1);
		m_vSrcPos = tmCache.localPosition;
		m_vDstPos = m_vInitPos;
		m_fTime = 0f;
		_ReleaseSound();
		if (false == string.IsNullOrEmpty("Audio/SFX/LJ_sfx_hurry"))
		{
			m_soundMoving = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_hurry", true);
		}
	}
	void OnDestroyUpdate()
	{
		float fDeltaTime = Time.deltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
		m_fTime += fDeltaTime;
		
		tmCache.localPosition = Vector3.Lerp(m_vSrcPos, m_vDstPos, Mathf.Clamp01(m_fTime / 0.5f));
		// Both the 0.5 s slide and the Death-to-DeathWait handoff finish here, before the object
		// deactivates.
		if (m_fTime >= 0.5f)
		{
			if (m_IsDeathChar && GSingletonMono<LJStageManager>.Inst.objChar.state == LJObjChar.E_STATE.Death)
			{
				GSingletonMono<LJStageManager>.Inst.objChar.state = LJObjChar.E_STATE.DeathWait;
			}
			// Deactivating runs OnDisable, which releases the movement sound.
			gameObject.SetActive(false);
		}
	}
	void OnDestroyExit()
	{
		_ReleaseSound();
	}
}
