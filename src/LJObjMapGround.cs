/*
 * Manages one pooled ground tile of the scrolling map. Create takes the tile from LJMap's pool and
 * sets its layer, theme and active state. The inherited LJObject.Update measures the tile against
 * the camera each frame. Once the tile is on the trailing side of the camera's scroll direction,
 * at least 9.2 units away, and the ground is moving, Update starts a jitter coroutine.
 * SetDropGround can then replace that jitter with a steady fall. OnDisable stops both coroutines
 * and clears their state, so a reused tile starts level. GetSpeed turns the tile's CSV data into a
 * movement-speed multiplier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LJObjMapGround : LJObject
{
    /// <summary>
    /// Created on the first read of shake and reused after that.
    /// </summary>
    private GCameraShakeSphere      m_shake;
    /// <summary>
    /// A null handle means the coroutine is not running. Update and SetDropGround test both handles
    /// so that neither coroutine is started twice.
    /// </summary>
    private Coroutine       m_coroutineDrop;
    private Coroutine       m_coroutineQuake;
    /// <summary>
    /// Vertical offset last applied by OnQuake. It is reset to zero when the tile is disabled.
    /// </summary>
    private float           m_fQuakeHeight;

    public LJCSVGround.S_Data data { get; set; }
    public LJMapGroundMark mark { get; set; }
    public int selTheme { get; set; }
    public LJObjMapGround objGround { get; set; }
    /// <summary>
    /// When this is false, GetSpeed returns the neutral multiplier 1. OnDisable sets it back to
    /// true for the next use of the pooled tile.
    /// </summary>
    public bool enabledFX { get; set; }

    public override E_OBJ_TYPE objType
    {
        get
        {
            return E_OBJ_TYPE.Ground;
        }
    }

    public GCameraShakeSphere shake
    {
        get
        {
            // On first use the component is added and pointed at this tile's own transform, with
            // only its y flag set.
            if(null == m_shake)
            {
                m_shake = this.gameObject.AddComponent<GCameraShakeSphere>();
                m_shake.tmCamera      = tmCache;
                m_shake.x       = false;
                m_shake.y       = true;
                m_shake.z       = false;
            }
            return m_shake;
        }
    }

    public override float destroyDistance
    {
        get
        {
            // Tiles on floor 0 stay until they are more than 20 units behind the camera, tiles on
            // other floors until 12. LJObject.Update compares cameraDistance against this value.
            if(0 == floorID)
            {
                return 20.0f;
            }
            else
            {
                return 12.0f;
            }
        }
    }

    public float quakeHeight
    {
        get
        {
            return m_fQuakeHeight;
        }
    }

    //---------------------------------------------------------------------------------------------------
    private void Start()
    {
    }

    //---------------------------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        // The quake starts at most once per activation. After OnDrop stops the quake it clears
        // only the quake handle, and the still-set drop handle keeps the quake from restarting.
        if(0.0f > cameraDot && 0.0f < GSingletonMono<LJMap>.Inst.groundSpeed && null == m_coroutineQuake && 
            null == m_coroutineDrop && 9.2f <= cameraDistance)
        {
            m_coroutineQuake      = StartCoroutine(OnQuake());
        }
    }

    //---------------------------------------------------------------------------------------------------
    private void OnDisable()
    {
        // Clears all running coroutines and the per-use state, so the tile is ready when the pool
        // hands it out again.
        StopAllCoroutines();

        m_coroutineQuake      = null;
        m_coroutineDrop       = null;
        enabledFX       = true;

        m_fQuakeHeight        = 0.0f;
    }

    //---------------------------------------------------------------------------------------------------
    public void RemoveMark()
    {
        if(null != mark)
        {
            // Returns the mark to the pool only while LJMap still exists. The reference is cleared
            // in both cases.
            if(GSingletonMono<LJMap>.IsValid())
            {
                GSingletonMono<LJMap>.Inst.pool.Remove(mark.gameObject, GSingletonMono<LJMap>.Inst.tmCache);
            }
            mark          = null;
        }
    }

    //---------------------------------------------------------------------------------------------------
    private IEnumerator OnQuake()
    {
        // The base position is captured once, so each frame's offset replaces the last one instead
        // of adding to it.
        Vector3 vPos        = tmCache.localPosition;
        while(true)
        {
            float fDeltaTime    = Time.smoothDeltaTime;
            // Random.Range with int arguments returns 0 to 3. The factor is therefore -1.5, -0.5,
            // 0.5 or 1.5. At a 0.016 s delta the tile sits at most 0.024 above or below its base.
            m_fQuakeHeight      = (Random.Range(0, 4) + -1.5f) * fDeltaTime;
            tmCache.localPosition = vPos + Vector3.up * m_fQuakeHeight;

            yield return null;
        }
    }

    //---------------------------------------------------------------------------------------------------
    private IEnumerator OnDrop(float fDropSpeed, Vector3 vDir)
    {
        // The quake runs for another 0.1 s. It is then stopped so that only one coroutine writes
        // localPosition.
        yield return new WaitForSeconds(0.1f);
        if(null != m_coroutineQuake)
        {
            StopCoroutine(m_coroutineQuake);
            m_coroutineQuake    = null;
        }

        while(true)
        {
            float fDeltaTime    = Time.smoothDeltaTime;
            Vector3 vPos        = tmCache.localPosition;
            // The tile moves against vDir at fDropSpeed units per second until it is disabled. For
            // example, 5 units per second at 60 fps moves it about 0.083 per frame.
            vPos -= vDir * fDropSpeed * fDeltaTime;
            tmCache.localPosition = vPos;

            yield return null;
        }
    }

    //---------------------------------------------------------------------------------------------------
    public override void Destroy()
    {
        base.Destroy();

        objGround       = null;
    }

    //---------------------------------------------------------------------------------------------------
    public void SetDropGround()
    {
        // Only a tile that is already quaking can start dropping, and only once. The drop
        // direction is the camera's current scroll direction.
        if(null != m_coroutineQuake && null == m_coroutineDrop)
        {
            m_coroutineDrop   = StartCoroutine(OnDrop(data.fDropSpeed, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir));
        }
    }

    //---------------------------------------------------------------------------------------------------
    public float GetSpeed(float fDir, bool IsMoveSpeedIgnore)
    {
        // With effects off the multiplier is neutral. The result depends on the tile type and on
        // fDir, which is compared against ±1.
        if(false == enabledFX)
        {
            return 1.0f;
        }

        switch(data.eType)
        {
        case LJCSVGround.E_TYPE.Normal:
            return data.fMoveSpeedRate;
        case LJCSVGround.E_TYPE.Left:
            // On a Left tile, fDir 1 gets fMoveSpeedRate and any other value gets
            // fMoveInvSpeedRate. For example, fDir -1 gets the inverse rate. Right tiles mirror
            // this with -1.
            if(true == Mathf.Approximately(fDir, 1.0f))
            {
                return data.fMoveSpeedRate;
            }else
            {
                return data.fMoveInvSpeedRate;
            }
        case LJCSVGround.E_TYPE.Right:
            if(true == Mathf.Approximately(fDir, -1.0f))
            {
                return data.fMoveSpeedRate;
            }
            else
            {
                return data.fMoveInvSpeedRate;
            }
        case LJCSVGround.E_TYPE.ChangeSpeed:
            // The caller's ignore flag cancels the rate of a ChangeSpeed tile.
            if(IsMoveSpeedIgnore == true)
            {
                return 1.0f;
            }
            else
            {
                return data.fMoveSpeedRate;
            }
        }

        // Any tile type not listed above yields 0.
        return 0.0f;
    }

    //---------------------------------------------------------------------------------------------------
    public static LJObjMapGround Create(string strPrefab, bool IsTheme, int nSelTheme, bool IsActive = true)
    {
        // For themed prefabs the resource id comes from LJMapBG.GetResID with the theme index. If
        // the pool returns nothing, Create returns null.
        GameObject go           = GSingletonMono<LJMap>.Inst.pool.Add((true == IsTheme) ? LJMapBG.GetResID(strPrefab, nSelTheme) : strPrefab, 
                                                                                                    false, GSingletonMono<LJMap>.Inst.tmCache);

        if(null == go)
        {
            return null;
        }

        // An LJObjMapGround already on the prefab is reused, and one is added only if it is
        // missing.
        LJObjMapGround objGround        = go.GetComponent<LJObjMapGround>();
        if(null == objGround)
        {
            objGround       = go.AddComponent<LJObjMapGround>();
        }
        GCommon.SetLayer(go, LayerMask.NameToLayer("Ground"));
        // Only the theme, layer and active state are set here. data, which GetSpeed and
        // SetDropGround read, is not assigned by Create.
        objGround.selTheme        = nSelTheme;
        objGround.enabled         = true;
        objGround.gameObject.SetActive(IsActive);
        return objGround;
    }
}
