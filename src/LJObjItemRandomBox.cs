/*
 * Random box that moves and is collected like the challenge fruit. The Respawn enter step snaps it
 * to a hit on one side and measures the run back across. The next update enters Moving, which
 * slides the box along that run and destroys it at the end. Collecting it plays a coin burst and
 * raises the stage's isGetRandomBox flag before base handling.
 */
using UnityEngine;

public class LJObjItemRandomBox : LJObjItem 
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

        // GetItem Effect
        string           strPrefab = null;
        // Items with an animation component get the big coin burst.
        if ( null == m_animation )
        {
            strPrefab   = "Prefabs/Effect/Effect_GetItem_Coin";
        }
        else
		{
            strPrefab = "Prefabs/Effect/Effect_GetItem_BigCoin";
		}
        var              data      = GSingletonMono<GParticleManager>.Inst.Add(strPrefab, tmCache);
        if ( null != data )
        {
            data.go.transform.parent  = null;
        }

        // Apart from the burst and base handling, collection only raises this stage flag.
        GSingletonMono<LJStageManager>.Inst.isGetRandomBox  = true;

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
        LJObjMapGround      ground  =GSingletonMono<LJMap>.Inst.FindGround(floorID, tmCache.localPosition);
        Vector3             vDir    = ( null == ground ?
                                        Vector3.right : ground.tmCache.right) * fDir;
        if (colliderCast.colliderCast.Cast(vDir, out rayHit, float.PositiveInfinity, LJObject.g_nLayerMask[2]))
        {
            tmCache.localPosition =   rayHit.point;

            m_vDir  = -vDir;
            if (colliderCast.colliderCast.Cast(m_vDir, out rayHit, float.PositiveInfinity, LJObject.g_nLayerMask[2]))
            {
                // The run is the far hit distance plus the hit collider's bounds along the axis,
                // e.g. 10 + 2 = 12. If a cast misses, the earlier values stay.
                m_fMovement = rayHit.distance + Vector3.Scale(vDir, rayHit.collider.bounds.size).magnitude;
            }
        }
    }

    void					OnRespawnUpdate()
    {
        state = E_STATE.Moving;
    }

    void					OnRespawnExit()
    {
    }

    void					OnMovingEnter()
    {
    }

    void					OnMovingUpdate()
    {
        float		fDT				= Time.smoothDeltaTime * GSingletonMono< LJStageManager >.Inst.timeSacle;
        float		fMoveSpeed		= 1.5f * fDT;
        Vector3		vPos			= tmCache.localPosition;

        // The final step is clamped to what remains, Destroy is called, and the box still moves
        // that last bit.
        if (fMoveSpeed > m_fMovement)
        {
            fMoveSpeed		=   m_fMovement;

            Destroy();
        }

        vPos				+=   m_vDir * fMoveSpeed;
        tmCache.localPosition	= vPos;
        m_fMovement			-=   fMoveSpeed;
    }

    void					OnMovingExit()
    {
    }
};
