/*
 * Turns the map's obstacleToItem component on while the buff runs and off when it ends.
 */
using UnityEngine;

public class LJBuffChangeItem : LJBuff
{
	public override void OnStart()
	{
        base.OnStart();

        GSingletonMono<LJMap>.Inst.obstacleToItem.enabled = true;
	}

	public override void OnEnd()
	{
        base.OnEnd();

        GSingletonMono<LJMap>.Inst.obstacleToItem.enabled = false;
	}
}
