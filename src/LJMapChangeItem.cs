/*
 * Under the Giant buff, swaps each map item that has a fever item ID for a fever item created in
 * its place. OnEnable builds these pairs from every floor. Update flips unbeatable once the buff
 * has one second or less left, and the setter then passes that time to the fever items. OnDisable
 * clears the originals' changed flags, unlinks and destroys the fever items, and forgets the buff.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJMapChangeItem : MonoBehaviour
{
	LJBuff									m_buff = null;
	List<LJObjItem>							m_listItem 		= new List<LJObjItem>();
	List<LJObjItem>							m_listItemFever = new List<LJObjItem>();
	bool									m_IsUnbeatable;
	
	public bool unbeatable
	{
		set
		{
			if( m_IsUnbeatable != value )
			{
				m_IsUnbeatable = value;
				
				if( value )
				{					
					// Walks backwards so entries whose original item is gone can be removed in
					// place.
					for( int i = m_listItemFever.Count; 0 < i; )
					{
						LJObjItem item = m_listItemFever[i-=1];
						if( null == item.objItem )
						{
							m_listItemFever.RemoveAt( i );
							continue;
						} // if

						item.unbeatableTime = m_buff.leftTime;
					} // for
				} // if
				else
				{
					for( int i = m_listItemFever.Count; 0 < i; )
					{
						LJObjItem item = m_listItemFever[i-=1];
						if( null == item.objItem )
						{
							m_listItemFever.RemoveAt( i );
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
		// Without a Giant buff nothing is replaced, and m_buff stays null so Update stays idle.
		if( null == ( m_buff = GSingletonMono<LJBuffManager>.Inst.GetBuff( LJCSVUpgrade.E_TYPE.Giant ) ) )
			return;
				
		foreach( KeyValuePair<int, LJMap.S_Floor> row in GSingletonMono<LJMap>.Inst.hashFloor )
		{
			for( int i = 0, nCount = row.Value.listItem.Count; i < nCount; ++i )
				AddItem( row.Value.listItem[i] );
		} // for
	} // OnEnable	
	
	void OnDisable()
	{
		if( 0 < m_listItem.Count )
		{
			for( int i = 0, nCount = m_listItem.Count; i < nCount; ++i )
			{
				if( m_listItem[i].changed )
					m_listItem[i].changed = false;
			} // for
			m_listItem.Clear();
		} // if
		
		if( 0 < m_listItemFever.Count )
		{
			for( int i = 0, nCount = m_listItemFever.Count; i < nCount; ++i )
			{
				m_listItemFever[i].objItem = null;
				m_listItemFever[i].Destroy();
			} // for
			m_listItemFever.Clear();
		} // if
		
		// The lists are empty by now, so this only resets the flag for the next enable.
		unbeatable 	= false;
		m_buff 		= null;
	} // OnDisable
	
	public void AddItem( LJObjItem item )
	{
		// A fever copy carries objItem, so it is never replaced again. An item whose data has
		// fever ID 0 is left as it is.
		if( null == item || 
			null != item.objObstacle || // 장애물 관련인 것은 무시 함. 
			null != item.objItem || // LJObjObstacle 또는 LJObjItem 들이 원본 item 이므로 changed 가 중복되어 다시 아이템일 경우 
			0 == item.data.nFeverItemID )
			return;

		LJObjItem objFeverItem = GSingletonMono<LJMap>.Inst.CreateItem( item.data.nFeverItemID, 
															item.floorID, 
															item.tmCache.localPosition, 
															item.tmCache.localRotation.eulerAngles, 
															true );
		// The original is flagged and tracked only when CreateItem returns an item; position and
		// rotation are copied from the original.
		if( null != objFeverItem )
		{
			objFeverItem.objItem = item;
			m_listItemFever.Add( objFeverItem );
			
			item.changed = true;
			if( m_IsUnbeatable )
				objFeverItem.unbeatableTime = m_buff.leftTime;
			
			m_listItem.Add( item );
		} // if
	} // AddItem
} // LJMapChangeItem
