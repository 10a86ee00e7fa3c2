/*
 * Decoration that, on enable, sits under the map at the configured position, scale and rotation in
 * the Ready motion. Each frame it polls the animator's base layer. It plays a wing sound once on
 * entering the Action state and deactivates itself after that clip has played through. Callers
 * drive it through motion, which fires or resets the Action trigger.
 */
using UnityEngine;

public class LJObjETCPrussian : MonoBehaviour
{
	public enum E_MOTION
	{
		Ready,
		Action,
		Dead,
		Total
	}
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
	/// <summary>
	/// Refreshed each Update; normalizedTime reads from this cached copy.
	/// </summary>
	private AnimatorStateInfo m_asi;
	private E_MOTION m_eMotion = E_MOTION.Total;
	public E_MOTION motion
	{
		get { return m_eMotion; }
		set
		{
			m_eMotion = value;
			// Dead and Total only store the value and leave the animator untouched.
			switch (m_eMotion)
			{
			case E_MOTION.Ready:
				animator.ResetTrigger("Action");
				break;
			case E_MOTION.Action:
				animator.SetTrigger("Action");
				break;
			}
		}
	}
	public float normalizedTime { get { return m_asi.normalizedTime; } }
	void OnEnable()
	{
		m_eMotion = E_MOTION.Ready;
		tmCache.parent = GSingletonMono<LJMap>.Inst.tmCache;
		tmCache.localPosition = LJConfig.PRUSSIAN_INIT_POS;
		tmCache.localScale = LJConfig.PRUSSIAN_INIT_SCALE;
		tmCache.localRotation = Quaternion.Euler(LJConfig.PRUSSIAN_INIT_ROTATE);
	}
	void Update()
	{
		m_asi = animator.GetCurrentAnimatorStateInfo(0);
		if (m_asi.IsName("Action"))
		{
			if (E_MOTION.Action != m_eMotion)
			{
				m_eMotion = E_MOTION.Action;
				GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/Lj_sfx_wing_001");
			}
		}
		else
		{
			// Any animator state other than Action reverts to Ready, so the wing sound plays again
			// on the next entry into Action.
			m_eMotion = E_MOTION.Ready;
		}
		
		// normalizedTime of 1 or more means the Action clip has completed one full play.
		if (E_MOTION.Action == m_eMotion && 1f <= m_asi.normalizedTime)
		{
			gameObject.SetActive(false);
		}
	}
}
