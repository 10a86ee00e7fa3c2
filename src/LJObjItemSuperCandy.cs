/*
 * Candy item that spins at -240 degrees per second about its local Y axis. On pickup it adds its
 * nValue to the stage's cp after a detached effect.
 */
using UnityEngine;

public class LJObjItemSuperCandy : LJObjItem 
{
    public override void Update()
    {
        Vector3            v       = new Vector3(0f, -240f, 0f);
        tmCache.Rotate(v * Time.smoothDeltaTime);

		base.Update();
    }

    public override void GetItem()
    {
		if (!_IsEnableGetItem()) return;

        // GetItem Effect
        var              effect    = GSingletonMono<GParticleManager>.Inst.Add(
            "Prefabs/Effect/Effect_GetItem_Candy", tmCache);
        if ( null != effect )
        {
            effect.go.transform.parent  = null;
        }

        GSingletonMono<LJStageManager>.Inst.cp += data.nValue;
		base.GetItem();
    }
};
