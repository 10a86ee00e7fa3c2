/*
 * Moves a bullet fired by a cannon in a straight line, checking for player hits along the way. It
 * returns the bullet to the pool once it has travelled dataBullet.fDistance. Because it is an
 * LJObjObstacle, a knocked-out bullet stops this movement and follows the base class's flight
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJObjObstacleBullet : LJObjObstacle
{
    /// <summary>
    /// Distance covered since Create. Create sets it back to zero on each reuse.
    /// </summary>
    private float m_fDistance;
    private Vector3 m_vDir  = Vector3.zero;

    public override E_OBJ_TYPE objType
    {
        get
        {
            return E_OBJ_TYPE.Bullet;
        }
    }

    //---------------------------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        if(false == m_IsOut)
        {
            float fDeltaTime    = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;

            Vector3 vPos        = tmCache.localPosition;
            // The step is the distance for this frame. It is checked against the player before it
            // is applied, so fast bullets cannot pass through the player between frames.
            float fSpeed        = dataBullet.fSpeed * fDeltaTime;
            _CheckCollisionPlayer(m_vDir, fSpeed);

            m_fDistance         += fSpeed;
            // For example, at fSpeed 10 and fDistance 20 the bullet is returned to the pool after
            // about 2 scaled seconds.
            if(dataBullet.fDistance <= m_fDistance)
            {
                GSingletonMono<LJMap>.Inst.pool.Remove(this.gameObject, GSingletonMono<LJMap>.Inst.tmCache);
            }

            vPos        += m_vDir * fSpeed;
            tmCache.localPosition       = vPos;

            // vRotate is a rotation in degrees per second.
            tmCache.Rotate(dataBullet.vRotate * fDeltaTime);
        }
    }

    //---------------------------------------------------------------------------------------------------
    static public LJObjObstacleBullet Create(LJCSVBullet.S_Data stCSV, Vector3 vPos, Vector3 vDir, LJCSVObstacle.S_Data parentData, int nFloorID)
    {
        // Create returns null without touching the pool when the bullet row has no prefab.
        if(true == string.IsNullOrEmpty(stCSV.strPrefab))
        {
            return null;
        }

        GameObject go       = GSingletonMono<LJMap>.Inst.pool.Add(stCSV.strPrefab, true, GSingletonMono<LJMap>.Inst.tmCache);
        LJObjObstacleBullet obj       = go.GetComponent<LJObjObstacleBullet>();
        if(null == obj)
        {
            obj       = go.AddComponent<LJObjObstacleBullet>();
        }
        obj.m_fDistance     = 0.0f;
        obj.dataBullet        = stCSV;
        obj.m_vDir          = vDir;

        obj.tmCache.localPosition   = vPos;
        // The bullet carries the firing obstacle's row and floor.
        obj.data                    = parentData;
        obj.floorID                 = nFloorID;

        if(true == stCSV.IsDirRotate)
        {
            // With IsDirRotate set, the model faces its direction of travel.
            obj.tmCache.localRotation   = Quaternion.LookRotation(vDir.normalized,Vector3.up);
        }

        GCommon.SetLayer(go, LayerMask.NameToLayer("Obstacle"));

        return obj;
    }
}
