/*
 * Drives a gift box that flies into the level, patrols a floor, and grants a random timed buff
 * when collected. Setting floorID places the box five floors lower and aims it at the middle of
 * the requested floor. In Respawn the collider is off and the box flies straight to that target.
 * On arrival it picks a random direction and enters Moving. There the collider is on, and the box
 * walks along the ground, turning back when a forward cast finds a close hit or when it keeps
 * touching the remembered collider. Collection asks the gift box table for a buff type and adds
 * that buff with a matching duration.
 */
using UnityEngine;

public class LJObjItemGiftBox : LJObjItem 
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

    private Collider                m_colliderWall  = null;
    private LJObjMapGround          m_ground        = null;

    public	override int			floorID
    {
        get { return m_nFloorID; }
        set
        {
            if (m_nFloorID != value)
            {
                // Only a changed value repositions the box. For example, value 3 starts at floor
                // max(0, -2) = 0 and targets the midpoint between the ground points of floors 3
                // and 4.
                var        vStart    = GSingletonMono<LJMap>.Inst.FindGroundPos(value    , 0);
                var        vEnd      = GSingletonMono<LJMap>.Inst.FindGroundPos(value + 1, 0);

                int        nFloorID  = value - 5;
                tmCache.localPosition=  GSingletonMono<LJMap>.Inst.FindGroundPos(Mathf.Max(0, nFloorID), 0);

                m_vTarget           =  vStart + (vEnd - vStart) / 2.0f;

                m_nFloorID          =   value;
            }
        }
    }

    private float				    m_fDir      = 1.0f;
    private Vector3                 m_vTarget   = Vector3.zero;
    
    public	LJObjMapGround		ground
    {
        get
        {
            // Looked up from the position at first access and cached. A null result is looked up
            // again on the next access.
            if (null == m_ground)
            {
                Vector3			vPos	=   tmCache.localPosition;
                m_ground		        =   GSingletonMono<LJMap>.Inst.FindGround(floorID, vPos);
            }
            return m_ground;
        }
    }


    void						Start()
	{
		m_IsAniGetItem	= false;
	}

	public	override void			OnEnable()
	{
		base.OnEnable();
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

        GSingletonMono<LJTutorialManager>.Inst.state = LJTutorialManager.E_STATE.GetItem;
        var        data      = GSingletonMono<GParticleManager>.Inst.Add(
            "Prefabs/Effect/Effect_GetItem_GiftBox", tmCache);
        if (data != null)
        {
            data.go.transform.parent	= null;
        }

        // This array is handed to giftBox.GetData, with Total filling any unused slot. The Shadow
        // and Shield checks are exclusive branches, so at most two slots are written and the array
        // cannot overflow.
        LJCSVUpgrade.E_TYPE[]   setType = new LJCSVUpgrade.E_TYPE[]
        {
            LJCSVUpgrade.E_TYPE.Total,
            LJCSVUpgrade.E_TYPE.Total,
        };

        int     nSetIndex   = 0;
        if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shadow))
        {
            setType[nSetIndex++]    = LJCSVUpgrade.E_TYPE.Shield;
        }
        else if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield))
        {
            setType[nSetIndex++]    = LJCSVUpgrade.E_TYPE.Shadow;
        }

        if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            setType[nSetIndex++]    = LJCSVUpgrade.E_TYPE.ChangeItem;
        }

        LJCSVUpgrade.E_TYPE     eItem   = GSingleton< LJCSVManager >.Inst.giftBox.GetData(setType);
        float                   fBuff   = 0.0f;
        // Giant lasts giantTime plus feverTime. The other listed types use their own duration and
        // show their text banner. A type not listed keeps a duration of 0 and is still passed to
        // the buff manager.
        switch (eItem)
        {
            case    LJCSVUpgrade.E_TYPE.Giant:
                fBuff   = GSingletonMono< LJStageManager >.Inst.status.giantTime + GSingletonMono< LJStageManager >.Inst.status.feverTime;
                break;
            case    LJCSVUpgrade.E_TYPE.Magnet:
                fBuff   = GSingletonMono< LJStageManager >.Inst.status.magnetTime;
                GSingletonMono<GUIManager>.Inst.Get<LJUITextMagnet>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                break;
            case    LJCSVUpgrade.E_TYPE.Shadow:
                fBuff   = GSingletonMono< LJStageManager >.Inst.status.shadowTime;
                GSingletonMono<GUIManager>.Inst.Get<LJUITextGhost>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                break;
            case    LJCSVUpgrade.E_TYPE.Shield:
                fBuff   = GSingletonMono< LJStageManager >.Inst.status.shieldTime;
                GSingletonMono<GUIManager>.Inst.Get<LJUITextShield>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                break;
            case    LJCSVUpgrade.E_TYPE.ChangeItem:
                fBuff   = GSingletonMono< LJStageManager >.Inst.status.changeItemTime;
                GSingletonMono<GUIManager>.Inst.Get<LJUITextCoins>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                break;
            case    LJCSVUpgrade.E_TYPE.Spring:
                fBuff   = GSingletonMono< LJStageManager >.Inst.status.springTime;
                GSingletonMono<GUIManager>.Inst.Get<LJUITextBalloon>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
                break;
        }

        GSingletonMono<LJBuffManager>.Inst.Add(eItem, fBuff,
            new LJBuffManager.funcUI(GSingletonMono< GUIManager >.Inst.Get< LJUIBuff >().OnBuffAddCB));
	    base.GetItem();
    }

    protected void					_FlipDir()
    {
        // Approximately avoids an exact float compare; any value not near 1 becomes 1.
        if (Mathf.Approximately(m_fDir, 1.0f))
        {
            m_fDir = -1.0f;
        }
        else
        {
            m_fDir = 1.0f;
        }
    }
   
    void					OnRespawnEnter()
    {
        // The collider stays off during the fly-in and is switched on again in OnMovingEnter.
        enabledCollider	= false;
        tmCache.localRotation	= LJConfig.ITEM_GIFTBOX_ROTATE_RESPAWN;
    }

    void					OnRespawnUpdate()
    {
        // Nothing moves until the stage has a character, because the speed depends on its jump
        // kind.
        if (null == GSingletonMono< LJStageManager >.Inst.objChar)
        {
            return;
        }

        float		fDT				= Time.smoothDeltaTime * GSingletonMono< LJStageManager >.Inst.timeSacle;
        Vector3		vPos			= tmCache.localPosition;
        Vector3     vDiff           = m_vTarget - vPos;
        float       fDist           = vDiff.magnitude;
        LJObjChar.E_JUMP     eJump  = GSingletonMono<LJStageManager>.Inst.objChar.jump;
        float       fMoveSpeed      = 0.0f;
        // Speed is 70 units per second during Super, Star, StartDash or LastDash jumps and 30
        // otherwise, each scaled by the time scale.
        if (eJump == LJObjChar.E_JUMP.Super ||
            eJump == LJObjChar.E_JUMP.Star  ||
            eJump == LJObjChar.E_JUMP.StartDash ||
            eJump == LJObjChar.E_JUMP.LastDash)
        {
            fMoveSpeed  = 70.0f;
        }
        else
        {
            fMoveSpeed  = 30.0f;
        }
            
        fMoveSpeed     *= fDT;
        // On arrival the step is clamped to the remaining distance, so the box lands exactly on
        // the target before switching to Moving.
        if (fMoveSpeed >= fDist)
        {
            fMoveSpeed		=   fDist;

            state = E_STATE.Moving;
        }

        vPos        +=   vDiff.normalized * fMoveSpeed;
        tmCache.localPosition	= vPos;
    }

    void					OnRespawnExit()
    {
        // The walking direction is an even split between +1 and -1.
        if (50 > Random.Range(0, 100))
        {
            m_fDir  = 1.0f;
        }
        else
        {
            m_fDir  = -1.0f;
        }
    }

    void					OnMovingEnter()
    {
        enabledCollider	    = true;
        tmCache.localRotation	= LJConfig.ITEM_GIFTBOX_ROTATE_MOVING;
    }

    void					OnMovingUpdate()
    {
        // Without ground the box stays put this frame.
        if (null == ground)
        {
            return;
        }

        Vector3	    vPos			= tmCache.localPosition;
        float		fDT				= Time.smoothDeltaTime * GSingletonMono< LJStageManager >.Inst.timeSacle;
        float		fMoveSpeed		= 2.0f * fDT;
        Vector3		vDir			= (null == ground ?
                                        Vector3.right : ground.tmCache.right) * m_fDir;

        RaycastHit	rayHit;
        if (colliderCast.colliderCast.Cast(vDir, out rayHit, float.PositiveInfinity, LJObject.g_nLayerMask[2]))
        {
            // If the step would leave 0.001 or less before the hit, the direction flips for the
            // next frame. This step then covers exactly the hit distance along the old direction.
            // Otherwise the hit collider is remembered for the trigger check.
            float	fDist = rayHit.distance - fMoveSpeed;
            if (0.001f >= fDist)
            {
                _FlipDir();

                fMoveSpeed		=   rayHit.distance;
            }
            else
            {
                m_colliderWall  =   rayHit.collider;
            }
        }

        vPos				+=   vDir * fMoveSpeed;
        tmCache.localPosition	= vPos;
    }

    void					OnMovingExit()
    {
    }

    void	OnTriggerEnter(Collider that)
    {
    }

    void 			OnTriggerStay(Collider that)
    {
        int			nLayerMask	= 1 << that.gameObject.layer;
        // The mask is compared against a single layer bit, so this matches only when
        // g_nLayerMask[2] holds exactly one layer. The collider must also be the one remembered by
        // the forward cast.
        if (LJObject.g_nLayerMask[2] == nLayerMask && that == m_colliderWall)
        {
            _FlipDir();
        }
    }
};
