/*
 * Pickup that adds only the pickup-allowed check in front of the base behaviour.
 */
using UnityEngine;

public class LJObjItemClearBox : LJObjItem
{
	public override void GetItem()
	{
		if (false == _IsEnableGetItem())
		{
			return;
		}
		
		base.GetItem();
	}
}
