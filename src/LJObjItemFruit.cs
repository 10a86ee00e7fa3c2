/*
 * Spawns a challenge fruit that slides across a floor and counts toward the current challenge when
 * collected. A two-state machine drives it. OnEnable resets the machine and enters Respawn. The
 * Respawn enter step snaps the fruit against one side and measures the run back to the other side.
 * The next update switches to Moving, which slides the fruit along that run and destroys it when
 * the run is used up.
 */
using UnityEngine;

public class LJObjItemFruit : LJObjItem 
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
			// Built on first access, so OnEnable, Update or the state property can reach the
			// machine in any order. Both states register this object as their handler.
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
    private Vector3                 m_vDir = Vector3.zero;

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
        // Items with an animation component get the big coin burst; all others get the plain coin
        // burst.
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
            // Clearing the parent keeps the burst at its current world position instead of
            // following the item.
            data.go.transform.parent  = null;
        }

        // The index is read before it is incremented, so pickups mark list slots in order. When
        // the index reaches nMissionitemCount, the challenge moves to the fortune cookie stage.
        GSingletonMono<LJUserManager>.Inst.challenge.listItem[GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex].isGetItem = true;
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().RefreshDailyMission();
        GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex++;
        if( GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex ==  GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount )
        {
            GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie;
            GSingletonMono<LJUserManager>.Inst.fortuneCookie.SetFortuneCookie();
        }
        GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().ShowChallangeItem();
        GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetTimelabel();

        base.GetItem();
    }

    void			OnRespawnEnter()
    {
        // 방향 결정
        float       fDir = 0;
        // Random.Range(0, 100) returns 0 to 99, so 0 to 49 picks +1 and the choice is an even
        // split.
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
        Vector3             vDir    = ( null == ground ?
                                        Vector3.right : ground.tmCache.right ) * fDir;
        if (colliderCast.colliderCast.Cast(vDir, out rayHit, float.PositiveInfinity, LJObject.g_nLayerMask[2]))
        {
            tmCache.localPosition =   rayHit.point;

            m_vDir  = -vDir;
            if (colliderCast.colliderCast.Cast(m_vDir, out rayHit, float.PositiveInfinity, LJObject.g_nLayerMask[2]))
            {
                // The run is the distance to the far hit plus that collider's size along the
                // travel axis. For example, distance 10 with bounds (2,3,1) and vDir (1,0,0) gives
                // 10 + 2 = 12. If either cast misses, m_vDir and m_fMovement keep their earlier
                // values.
                m_fMovement = rayHit.distance + Vector3.Scale(vDir, rayHit.collider.bounds.size).magnitude;
            }
        }
    }

    void			OnRespawnUpdate()
    {
        state	= E_STATE.Moving;
    }

    void			OnRespawnExit()
    {
    }

    void			OnMovingEnter()
    {
    }

    void			OnMovingUpdate()
    {
        // Speed is 1.5 units per second times the stage time scale, so a scale of zero stops the
        // slide.
        float		fDT				= Time.smoothDeltaTime * GSingletonMono< LJStageManager >.Inst.timeSacle;
        float		fMoveSpeed		= 1.5f * fDT;
        Vector3		vPos			= tmCache.localPosition;

        // The last step is clamped to what remains. With 0.02 left and a 0.025 step, Destroy is
        // called, the fruit still moves 0.02, and the run drops to 0.
        if (fMoveSpeed > m_fMovement)
        {
            fMoveSpeed		=   m_fMovement;

            Destroy();
        }

        vPos				+=   m_vDir * fMoveSpeed;
        tmCache.localPosition	= vPos;
        m_fMovement			-=   fMoveSpeed;
    }

    void			OnMovingExit()
    {
    }
};
