/*
 * Drives a floor obstacle through two states. In Moving it speeds up along the line from the
 * ground point of the floor above toward the ground point of its current floor. On landing it
 * switches to Ground, where it bobs on a sine wave while sliding back along -z. Half a unit past
 * the landing z it returns to Moving. Leaving Ground lowers floorID by one, and below zero the
 * obstacle is destroyed. OnEnable resets the machine and records the starting floor, which Destroy
 * restores so a reused instance starts from the same floor.
 */
using UnityEngine;


public class LJObjObstacleFloorMove : LJObjObstacle {
	public enum E_STATE {
		Moving,
		Ground,

		Total
	}

	public override LJObject.E_OBJ_TYPE objType	{ get { return LJObject.E_OBJ_TYPE.ObstacleMoveFloor; } }

	/// <summary>
	/// Built lazily with this object as owner, registering both states; the On…Enter, Update and
	/// Exit methods below are their handlers.
	/// </summary>
	GFSM<E_STATE>	m_fsm;				public GFSM<E_STATE> fsm	{ get {
		if( m_fsm == null ) {
			m_fsm = new GFSM<E_STATE>();
			m_fsm.AddState( this, E_STATE.Moving );
			m_fsm.AddState( this, E_STATE.Ground );
		}

		return m_fsm;
	} }

	public E_STATE	state { get { return fsm.state; } set { fsm.state = value; } }
	Animator		m_animator;		public Animator animator	{ get {
		if( null == m_animator ) {
			m_animator = GetComponent<Animator>();
		}

		return m_animator;
	} }
	float			m_fAddSpeed;
	float			m_fSin;
	int				m_nInitFloorID;
	Vector3			m_vGroundPos	= Vector3.zero;
	Vector3			m_vDir			= Vector3.zero;

	void	Start() {
	}
	public override void	Destroy() {
		// Restores the floor recorded in OnEnable, because OnGroundExit counts floorID down during
		// play.
		floorID = m_nInitFloorID;

		base.Destroy();
	}
	public override void	Update() {
		base.Update();

		// The state machine is stepped only while m_IsOut is false.
		if( false == m_IsOut ) {
			fsm.Update();
		}
	}
	public override void	OnEnable() {
		base.OnEnable();

		fsm.Reset();
		state			= E_STATE.Moving;
		m_fAddSpeed		= data.fFloorMovingInitSpeed;
		m_fSin			= 0f;
		m_nInitFloorID	= floorID;

		if( false == string.IsNullOrEmpty( data.strFloorMovingAction ) && null != animator ) {
			animator.SetTrigger( data.strFloorMovingAction );
		}
	}
	void	OnMovingEnter() {
		int	nFloorID	= 0;
		// v is the ground point one floor up and m_vGroundPos the one on the current floor; the
		// direction runs from the upper point to the current one, and nFloorID is not used
		// afterwards.
		Vector3	v		= GSingletonMono<LJMap>.Inst.FindGroundPos( floorID + 1, tmCache.localPosition, out nFloorID );
		m_vGroundPos	= GSingletonMono<LJMap>.Inst.FindGroundPos( floorID, tmCache.localPosition, out nFloorID );

		m_vDir			= ( m_vGroundPos - v ).normalized;
	}
	void	OnMovingUpdate() {
		// fTime 구하기
		float	fTime	= Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;

		// 위치 구하기.
		Vector3	v		= tmCache.localPosition;

		// 가속 및 이동
		m_fAddSpeed		+= data.fFloorMovingAccSpeed * fTime;
		// Speed grows by the acceleration each frame; e.g. speed 1, acceleration 2 and fTime 0.02
		// give speed 1.04 and a step of 0.0208 along m_vDir.
		v				+= m_vDir * ( m_fAddSpeed * fTime );

		// 땅에 도착.
		if( m_vGroundPos.z <= v.z ) {
			v.z		= m_vGroundPos.z;

			// Landing needs y at most 0.35 above the ground; e.g. ground y 2.0 and v.y 2.3 pass,
			// and v.y snaps to 2.35; a y below the ground also passes.
			if( 0.35f >= ( v.y - m_vGroundPos.y ) ) {
				v.y		= m_vGroundPos.y + 0.35f;

				// 회전하기
				if( data.IsFloorMovingRotate ) {
					tmCache.Rotate( 100f * fTime, 0f, 0f );
				}

				state	= E_STATE.Ground;

				GParticleManager.S_Data	stParticle	= GSingletonMono<GParticleManager>.Inst.Add( data.strEffectLanding, tmCache );
				GSingletonMono<GSoundManager>.Inst.Add( data.strSoundLanding );

				if( null != stParticle ) {
					// Unparenting the effect leaves it at the landing spot instead of moving with
					// the floor.
					stParticle.go.transform.parent	= null;
				}
			}
		}
		// 이동.
		else {
			// Until the ground z is reached, z also gains one unit per second of scaled time on
			// top of the directed step.
			v.z	+= fTime;
		}

		tmCache.localPosition	= v;
	}
	void	OnMovingExit() {
	}
	void	OnGroundEnter() {
		m_fAddSpeed	= data.fFloorMovingResetSpeed;
		m_fSin		= 0f;
	}
	void	OnGroundUpdate() {
		// fTime 구하기
		float	fTime	= Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;

		// 위치, 각도 구하기.
		Vector3	v		= tmCache.localPosition;

		// 사인.
		float	fSinDegree	= m_fSin * Mathf.Deg2Rad;
		// This frame uses the angle from before the increase; the angle climbs 100 degrees per
		// second of scaled time, so one full sine cycle takes 3.6 seconds.
		m_fSin				+= 100f * fTime;

		// The sine term is added to the current y every frame, so the offsets add up over time
		// instead of swinging around a fixed height.
		float	fY	= v.y + Mathf.Sin( fSinDegree ) * 0.005f;
		v.y	= fY;

		// 이동
		v.z		-= data.fFloorMovingGroundSpeed * fTime;

		// 도착
		if( m_vGroundPos.z - 0.5f >= v.z ) {
			v.z		= m_vGroundPos.z - 0.5f;

			state	= E_STATE.Moving;
		}

		tmCache.localPosition	= v;
	}
	void	OnGroundExit() {
		// e.g. floorID 0 becomes -1 here and the obstacle is destroyed; any higher value leaves it
		// one floor lower.
		floorID--;
		if( 0 > floorID ) {
			Destroy();
		}
	}
}
