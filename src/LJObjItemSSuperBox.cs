/*
 * Box that launches the character into a Star jump when collected, otherwise moving like the
 * random box. Respawn snaps it to one side and measures the run back. Moving slides it along at
 * 1.5 units per second times the time scale and destroys it when the run ends. A successful jump
 * also triggers a camera zoom and shake and freezes the stage time scale.
 */
using UnityEngine;

public class LJObjItemSSuperBox : LJObjItem 
{
    public	enum	E_STATE
    {
        Respawn,
        Moving,
        Total,
    };

    private GFSM< E_STATE >			m_fsm;

	public	GFSM< E_STATE >			fsm
	{
		get
		{
			if (m_fsm == null)
			{
				m_fsm = new GFSM< E_STATE >();
				m_fsm.AddState(this, E_STATE.Respawn);
				m_fsm.AddState(this, E_STATE.Moving);
			}
			return m_fsm;
		}
	}

	public	E_STATE					state	{ get { return fsm.state; } set { fsm.state = value; } }

    private float				    m_fMovement = 0f;
    private Vector3                 m_vDir      = Vector3.zero;

    void							Start()
	{
		m_IsAniGetItem	= false;
	}

	public	override void			OnEnable()
	{
		base.OnEnable();
		fsm.Reset();
		state	= E_STATE.Respawn;
	}

	public	override void			Update()
	{
		base.Update();
		fsm.Update();
	}

    public override void GetItem()
    {
        if (!_IsEnableGetItem()) return;
        // The jump height counts from the current floor: floorID 10, nValue 3 and floorNow 8 give
        // 5.
        int     nFloor  = floorID + data.nValue - GSingletonMono< LJMap >.Inst.floorNow;
        // The camera and time effects apply only if the character accepts the Star jump.
        if (GSingletonMono<LJStageManager>.Inst.objChar.Jump(LJObjChar.E_JUMP.Star, nFloor) )
        {
            GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetTrigger("ZoomInOut_SSpBox");
            GSingletonMono<LJStageManager>.Inst.objChar.isJumpShake = true;
            GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetBool("isJumpShake", true);
            // A zero time scale stops every mover here that multiplies by timeSacle, including
            // this box's slide. fStarJumpStopTime is then set to 1.
            GSingletonMono<LJStageManager>.Inst.timeSacle = 0.0f;
            GSingletonMono<LJStageManager>.Inst.objChar.fStarJumpStopTime = 1.0f;
        }

        base.GetItem();
    }

    void					OnRespawnEnter()
    {
        // 방향 결정
        float       fDir = 0;
        // Values 0 to 49 of 0 to 99 pick +1, giving an even split.
        if (50 > Random.Range(0, 100))
        {
            fDir  = 1.0f;
        }
        else
        {
            fDir  = -1.0f;
        }

        RaycastHit          rayHit;
        LJObjMapGround      ground  = GSingletonMono<LJMap>.Inst.FindGround(floorID, tmCache.localPosition);
        Vector3             vDir    = (null == ground ?
                                        Vector3.right : ground.tmCache.right) * fDir;
        if (colliderCast.colliderCast.Cast(vDir, out rayHit, float.PositiveInfinity, LJObject.g_nLayerMask[2]))
        {
            tmCache.localPosition = rayHit.point;

            m_vDir = -vDir;
            if (colliderCast.colliderCast.Cast(m_vDir, out rayHit, float.PositiveInfinity, LJObject.g_nLayerMask[2]))
            {
                // The run is the far hit distance plus the collider's bounds along vDir. If a cast
                // misses, the earlier values stay.
                m_fMovement = rayHit.distance + Vector3.Scale(vDir, rayHit.collider.bounds.size).magnitude;
            }
        }
    }

    void OnRespawnUpdate()
    {
        state = E_STATE.Moving;
    }

    void OnRespawnExit()
    {
    }

    void OnMovingEnter()
    {
    }

    void OnMovingUpdate()
    {
        float fDT        = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
        float fMoveSpeed = 1.5f * fDT;
        Vector3 vPos     = tmCache.localPosition;

        // The last step is clamped to the remaining run, and the box is destroyed on that frame.
        if (fMoveSpeed > m_fMovement)
        {
            fMoveSpeed = m_fMovement;

            Destroy();
        }

        vPos += m_vDir * fMoveSpeed;
        tmCache.localPosition = vPos;
        m_fMovement -= fMoveSpeed;
    }

    void OnMovingExit()
    {
    }
};
