/*
 * Animates Camera.main's position, rotation and field of view between two poses, driving all three
 * with one fraction from 0 to 1. PlayForward or PlayReverse copy the public endpoints into working
 * fields and enable the component. Each frame the fraction grows either at a decaying speed or by
 * elapsed time over duration. A positive delay turns one run into a round trip: when the forward
 * leg ends, the endpoints swap, and the return leg waits out the delay. The component then turns
 * itself off.
 */
using UnityEngine;

public class GCameraAni : MonoBehaviour
{
	private Vector3 m_vPosFrom = Vector3.zero;
	private Vector3 m_vPosTo = Vector3.zero;
	private Quaternion m_qRotateFrom = Quaternion.identity;
	private Quaternion m_qRotateTo = Quaternion.identity;
	private float m_fFOVFrom;
	private float m_fFOVTo;
	private float m_fTime;
	private float m_fDelay;
	private float m_fStartDelay;
	private float m_fSpeed;
	private bool m_IsForward = true;
	
	public Vector3 posFrom { get; set; }
	public Vector3 posTo { get; set; }
	
	public Quaternion rotateFrom { get; set; }
	public Quaternion rotateTo { get; set; }
	
	public float fovFrom { get; set; }
	public float fovTo { get; set; }
	
	public float duration { get; set; }
	public float delay { get; set; }
	
	public float speed { get; set; }
	public float decSpeed { get; set; }
	public float minSpeed { get; set; }
	
	public float startDelay { get; set; }
	
	#region Mono
	// Use this for initialization
	private void Start ()
	{
		
	}

	// Update is called once per frame
	private void Update ()
	{
		// The start delay holds back every pose write, including the first one, and counts down in
		// scaled time.
		if( 0f < m_fStartDelay )
		{
			m_fStartDelay -= Time.deltaTime;
			return;
		}
		
		// The delay only pauses the return leg; during the forward leg a positive m_fDelay just
		// marks that a return trip follows.
		if( ( false == m_IsForward ) && ( 0f < m_fDelay ) )
		{
			m_fDelay -= Time.deltaTime;
			return;
		}
		
		float fT = 0f;

		// Here the speed is in fractions per second, and duration is ignored. Example: speed 2,
		// decSpeed 1, dt 0.1 gives a fraction of 0.2, and the speed drops to 1.9. If minSpeed is
		// not positive, the speed can reach zero, and the branch below then takes over with the
		// m_fTime built up so far.
		if( 0f < m_fSpeed )
		{
			m_fTime += m_fSpeed * Time.deltaTime;

			m_fSpeed -= decSpeed * Time.deltaTime;
			if( m_fSpeed < minSpeed )
			{
				m_fSpeed = minSpeed;
			}

			fT = Mathf.Clamp01( m_fTime );
		}
		else
		{
			m_fTime += Time.deltaTime;
			// A zero duration gives infinity here, which clamps to 1, so the leg finishes on that
			// frame.
			fT = Mathf.Clamp01( m_fTime / duration );
		}

		Camera.main.transform.position = Vector3.Lerp( m_vPosFrom, m_vPosTo, fT );
		Camera.main.transform.rotation = Quaternion.Slerp( m_qRotateFrom, m_qRotateTo, fT );
		
		Camera.main.fieldOfView = Mathf.Lerp( m_fFOVFrom, m_fFOVTo, fT );
		
		if( 1f <= fT )
		{
			m_fTime = 0f;
			
			// A zero delay, or one already counted down by the return leg, ends the animation.
			if( 0f >= m_fDelay )
			{
				enabled = false;
			}
			else
			{
				m_IsForward = ( false == m_IsForward );
				if( false == m_IsForward )
				{
					// The return leg runs from the end pose back to the start, as PlayReverse does.
					m_vPosFrom = posTo;
					m_vPosTo = posFrom;
					m_qRotateFrom = rotateTo;
					m_qRotateTo = rotateFrom;
					m_fFOVFrom = fovTo;
					m_fFOVTo = fovFrom;
					m_fStartDelay = startDelay;
				}
				else
				{
					m_fDelay = 0f;
				}
			}
		}
	}
		
	/// <summary>
	/// This runs only when a Play call turns the component on from off. Calling one while it is
	/// still running swaps the endpoints but keeps the current time and delays.
	/// </summary>
	private void OnEnable()
	{
		m_fTime = 0f;
		m_fDelay = delay;
		
		m_fSpeed = speed;
		
		m_fStartDelay = startDelay;
	}
	#endregion // Mono
	
	public void Play()
	{
		PlayForward();		
	}
	
	public void PlayForward()
	{
		m_IsForward = true;
		
		m_vPosFrom  = posFrom;
		m_vPosTo = posTo;
		m_qRotateFrom = rotateFrom;
		m_qRotateTo = rotateTo;
		m_fFOVFrom = fovFrom;		
		m_fFOVTo = fovTo;
		
		enabled = true;	
	}
	
	public void PlayReverse()
	{
		m_IsForward = false;
		
		m_vPosFrom = posTo;
		m_vPosTo  = posFrom;
		m_qRotateFrom = rotateTo;		
		m_qRotateTo = rotateFrom;
		m_fFOVFrom = fovTo;		
		m_fFOVTo = fovFrom;
		
		enabled = true;
	}
}
