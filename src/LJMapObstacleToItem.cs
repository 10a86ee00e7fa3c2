/*
 * While the ChangeItem buff is active, turns obstacles into items. OnEnable plays each obstacle's
 * destruction effect and spawns the items from its spawn-item data at offsets from the obstacle,
 * linking each item back through objObstacle and flagging the obstacle changed. Update and the
 * unbeatable setter give the spawned items the buff's remaining time once one second or less is
 * left. OnDisable clears the obstacles' flags and destroys the items.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJMapObstacleToItem : MonoBehaviour
{
	LJBuff 					m_buff = null;
	List<LJObjObstacle>		m_listObstcle = new List<LJObjObstacle>();
	List<LJObjItem>			m_listItem = new List<LJObjItem>();
	bool					m_IsUnbeatable;

	public bool unbeatable
	{
		set
		{
			if( m_IsUnbeatable != value )
			{
				m_IsUnbeatable = value;
				
				if( value )
				{					
					for( int i = m_listItem.Count; 0 < i; )
					{
						LJObjItem item = m_listItem[i-=1];
						// Items that are null or no longer linked to an obstacle are pruned; the
						// backward walk keeps RemoveAt from shifting entries not yet visited.
						if( null == item || null == item.objObstacle )
						{
							m_listItem.RemoveAt( i );
							continue;
						} // if
				
						item.unbeatableTime = m_buff.leftTime;
					} // for
				} // if
				else
				{
					for( int i = m_listItem.Count; 0 < i; )
					{
						LJObjItem item = m_listItem[i-=1];
						if( null == item || null == item.objObstacle )
						{
							m_listItem.RemoveAt( i );
							continue;
						} // if
				
						item.unbeatableTime = 0f;
					} // for
				} // if ~ else
			} // if	
		} // unbeatable
	} // unbeatable
	
	void Update()
	{
		if( null == m_buff )
			return;
			
		if( m_buff.leftTime <= 1.0f )
			unbeatable = true;
		else
			unbeatable = false;		
	} // Update
	
	void OnEnable()
	{
		if( null == ( m_buff = GSingletonMono<LJBuffManager>.Inst.GetBuff( LJCSVUpgrade.E_TYPE.ChangeItem ) ) )
			return;
				
		foreach( KeyValuePair<int, LJMap.S_Floor> row in GSingletonMono<LJMap>.Inst.hashFloor )
		{
			for( int i = 0, nCount = row.Value.listObstacle.Count; i < nCount; ++i )
			{
				if( null == row.Value.listObstacle[i] )
					continue;
				
				// DestructionFX runs for every non-null obstacle, including ones AddObstacle then
				// skips for having no change ID.
				row.Value.listObstacle[i].DestructionFX();
				AddObstacle( row.Value.listObstacle[i] );
			} // for
		} // for
	} // OnEnable
	
	void OnDisable()
	{
		if( 0 < m_listObstcle.Count )
		{
			for( int i = 0, nCount = m_listObstcle.Count; i < nCount; ++i )
			{
				if( null == m_listObstcle[i] )
					continue;
				
				m_listObstcle[i].changed = false;
			} // for
			m_listObstcle.Clear();
		} // if
		
		if( 0 < m_listItem.Count )
		{
			for( int i = 0, nCount = m_listItem.Count; i < nCount; ++i )
			{
				if( null == m_listItem[i] )
					continue;
				
				m_listItem[i].Destroy();
			} // for
			m_listItem.Clear();
		} // if

		unbeatable 	= false;
		m_buff 		= null;
	} // OnDisable

	public void AddObstacle( LJObjObstacle obstacle )
	{
		// An nItemChangeID of 0 means there is nothing to turn into, so the obstacle is neither
		// flagged nor tracked.
		if( null == obstacle || 0 == obstacle.data.nItemChangeID )
			return;
		
		LJCSVSpawnItemObject.S_Data spawnObject = GSingleton<LJCSVManager>.Inst.spawnItemObject.GetData( obstacle.data.nItemChangeID );
		
		// Example: nItemCount 3 spawns itemList[0] to itemList[2], each at the obstacle position
		// plus that entry's vPos with zero rotation. Items that CreateItem fails to make are
		// skipped.
		for( int i = 0; i < spawnObject.nItemCount; ++i )
		{
			LJObjItem objItem = GSingletonMono<LJMap>.Inst.CreateItem( spawnObject.itemList[i].nID, 
																obstacle.floorID, 
																obstacle.tmCache.localPosition + spawnObject.itemList[i].vPos, 
																Vector3.zero, 
																true );
			if( null != objItem )
			{
				objItem.objObstacle = obstacle;
				if( m_IsUnbeatable )
					objItem.unbeatableTime = m_buff.leftTime;
				
				m_listItem.Add( objItem );
			} // if
		} // for
		
		// Flagged and recorded however many items were spawned, even none, so OnDisable always
		// clears its flag.
		obstacle.changed = true;
		m_listObstcle.Add( obstacle );
	} // AddObstacle
} // LJMapObstacleToItem
