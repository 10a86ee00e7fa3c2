/*
 * While the Giant buff exists, replaces the map's grounds and walls with fever versions. OnEnable
 * fetches the buff and walks every floor in LJMap.hashFloor, creating a fever object at each
 * original's position, rotation and theme, linking it to the original and flagging the original
 * changed. OnDisable destroys the fever objects, clears the flags and hands objGroundNow back to
 * the original ground. Update watches the buff's remaining time; at one second or less, the
 * unbeatable setter writes that time into each fever object's unbeatableTime, and otherwise writes
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJMapChangeGround : MonoBehaviour
{
	/// <summary>
	/// Null when OnEnable found no Giant buff, and then Update does nothing.
	/// </summary>
	LJBuff									m_buff;
	List<LJObjMapGround>					m_listGround 		= new List<LJObjMapGround>();
	List<LJObjMapGround>					m_listGroundFever 	= new List<LJObjMapGround>();
	List<LJObjMapWall>						m_listWall 			= new List<LJObjMapWall>();
	List<LJObjMapWall>						m_listWallFever 	= new List<LJObjMapWall>();
	bool									m_IsUnbeatable;
			
	public bool unbeatable
	{
		set
		{
			// Acts only when the state changes, so the per-frame calls from Update do no work
			// while the value holds.
			if( m_IsUnbeatable != value )
			{
				m_IsUnbeatable = value;
				
				if( value )
				{					
					// Walks backwards so that RemoveAt can drop fever entries whose original is
					// gone without skipping the next entry.
					for( int i = m_listGroundFever.Count; 0 < i; )
					{
						LJObjMapGround ground = m_listGroundFever[i-=1];
						if( null == ground.objGround )
						{
							m_listGroundFever.RemoveAt( i );
							continue;
						} // if

						// The remaining time is copied once, at the moment the state flips, not on
						// every frame.
						ground.unbeatableTime = m_buff.leftTime;
					} // for
					
					for( int i = m_listWallFever.Count; 0 < i; )
					{
						LJObjMapWall wall = m_listWallFever[i-=1];
						if( null == wall.objWall )
						{
							m_listWallFever.RemoveAt( i );
							continue;
						} // if

						wall.unbeatableTime = m_buff.leftTime;
					} // for
				} // if
				else
				{
					for( int i = m_listGroundFever.Count; 0 < i; )
					{
						LJObjMapGround ground = m_listGroundFever[i-=1];
						if( null == ground.objGround )
						{
							m_listGroundFever.RemoveAt( i );
							continue;
						} // if

						ground.unbeatableTime = 0f;
					} // for
					
					for( int i = m_listWallFever.Count; 0 < i; )
					{
						LJObjMapWall wall = m_listWallFever[i-=1];
						if( null == wall.objWall )
						{
							m_listWallFever.RemoveAt( i );
							continue;
						} // if

						wall.unbeatableTime = 0f;
					} // for
				} // if ~ else
			} // if	
		} // unbeatable
	} // unbeatable
	
	void Update()
	{
		if( null == m_buff )
			return;
		
		// Example: leftTime 0.8 sets unbeatable to true; any value above 1.0 sets it to false.
		if( m_buff.leftTime <= 1.0f )
			unbeatable = true;
		else
			unbeatable = false;		
	} // Update
	
	void OnEnable()
	{
		if( null == ( m_buff = GSingletonMono<LJBuffManager>.Inst.GetBuff( LJCSVUpgrade.E_TYPE.Giant ) ) )
			return;
		
		foreach( KeyValuePair<int, LJMap.S_Floor> row in GSingletonMono<LJMap>.Inst.hashFloor )
		{
			for( int i = 0, nCount = row.Value.listGround.Count; i < nCount; ++i )
			{
				AddGround( row.Value.listGround[i] );
				
				// If the map's current ground is being replaced, the fever copy becomes current.
				// This relies on AddGround having just appended that copy as the last list
				// element.
				if( GSingletonMono<LJMap>.Inst.objGroundNow == row.Value.listGround[i] )
					GSingletonMono<LJMap>.Inst.objGroundNow = m_listGroundFever[m_listGroundFever.Count-1];
			} // for
			
			for( int i = 0, nCount = row.Value.listWall.Count; i < nCount; ++i )
				AddWall( row.Value.listWall[i] );
		} // for
	} // OnEnable
	
	void OnDisable()
	{
		if( 0 < m_listGroundFever.Count )
		{
			for( int i = 0, nCount = m_listGroundFever.Count; i < nCount; ++i )
			{
				// The current ground is pointed back at its original before the fever copy is
				// destroyed.
				if( GSingletonMono<LJMap>.Inst.objGroundNow == m_listGroundFever[i] )
					GSingletonMono<LJMap>.Inst.objGroundNow = m_listGroundFever[i].objGround;
				
				m_listGroundFever[i].Destroy();
			} // for
			m_listGroundFever.Clear();
		} // if
		
		if( 0 < m_listGround.Count )
		{
			for( int i = 0, nCount = m_listGround.Count; i < nCount; ++i )
			{
				// AddGround flagged these originals as changed; clearing the flag restores them.
				m_listGround[i].changed = false;
			} // for
			m_listGround.Clear();
		} // if
		
		if( 0 < m_listWallFever.Count )
		{
			for( int i = 0, nCount = m_listWallFever.Count; i < nCount; ++i )
			{
				m_listWallFever[i].Destroy();
			} // for
			m_listWallFever.Clear();
		} // if
		
		if( 0 < m_listWall.Count )
		{
			for( int i = 0, nCount = m_listWall.Count; i < nCount; ++i )
			{
				m_listWall[i].changed = false;
			} // for
			m_listWall.Clear();
		} // if
		
		// The lists are already empty here, so this only resets m_IsUnbeatable and the next
		// OnEnable starts from false.
		unbeatable 	= false;
		m_buff 		= null;
	} // OnDisable
	
	/// <summary>
	/// Spawns a fever ground through LJMap.CreateGround, using the fever ID for the current stage
	/// mode and the original's floor, position, rotation and theme. The pair is recorded and the
	/// original is flagged only if creation succeeds. If the unbeatable phase has already begun,
	/// the copy gets the buff's remaining time right away, because the setter will not run again
	/// until the state flips.
	/// </summary>
	public void AddGround( LJObjMapGround ground )
	{
		if( null == ground )
			return;
		
		LJObjMapGround objFeverGround = GSingletonMono<LJMap>.Inst.CreateGround( GSingleton<LJCSVManager>.Inst.ground.GetFeverID( GSingletonMono<LJStageManager>.Inst.mode ), 
															 ground.floorID, 
															 ground.tmCache.localPosition, 
															 ground.tmCache.localRotation.eulerAngles,
															 ground.selTheme );
		
		if( null != objFeverGround )
		{
			objFeverGround.objGround = ground;
			m_listGroundFever.Add( objFeverGround );
			
			ground.changed = true;
			if( m_IsUnbeatable )
				objFeverGround.unbeatableTime = m_buff.leftTime;
			
			m_listGround.Add( ground );
		} // if
	} // AddGround
	
	/// <summary>
	/// Works like AddGround for walls, using the wall table's fever ID and LJMap.CreateWall.
	/// </summary>
	public void AddWall( LJObjMapWall wall )
	{
		if( null == wall )
			return;

		LJObjMapWall objFeverWall = GSingletonMono<LJMap>.Inst.CreateWall( GSingleton<LJCSVManager>.Inst.wall.GetFeverID( GSingletonMono<LJStageManager>.Inst.mode ), 
															wall.floorID, 
															wall.tmCache.localPosition, 
															wall.tmCache.localRotation.eulerAngles,
															wall.selTheme );
		
		if( null != objFeverWall )
		{
			objFeverWall.objWall = wall;
			m_listWallFever.Add( objFeverWall );
			
			wall.changed = true;
			if( m_IsUnbeatable )
				objFeverWall.unbeatableTime = m_buff.leftTime;
			
			m_listWall.Add( wall );
		} // if
	} // AddWall
} // LJMapChangeGround
