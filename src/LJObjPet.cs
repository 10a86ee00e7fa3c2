/*
 * Pet object driven by a GFSM with Respawn, Follow and Skill states. Enabling resets the machine,
 * and Update runs the base update and then the machine. On entering Follow it records the
 * character's world position as its target; the other handlers are empty.
 */
using UnityEngine;

public class LJObjPet : LJObject
{
	public enum E_STATE
	{
		Respawn,
		Follow,
		Skill, 
		Total
	}
	private GFSM<E_STATE> m_fsm = null;
	
	public enum E_TYPE
	{
		Basic,
		Coin,
		FeverItem,
		Jewel,
		Patrol,
		TrapAttack,
		TrapBomb,
	}
	private E_TYPE m_eType = E_TYPE.Basic;

	private Vector3 m_vTargetPos = Vector3.zero;
	private Vector3 m_vDir = Vector3.zero;

	public LJCSVPet.S_Data data { get; set; }
	
	public override E_OBJ_TYPE objType { get { return E_OBJ_TYPE.Pet; } }
	
	public GFSM<E_STATE> fsm
	{
		get 
		{
			if (m_fsm == null)
			{
				m_fsm = new GFSM<E_STATE>();
				m_fsm.AddState(this, E_STATE.Respawn);
				m_fsm.AddState(this, E_STATE.Follow);
				m_fsm.AddState(this, E_STATE.Skill);
			}
			return m_fsm;
		}
	}
	public E_STATE state
	{
		get { return fsm.state; }
		set { fsm.state = value; }
	}
	
	void Start()
	{
	}
	public override void Update()
	{
		base.Update();

		fsm.Update();
	}
	
	void OnEnable()
	{
		// Reset on each enable so a reused pet starts its state machine over.
		fsm.Reset();
	}
	
	void OnRespawnEnter()
	{

	}
	void OnRespawnUpdate()
	{

	}
	void OnRespawnExit()
	{
	}
	
	void OnFollowEnter()
	{
		// A snapshot taken once on entering Follow; it is not refreshed per frame.
		m_vTargetPos = GSingletonMono<LJStageManager>.Inst.objChar.transform.position;
	}
	void OnFollowUpdate()
	{

	}
	void OnFollowExit()
	{
	}
	
	void OnSkillEnter()
	{
		
	}
	void OnSkillUpdate()
	{

	}
	void OnSkillExit()
	{
	}
}
