/*
 * Manages a pooled wall piece of the map. Create takes the prefab from LJMap's pool, resolving its
 * theme-specific resource id when asked. It reuses or adds this component, puts the object on the
 * "Wall" layer and records the theme. The inherited LJObject.Update removes the wall once it is
 * more than 16 units behind the camera.
 */
using UnityEngine;

public class LJObjMapWall : LJObject
{
    public LJCSVWall.S_Data data { get; set; }
    public LJObjMapWall objWall { get; set; }
    public int selTheme { get; set; }

    public override E_OBJ_TYPE objType
    {
        get
        {
            return E_OBJ_TYPE.Wall;
        }
    }

    public override float destroyDistance
    {
        get
        {
            // LJObject.Update compares cameraDistance against this value while the wall is on the
            // trailing side of the scroll direction.
            return 16.0f;
        }
    }

    //---------------------------------------------------------------------------------------------------
    public override void Destroy()
    {
        base.Destroy();
        // objWall is cleared after the base removal, so the pooled object keeps no link to another
        // wall.
        objWall         = null;
    }

    //---------------------------------------------------------------------------------------------------
    public static LJObjMapWall Create(string strPrefab, bool IsTheme, int nSelTheme, bool IsActive = true)
    {
        // If the pool returns nothing, Create returns null before any component work. Unlike the
        // ground tile, data is not set here.
        GameObject go           = GSingletonMono<LJMap>.Inst.pool.Add((true == IsTheme) ? LJMapBG.GetResID(strPrefab, nSelTheme) : strPrefab, 
                                                                                                    false, GSingletonMono<LJMap>.Inst.tmCache);

        if(null == go)
        {
            return null;
        }

        LJObjMapWall objWall        = go.GetComponent<LJObjMapWall>();
        if(null == objWall)
        {
            objWall        = go.AddComponent<LJObjMapWall>();
        }
        GCommon.SetLayer(go, LayerMask.NameToLayer("Wall"));
        objWall.enabled         = true;
        objWall.selTheme          = nSelTheme;
        objWall.gameObject.SetActive(IsActive);
        return objWall;
    }
}
