/*
 * Floor-number marker placed on the ground. Create takes a Ground_Mark prefab instance from
 * LJMap's pool under the given parent, makes sure it has this component, and activates it. Setting
 * floor writes the number into the first UILabel found on this object or its children.
 */
using UnityEngine;

public class LJMapGroundMark : MonoBehaviour
{
	Transform 	m_tmCache;
	UILabel 	m_uiLabelFloor;
	
	public Transform tmCache
	{
		get 
		{ 
			if( null == m_tmCache )	
				m_tmCache = gameObject.transform;
			
			return m_tmCache; 
		}
	} // tmCache
	
	UILabel uiLabelFloor
	{
		get
		{
			if( null == m_uiLabelFloor )
				m_uiLabelFloor = GetComponentInChildren<UILabel>();
			
			return m_uiLabelFloor;
		} // get
	} // uiLabelFloor
	
	public int floor { set { uiLabelFloor.text = value.ToString(); } } // floor
	
	public static LJMapGroundMark Create( Transform tmParent )
	{
		GameObject obj = GSingletonMono<LJMap>.Inst.pool.Add( "Prefabs/Ground/Ground_Mark", false, tmParent );
		
		LJMapGroundMark groundMark = obj.GetComponent<LJMapGroundMark>();
		if( null == groundMark )
			groundMark = obj.AddComponent<LJMapGroundMark>();

		obj.SetActive( true );
		return groundMark;
	} // Create
} // LJMapGroundMark
