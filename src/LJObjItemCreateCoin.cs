/*
 * When picked up, spawns nCount items of type nValue on the next floor from one point. They are
 * spread both ways along the ground's right axis, out to where the collider casts hit.
 */
using UnityEngine;

public class LJObjItemCreateCoin : LJObjItem
{
	public override void GetItem()
	{
		if (false == _IsEnableGetItem())
		{
			return;
		}
		
		LJCSVItemObject.S_Data itemData = GSingleton<LJCSVManager>.Inst.itemObject.GetData(data.nValue);
		LJObjMapGround groundL = GSingletonMono<LJMap>.Inst.FindGround(floorID, tmCache.localPosition);
		LJObjMapGround groundR = GSingletonMono<LJMap>.Inst.FindGround(floorID + 1, tmCache.localPosition);
		
		Vector3 vDir = groundR.tmCache.right;
		RaycastHit raycastR;
		colliderCast.colliderCast.Cast(vDir, out raycastR, float.PositiveInfinity, g_nLayerMask[2]);
		RaycastHit raycastL;
		colliderCast.colliderCast.Cast(-vDir, out raycastL, float.PositiveInfinity, g_nLayerMask[2]);
		
		// Spawn point is shifted by the offset between the two floors' grounds and raised by the
		// spawned item's height.
		Vector3 vPos = tmCache.localPosition + (groundR.tmCache.localPosition - groundL.tmCache.localPosition) + Vector3.up * itemData.fHeight;
		float fDistP = raycastR.distance;
		float fDistN = raycastL.distance;
		
		// Spaces the items over the combined width; e.g. 5 units right plus 3 left with nCount 5
		// gives a step of 2.
		float fStep = (fDistN + fDistP) / (data.nCount - 1);
		float fDistanceP = 0f;
		float fDistanceN = 0f;
		
		// Fills the right side first, then the left; the loop ends when neither side can place
		// another item.
		while (true)
		{
			if (false == _CreateItem(vPos, vDir, ref fDistanceP, fDistP, fStep))
			{
				if (false == _CreateItem(vPos, -vDir, ref fDistanceN, fDistN, fStep))
				{
					break;
				}
			}
		}
		enabledCollider = false;
	}
	bool _CreateItem(Vector3 vPos, Vector3 vDir, ref float fDistance, float fTotal, float fStep)
	{
		// A side with no cast distance, or one already past its total, stops producing items.
		if (Mathf.Approximately(fTotal, 0f) || fTotal < fDistance)
		{
			return false;
		}
		LJObjItem objCoin = GSingletonMono<LJMap>.Inst.CreateItem(data.nValue, floorID + 1, vPos, Vector3.zero, false);
		if (null == objCoin)
		{
			fDistance += fStep;
			return true;
		}
		objCoin.targetPos = vPos + vDir.normalized * fDistance;
		
		// The item at distance 0 slides at once; the others wait 0.3 s.
		if (Mathf.Approximately(fDistance, 0f))
		{
			objCoin.delayMoving = 0f;
		}
		else
		{
			objCoin.delayMoving = 0.3f;
		}
		objCoin.rotateTime = 0.3f;
		
		fDistance += fStep;
		return true;
	}
}
