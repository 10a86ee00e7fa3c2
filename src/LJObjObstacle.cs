/*
 * Provides the base behaviour for map obstacles and a factory that picks the concrete kind. Create
 * chooses the subclass from the CSV row: a floor-moving row, a bullet id, a move-pattern id, or
 * otherwise a fixed obstacle. It attaches that subclass to a pooled prefab and looks up its bullet
 * or move data. When enabled, an obstacle resets its knock-out motion and, if it has alert data,
 * runs a repeating warning effect. Setting dirOut knocks the obstacle out: its collider is
 * disabled and Update flies it on an arc while spinning. Subclasses call _CheckCollisionPlayer
 * before each move so that the player is hit along the path covered in that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LJObjObstacle : LJObject
{
    public LJCSVObstacle.S_Data data { get; set; }
    public LJCSVAlert.S_Data dataAlert { get; set; }
    public LJCSVBullet.S_Data dataBullet { get; set; }
    public LJCSVMovePattern.S_Data dataMovePattern { get; set; }

    /// <summary>
    /// The alert effect currently shown. _CreateAlert sets it, and _DestroyAlert removes it and
    /// resets it to null.
    /// </summary>
    protected GParticleManager.S_Data m_stParticle;
    /// <summary>
    /// Items attached to this obstacle. Whether this list is empty decides between destroying and
    /// reactivating when changed is cleared.
    /// </summary>
    private List<LJObjItem> m_listItem  = new List<LJObjItem>();
    private Vector3 m_vDirOut           = Vector3.zero;

    /// <summary>
    /// m_fOutPower is the upward speed of the knock-out arc, and m_fOutGravity is how fast that
    /// speed drains per scaled second.
    /// </summary>
    private float m_fOutPower;
    private float m_fOutGravity;
    protected bool m_IsOut;

    private GSound m_soundIdle;

    public override E_OBJ_TYPE objType
    {
        get
        {
            return E_OBJ_TYPE.Obstacle;
        }
    }

    public override bool changed
    {
        get
        {
            return m_IsChanged;
        }
        set
        {
            if(m_IsChanged != value)
            {
                m_IsChanged = value;
                // Setting changed to true hides the obstacle and pauses its idle sound.
                if(true == value)
                {
                    this.gameObject.SetActive(false);
                    if(null != m_soundIdle)
                    {
                        m_soundIdle.state   = GSound.E_STATE.Pause;
                    }
                }
                else
                {
                    // When changed is cleared, an obstacle carrying no items is destroyed instead
                    // of being shown again. Otherwise it is shown and its sound resumes.
                    if(0 == m_listItem.Count)
                    {
                        Destroy();
                    }
                    else
                    {
                        this.gameObject.SetActive(true);
                        if(null != m_soundIdle)
                        {
                            m_soundIdle.state   = GSound.E_STATE.Resume;
                        }
                    }
                }
            }
        }
    }

    public Vector3 dirOut
    {
        set
        {
            // Launching also sets isOut, which turns collision off, and drops any alert still on
            // screen.
            m_vDirOut           = value;
            isOut               = true;

            _DestroyAlert();
        }
    }

    public bool isOut
    {
        set
        {
            m_IsOut             = value;
            // The collider stays off for as long as the obstacle is flying out, so it can no
            // longer hit anything.
            colliderCast.collider.enabled   = (!value);
        }
    }

    public bool isAlertOnce
    {
        get
        {
            // A zero delay means the alert is shown once and not repeated.
            return Mathf.Approximately(dataAlert.fDelay, 0.0f);
        }
    }

    public List<LJObjItem> listItem
    {
        get
        {
            return m_listItem;
        }
    }

    //---------------------------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        if(true == m_IsOut)
        {
            // Time is scaled by the stage's time scale, so the flight pauses along with the stage.
            float fDeltaTime    = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
            // Upward speed starts at 16 and drops by 9.8 per scaled second. It reaches zero after
            // about 1.63 s, and from then on the obstacle falls.
            m_fOutPower         -= m_fOutGravity * fDeltaTime;

            // Translate works in the obstacle's local space, adding the launch direction to the
            // current upward speed. Rotate spins the obstacle 200 degrees per second around z.
            tmCache.Translate((m_vDirOut + Vector3.up * m_fOutPower) * fDeltaTime);
            tmCache.Rotate(0.0f, 0.0f, 200.0f * fDeltaTime);
        }

    }

    //---------------------------------------------------------------------------------------------------
    public virtual void OnEnable()
    {
        // Runs each time the pooled obstacle is activated, for example when changed is cleared. It
        // restores the launch values and turns the collider back on.
        m_fOutPower         = 16.0f;
        m_fOutGravity       = 9.8f;

        isOut               = false;

        // The alert runs only when the row has a non-zero alert id.
        if(0 != dataAlert.nID)
        {
            StartCoroutine(OnAlert());
        }
    }

    //---------------------------------------------------------------------------------------------------
    public virtual void OnDisable()
    {
        _DestroyAlert();
        // Stops OnAlert, so the next enable restarts the alert cycle from the beginning.
        StopAllCoroutines();
    }

    //---------------------------------------------------------------------------------------------------
    public void DestructionFX()
    {
        GParticleManager.S_Data stParicle   = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/effect_Destruction", tmCache);
        if(null != stParicle)
        {
            // The effect is detached so it stays where it was spawned after the obstacle is hidden
            // or pooled.
            stParicle.go.transform.parent       = null;
        }
    }

    //---------------------------------------------------------------------------------------------------
    public override void Destroy()
    {
        // The idle sound is released before the base class hands the object back to the map.
        if(null != m_soundIdle)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundIdle);
            m_soundIdle     = null;
        }

        base.Destroy();
    }

    //---------------------------------------------------------------------------------------------------
    protected void _CheckCollisionPlayer(Vector3 vDir, float fDistance)
    {
        // An obstacle that has been knocked out can no longer hit the player.
        if(true == m_IsOut)
        {
            return;
        }

        RaycastHit hit;
        // The obstacle's collider is swept along vDir for fDistance against the Player layer only.
        // Callers pass the same distance they are about to move.
        if(true == colliderCast.colliderCast.Cast(vDir, out hit, fDistance, g_nLayerMask[(int)E_LAYER_MASK.Player]))
        {
            // The hit is ignored while the character is not checking obstacles.
            if(false == GSingletonMono<LJStageManager>.Inst.objChar.isCheckObstacle)
            {
                return;
            }

             GSingletonMono<LJStageManager>.Inst.objChar.SetHit(colliderCast.collider, hit.point);
        }
    }

    //---------------------------------------------------------------------------------------------------
    protected void _CreateAlert()
    {
        if(false == string.IsNullOrEmpty(dataAlert.strPrefab))
        {
            // World alerts are placed under the map transform. Every other type is placed under
            // the camera's screen transform.
            Transform tm        = (LJCSVAlert.E_TYPE.World == dataAlert.eType) ? GSingletonMono<LJMap>.Inst.tmCache : 
                                    GSingletonMono<LJStageManager>.Inst.mapCamera.tmCacheScreen;

            if(null != (m_stParticle = GSingletonMono<GParticleManager>.Inst.Add(dataAlert.strPrefab, tm)))
            {
                Transform tmParent      = m_stParticle.go.transform;

                switch(dataAlert.eType)
                {
                case LJCSVAlert.E_TYPE.World:
                    // World places the effect at an offset from the obstacle and Screen at a fixed
                    // point. Screen_XWorld uses the fixed point but takes x from the obstacle. For
                    // example, vPos (0,2,5) with the obstacle at x 3 gives (3,2,5).
                    tmParent.localPosition      = tmCache.localPosition + dataAlert.vPos;
                    break;
                case LJCSVAlert.E_TYPE.Screen:
                    tmParent.localPosition      = dataAlert.vPos;
                    break;
                case LJCSVAlert.E_TYPE.Screen_XWorld:
                    Vector3 vPos                = dataAlert.vPos;
                    vPos.x                      = tmCache.localPosition.x;
                    tmParent.localPosition      = vPos;
                    break;
                }

                tmParent.localRotation      = Quaternion.Euler(dataAlert.vRot);
            }

            // The alert sound plays whenever a prefab is named, even if the particle could not be
            // created.
            GSingletonMono<GSoundManager>.Inst.Add(dataAlert.strSound, false, null);
        }
    }

    //---------------------------------------------------------------------------------------------------
    protected void _DestroyAlert()
    {
        // Calling this with no alert shown does nothing, so it is safe to call repeatedly.
        if(null == m_stParticle)
        {
            return;
        }

        // The effect is returned only while GParticleManager still exists. The field is cleared in
        // both cases.
        if(GSingletonMono<GParticleManager>.IsValid())
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stParticle);
        }
        m_stParticle        = null;
    }

    //---------------------------------------------------------------------------------------------------
    private IEnumerator OnAlert()
    {
        bool IsExit         = false;
        while(false == IsExit)
        {
            // Each cycle shows the alert for fDuration and then hides it for fDelay, both in
            // scaled seconds. For example, 1 and 2 give one second visible and two hidden,
            // repeating while the obstacle stays enabled.
            _CreateAlert();
            // 경고이펙트 유지시간
            float fDuration     = dataAlert.fDuration;
            while(0.0f < fDuration)
            {
                // The delta is sampled on every frame of the duration and delay waits.
                float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
                fDuration       -= fDeltaTime;
                yield return null;
            }

            _DestroyAlert();
            // A zero fDelay ends the coroutine after the first showing.
            if(true == isAlertOnce)
            {
                IsExit          = true;
            }
            else
            {
                float fDelay        = dataAlert.fDelay;
                // At a time scale of 0 this countdown does not advance, so the alert waits while
                // the stage is paused.
                while(0.0f < fDelay)
                {
                    float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
                    fDelay          -= fDeltaTime;
                    yield return null;
                }
            }
        }
    }

    //---------------------------------------------------------------------------------------------------
    static public LJObjObstacle GetObjObstacle(Collider col)
    {
        // Walks from the collider's transform up through its parents and returns the first
        // obstacle found, or null if none is found before the root.
        Transform tmParent      = col.transform;

        LJObjObstacle obj       = null;
        for(; null != tmParent; tmParent = tmParent.parent)
        {
            if(null != (obj = tmParent.GetComponent<LJObjObstacle>()))
            {
                return obj;
            }
        }

        return null;
    }

    //---------------------------------------------------------------------------------------------------
    static public LJObjObstacle Create(LJCSVObstacle.S_Data stCSVData, bool IsActive = true)
    {
        // If the pool returns nothing, Create returns null.
        GameObject go       = GSingletonMono<LJMap>.Inst.pool.Add(stCSVData.strPrefab, false, GSingletonMono<LJMap>.Inst.tmCache);
        if(null == go)
        {
            return null;
        }

        LJObjObstacle ret    = null;

        // GetComponents also returns subclasses, so every obstacle component left over from an
        // earlier use of the pooled prefab is removed at once. This way the prefab ends up with
        // exactly the type this row needs.
        LJObjObstacle[] arObstacle      = go.GetComponents<LJObjObstacle>();
        if(null != arObstacle && 0 < arObstacle.Length)
        {
            for(int i=0; i<arObstacle.Length; ++i)
            {
                GameObject.DestroyImmediate(arObstacle[i]);
            }
            arObstacle      = null;
        }

        // The type is chosen in priority order. Floor moving wins over a bullet id, a bullet id
        // wins over a move-pattern id, and anything else becomes a fixed obstacle.
        if(true == stCSVData.IsFloorMoving)
        {
            LJObjObstacleFloorMove objFloorMove     = go.GetComponent<LJObjObstacleFloorMove>();
            if(null == objFloorMove)
            {
                objFloorMove    = go.AddComponent<LJObjObstacleFloorMove>();
            }
            ret             = objFloorMove;
        }
        else if(0 != stCSVData.nBulletID)
        {
            LJObjObstacleCannon objCannon       = go.GetComponent<LJObjObstacleCannon>();
            if(null == objCannon)
            {
                objCannon       = go.AddComponent<LJObjObstacleCannon>();
            }
            ret             = objCannon;
            // The cannon reads dataBullet to spawn and time its shots.
            ret.dataBullet        = GSingleton<LJCSVManager>.Inst.bullet.GetData(stCSVData.nBulletID);
        }
        else if(0 != stCSVData.nMovePatternID)
        {
            LJObjObstacleMove objMovePattern        = go.GetComponent<LJObjObstacleMove>();
            if(null == objMovePattern)
            {
                objMovePattern     = go.AddComponent<LJObjObstacleMove>();
            }
            ret             = objMovePattern;
            // LJObjObstacleMove walks the waypoints of this pattern.
            ret.dataMovePattern       = GSingleton<LJCSVManager>.Inst.movePattern.GetData(stCSVData.nMovePatternID);
        }
        else
        {
            LJObjObstacleFixed objFixed     = go.GetComponent<LJObjObstacleFixed>();
            if(null == objFixed)
            {
                objFixed     = go.AddComponent<LJObjObstacleFixed>();
            }
            ret             = objFixed;
        }

        // data and dataAlert are not assigned here.
        GCommon.SetLayer(go, LayerMask.NameToLayer("Obstacle"));
        ret.enabled         = true;
        ret.gameObject.SetActive(IsActive);
        return ret;
    }
}
