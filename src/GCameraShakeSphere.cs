/*
 * Jitters a transform, by default Camera.main's, around the local position saved in OnEnable. It
 * moves it to random points inside a sphere of radius shakeAmount for shakeTime seconds. When the
 * time runs out it disables itself, and OnDisable puts the transform back. To shake again, the
 * component must be re-enabled.
 */
using System;
using UnityEngine;

public class GCameraShakeSphere : MonoBehaviour
{
	#region Inspector
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1f;
	
	public bool autoDecrease = true;
	
	public bool x = true;
	public bool y = true;
	public bool z = true;
	#endregion // Inspector
	
	private Vector3 m_vPos = Vector3.zero;

	public Transform tmCache
	{
		get
		{
			if( ( null == tmCamera ) && ( null != Camera.main  )  )
			{
				tmCamera = Camera.main.transform;
			}
			
			return tmCamera;
		}

		set { tmCamera = value; }
	}

	public Transform tmCamera;
	public float shakeTime = 0f;
	private float m_fShakeTime;
	
	private Animator m_arCameraAnimator = null;
	public Animator arCameraAnimator
	{
		get
		{
			if( null == m_arCameraAnimator )
			{
				m_arCameraAnimator = GetComponent<Animator>();
			}
			
			return m_arCameraAnimator;
		}
		
		set { m_arCameraAnimator = value; }
	}
	
	private void OnEnable ()
	{
		m_vPos = tmCache.localPosition;
		m_fShakeTime = shakeTime;
	}

	private void OnDisable ()
	{
		if( null != tmCache )
		{
			tmCache.localPosition = m_vPos;
		}
	}
	
	private void Update()
	{
		// Skips frames while time is stopped, so the shake neither moves nor uses up its time
		// during a pause.
		if( true == Mathf.Approximately( Time.timeScale, 0f ) )
		{
			return;
		}
		
		if( 0 < m_fShakeTime )
		{
			// With autoDecrease the strength follows the remaining time but caps at 1. Only the
			// last second fades, so 0.5 s left gives half-size offsets.
			float fValue = ( true == autoDecrease ) ? Mathf.Clamp01( m_fShakeTime ) : 1f;
			
			Vector3 vRandomPos = UnityEngine.Random.insideUnitSphere;
			
			// Turning off an axis zeroes that part of the offset, so the shake stays in the
			// remaining plane or line.
			if( false == x )
			{
				vRandomPos.x = 0f;
			}
			
			if( false == y )
			{
				vRandomPos.y = 0f;
			}
			
			if( false == z )
			{
				vRandomPos.z = 0f;
			}

			tmCache.localPosition = m_vPos + vRandomPos * shakeAmount * fValue;

			m_fShakeTime -= Time.deltaTime;
		}
		else
		{
			enabled = false;
		}
	}
}
