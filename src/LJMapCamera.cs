/*
 * Scrolls the map camera each frame. A pending scrollAmount is used up in eased steps whose
 * fraction, scrollValue, grows over time. While the ground is moving, the camera also climbs by
 * the ground speed plus the current ground's down speed, scaled by that ground's scroll rate and
 * the MapScroll buff. Only the eased step is passed to the stage background through UpdateBG. The
 * first read of tmCache records the starting local position, which Reset restores and
 * GetWorldToLocalPos uses.
 */
using UnityEngine;

public class LJMapCamera : MonoBehaviour
{	
	Transform 		m_tmCache;
	Transform		m_tmCacheScreen;
 	Transform		m_tmCacheBG;
	
	/// <summary>
	/// Stays zero until tmCache is first read, so Reset and GetWorldToLocalPos only work from the
	/// real start after that read.
	/// </summary>
	Vector3			m_vInitPos = Vector3.zero;	
	
	public Vector3	scrollDir 		{ get; set; }
	public Vector3	scrollAmount 	{ get; set; }
	public Vector3 	scrollDelta		{ get; set; }
	public float	scrollValue 	{ get; set; }
	
	public Transform tmCache
	{
		get 
		{ 
			if( null == m_tmCache )
			{
				m_tmCache 		= base.transform;
				m_vInitPos  	= m_tmCache.localPosition;
			}
			return m_tmCache; 
		}
	} // tmCache
	
	public Transform tmCacheScreen
	{
		get 
		{ 
			if( null == m_tmCacheScreen )	
				m_tmCacheScreen = tmCache.FindChild( "Screen" );
			return m_tmCacheScreen; 
		}		
	} // tmCacheScreen
	
	public Transform tmCacheBG
	{
		get 
		{ 
			if( null == m_tmCacheBG )	
				m_tmCacheBG = tmCache.FindChild( "BG" );
			return m_tmCacheBG; 
		}		
	} // tmCacheBG
	
	// Use this for initialization
	void Start () 
	{	
		scrollDir  		= Vector3.up;
	}
	// Update is called once per frame
	void Update () 
	{
		float dt = Time.smoothDeltaTime;

		// Eased step: with scrollAmount (0,10,0) and scrollValue 0.2, scrollDelta is (0,2,0) and 8
		// remains. The remainder shrinks by that fraction each frame rather than reaching zero
		// after a fixed count; with scrollValue at 0 after a reset, the first frame moves nothing.
		scrollDelta 	= scrollAmount * scrollValue;
		
		scrollAmount 	-= scrollDelta;
		
		// Grows by 4.2 per second only while below 0.3, so it can pass 0.3 by up to one frame's
		// increment and then stays there.
		if( 0.3f > scrollValue )
		{
			scrollValue += dt * 4.2f;
		}

		Vector3 vPos = tmCache.localPosition + scrollDelta;
		
		if ( 0f < GSingletonMono<LJMap>.Inst.groundSpeed )
		{
			float 
			fDownSpeed 	= ( null == GSingletonMono<LJMap>.Inst.objGroundNow ) ? 0f : GSingletonMono<LJMap>.Inst.objGroundNow.data.fDownSpeed;
			float
			fScrollRate	= ( null == GSingletonMono<LJMap>.Inst.objGroundNow ) ? 1f : GSingletonMono<LJMap>.Inst.objGroundNow.data.fScrollRate;
			
			// With the Giant buff outside mode 2, the ground speed is dropped, but the current
			// ground's down speed still moves the camera.
			float mapSpeed = ( GSingletonMono<LJStageManager>.Inst.mode != 2 ) && GSingletonMono<LJBuffManager>.Inst.HasBuff( LJCSVUpgrade.E_TYPE.Giant ) ? 
				0f : GSingletonMono<LJMap>.Inst.groundSpeed;
			
			vPos.y += ( mapSpeed + fDownSpeed ) * dt * fScrollRate * GSingletonMono<LJBuffManager>.Inst.GetBuffValue( LJCSVUpgrade.E_TYPE.MapScroll );
		} // if

		tmCache.localPosition = vPos;	
		
		// BG 테스트
		GSingleton<LJCSVManager>.Inst.mapStage.UpdateBG( scrollDelta );
	} // Update
	
	public float GetWorldToLocalPos( float fY )
	{
		// Example: start y 0, camera now at y 5 and fY 12 give 7.
		return fY - tmCache.localPosition.y + m_vInitPos.y;
	} // GetWorldToLocalPos
	
	public void Reset()
	{
		scrollDir 		= Vector3.zero;
		scrollAmount 	= Vector3.zero;
		scrollDelta		= Vector3.zero;
		scrollValue 	= 0.0f;
		
		tmCache.localPosition = m_vInitPos;
	} // Reset
	
	public void SetScrollPos( Vector3 vCameraPos )
	{		
		Vector3 vBeforeCameraPos = tmCache.localPosition;
		// Clearing the easing state first means Update adds no leftover scrollDelta on top of the
		// new position.
		ResetScrollPos();
		
		tmCache.localPosition = vCameraPos;
		
		// The background is shifted by the full jump so it stays in step with the camera.
		GSingleton<LJCSVManager>.Inst.mapStage.UpdateBG( vCameraPos - vBeforeCameraPos );
	} // SetScrollPos
	
	public void ResetScrollPos()
	{
		scrollAmount 	= Vector3.zero;
		scrollDelta  	= Vector3.zero;
		scrollValue 	= 0.0f;		
	} // ResetScrollPos
} // LJMapCamera
