/*
 * Moves an obstacle along the waypoints of its move pattern. Each waypoint gives a displacement, a
 * speed, an acceleration, a pause and an optional spin. In the Moving state the obstacle covers
 * the waypoint's remaining displacement, checking for player hits. It then advances to the next
 * waypoint, waiting first if that waypoint has a delay. At the end of the list, a Loop pattern
 * jumps back to its start position and a Once pattern destroys the obstacle.
 */
using UnityEngine;

public class LJObjObstacleMove : LJObjObstacle
{
    private GFSM<E_STATE> m_fsm;
    /// <summary>
    /// Index of the current waypoint. It wraps to 0 after the last one.
    /// </summary>
    private int m_nSel;
    private float m_fDelay;
    private float m_fSpeed;
    private float m_fStartDelay;

    /// <summary>
    /// Displacement still to cover for the current waypoint. It shrinks each frame as the obstacle
    /// moves.
    /// </summary>
    private Vector3 m_vMovement = Vector3.zero;
    /// <summary>
    /// Position captured on enable. Loop patterns return here at the start of each pass.
    /// </summary>
    private Vector3 m_vInitPos  = Vector3.zero;

    /// <summary>
    /// Number of completed passes through the waypoint list.
    /// </summary>
    private int m_nLoopCount;

    public GFSM<E_STATE> fsm
    {
        get
        {
            if(null == m_fsm)
            {
                m_fsm       = new GFSM<E_STATE>();

                m_fsm.AddState(this, E_STATE.Wait);
                m_fsm.AddState(this, E_STATE.Moving);
            }
            return m_fsm;
        }
    }

    public E_STATE state
    {
        get
        {
            return fsm.state;
        }
        set
        {
            fsm.state       = value;
        }
    }

    private void Start()
    {
    }

    //---------------------------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        if(false == m_IsOut)
        {
            fsm.Update();

            // Waypoint spin applies only when the pattern does not face its direction of travel.
            if(false == dataMovePattern.IsDirRotate)
            {
                if(false == Mathf.Approximately(dataMovePattern.stWayPoint[m_nSel].vRotate.sqrMagnitude, 0.0f))
                {
                    // Spin follows acceleration. For example, a waypoint speed of 2 that has
                    // accelerated to 3 spins at 1.5 times vRotate. While waiting or in the start
                    // delay the factor is 1.
                    float fCoefficient     = m_fSpeed / dataMovePattern.stWayPoint[m_nSel].fSpeed;
                    if(E_STATE.Wait == state || 0.0f < m_fStartDelay)
                    {
                        fCoefficient    = 1.0f;
                    }
                    tmCache.Rotate(dataMovePattern.stWayPoint[m_nSel].vRotate * fCoefficient * Time.smoothDeltaTime);
                }
            }
        }
    }

    //---------------------------------------------------------------------------------------------------
    public override void OnEnable()
    {
        base.OnEnable();

        fsm.Reset();
        m_nSel      = 0;
        m_nLoopCount    = 0;

        m_vInitPos  = tmCache.localPosition;
    }

    //---------------------------------------------------------------------------------------------------
    void OnMovingEnter()
    {
        // Loads the full displacement and base speed of the current waypoint.
        m_vMovement     = dataMovePattern.stWayPoint[m_nSel].vMovement;
        m_fSpeed        = dataMovePattern.stWayPoint[m_nSel].fSpeed;

        if(0 == m_nSel)
        {
            switch(dataMovePattern.eType)
            {
            case LJCSVMovePattern.E_TYPE.Once:
                // A Once pattern that has already completed a pass is destroyed as it comes back
                // to waypoint 0.
                if(0 < m_nLoopCount)
                {
                    Destroy();
                }
                break;
            case LJCSVMovePattern.E_TYPE.Loop:
                // A Loop pattern snaps back to its start position, so drift cannot build up over
                // passes.
                tmCache.localPosition   = m_vInitPos;
                break;
            }

            // The start delay is applied at the beginning of every pass, not only the first.
            m_fStartDelay   = dataMovePattern.fStartDelay;
        }

        if(true == dataMovePattern.IsDirRotate)
        {
            tmCache.localRotation   = Quaternion.LookRotation(m_vMovement.normalized,Vector3.up);
        }
    }

    //---------------------------------------------------------------------------------------------------
    void OnMovingUpdate()
    {
        float fDeltaTime        = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
        if(0.0f < m_fStartDelay)
        {
            // Nothing moves until the start delay has run out.
            m_fStartDelay       -= fDeltaTime;
            return;
        }

        Vector3 vPos            = tmCache.localPosition;
        Vector3 vDir            = m_vMovement.normalized;
        float fDistance         = m_vMovement.magnitude;

        float fSpeed            = m_fSpeed * fDeltaTime;
        bool IsDistFinish       = false;

        // The acceleration affects the next frame, because this frame's step was taken before the
        // speed was raised.
        m_fSpeed                += dataMovePattern.stWayPoint[m_nSel].fAccSpeed * fDeltaTime;

        // The last step is clamped to the remaining distance, so the obstacle stops on the
        // waypoint. For example, (4,0,0) at speed 2 takes about 2 s, and the final frame moves
        // only what is left.
        if(fDistance <= fSpeed)
        {
            fSpeed                  = fDistance;
            IsDistFinish            = true;
        }

        // The player check covers exactly the step about to be applied.
        _CheckCollisionPlayer(vDir, fSpeed);

        Vector3 vMove           = vDir * fSpeed;
        m_vMovement             -= vMove;

        vPos                    += vMove;
        tmCache.localPosition   = vPos;

        if(true == IsDistFinish)
        {
            float fDelay            = dataMovePattern.stWayPoint[m_nSel].fDelay;
            ++m_nSel;
            if(dataMovePattern.stWayPoint.Length <= m_nSel)
            {
                m_nSel              = 0;
                ++m_nLoopCount;
            }

            // With no delay the next waypoint is loaded at once by calling the enter handler
            // directly, since the state does not change.
            if(false == Mathf.Approximately(fDelay, 0.0f))
            {
                m_fDelay            = fDelay;
                state               = E_STATE.Wait;
            }else
            {
                OnMovingEnter();
            }
        }
    }

    //---------------------------------------------------------------------------------------------------
    void OnMovingExit()
    {
    }


    //---------------------------------------------------------------------------------------------------
    void OnWaitEnter()
    {
    }

    //---------------------------------------------------------------------------------------------------
    void OnWaitUpdate()
    {
        // Counts down the pause taken from the waypoint that was just finished, then switches back
        // to Moving.
        m_fDelay        -= Time.deltaTime;
        if(0.0f >= m_fDelay)
        {
            state       = E_STATE.Moving;
        }
    }

    //---------------------------------------------------------------------------------------------------
    void OnWaitExit()
    {
    }


    public enum E_STATE
    {
        Moving,
        Wait,

        Total
    }
}
