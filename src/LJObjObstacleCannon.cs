/*
 * Models a cannon obstacle as a two-state machine. On entering Shoot it fires one bullet along its
 * forward axis and switches to Wait on its next update. Wait adds up scaled time until
 * dataBullet.fDelay and then returns to Shoot. OnEnable resets the machine into Shoot, so a cannon
 * fires as soon as it is activated.
 */
using UnityEngine;

public class LJObjObstacleCannon : LJObjObstacle
{
    /// <summary>
    /// The machine is built on first access of fsm, with both states registered on this component.
    /// </summary>
    private GFSM<E_STATE> m_fsm;
    private Animation m_animation;
    private float m_fDelay;

    public GFSM<E_STATE> fsm
    {
        get
        {
            if(null == m_fsm)
            {
                m_fsm       = new GFSM<E_STATE>();

                m_fsm.AddState(this, E_STATE.Shoot);
                m_fsm.AddState(this, E_STATE.Wait);
            }

            return m_fsm;
        }
    }

    public Animation animation
    {
        get
        {
            if(null == m_animation)
            {
                // The Animation is looked up in the children on first access and cached after
                // that.
                m_animation     = GetComponentInChildren<Animation>();
            }
            return m_animation;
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

    //---------------------------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        // Runs after the base update, which may already have destroyed the cannon.
        fsm.Update();
    }

    //---------------------------------------------------------------------------------------------------
    public override void OnEnable()
    {
        base.OnEnable();

        fsm.Reset();
        state       = E_STATE.Shoot;
    }

    //---------------------------------------------------------------------------------------------------
    void OnShootEnter()
    {
        // The bullet starts at the cannon's local position, heads along its world forward axis,
        // and inherits the cannon's row and floor.
        LJObjObstacleBullet.Create(dataBullet, tmCache.localPosition, tmCache.forward, data, floorID);
        GSingletonMono<GSoundManager>.Inst.Add(dataBullet.strSoundShoot, false, null);
    }

    //---------------------------------------------------------------------------------------------------
    void OnShootUpdate()
    {
        state       = E_STATE.Wait;
    }

    //---------------------------------------------------------------------------------------------------
    void OnShootExit()
    {
    }

    //---------------------------------------------------------------------------------------------------
    void OnWaitEnter()
    {
        m_fDelay        = 0.0f;
    }

    //---------------------------------------------------------------------------------------------------
    void OnWaitUpdate()
    {
        // For example, an fDelay of 1.5 gives about one shot every 1.5 scaled seconds, plus the
        // frame spent in Shoot.
        m_fDelay        += Time.deltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
        if(dataBullet.fDelay <= m_fDelay)
        {
            state       = E_STATE.Shoot;
        }
    }

    //---------------------------------------------------------------------------------------------------
    void OnWaitExit()
    {
    }

    public enum E_STATE
    {
        Shoot,
        Wait,

        Total
    }
}
