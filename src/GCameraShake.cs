/*
 * Shakes a transform, by default Camera.main's, by alternating fixed offsets. Setting shake to
 * true saves the rest position, resets the step counters and enables the component. Update waits
 * out the start delay, then steps the offset every shakeTime seconds for shakeTotal steps. After
 * that it restores the rest position, and the next frame disables itself.
 */
using UnityEngine;

public class GCameraShake : MonoBehaviour
{
	public static float TIME_SCALE = 1f;
	
	private Transform m_tmCache  = null;
	public Transform tmCache
	{
		get
		{
			if( ( null == m_tmCache ) && ( null != Camera.main  )  )
			{
				m_tmCache = Camera.main.transform;
			}
			
			return m_tmCache;
		}

		set { m_tmCache = value; }
	}

	private float m_fShakeTick  = 0f;
	private int m_nShakeCount  = 0;
	private Vector3 m_vPos = Vector3.zero;
	private Vector2 m_ptShakeSize  = Vector2.zero;
	private float m_fShakeTime  = 0.03f;
	private int m_nShakeTotal  = 4;
	private float m_fStartDelay  = 0f;
	private float m_fStartDelayTime  = 0f;
	private bool m_IsShake  = false;

	public bool shake
	{
		get { return m_IsShake; }
		set
		{
			if( m_IsShake != value )
			{
				m_IsShake = value;
				
				// The rest position is captured only when shaking starts, so retriggering
				// mid-shake keeps the original rest position. Stopping returns to rest.
				if( true == value )
					m_vPos = tmCache.localPosition;
				else
					tmCache.localPosition = m_vPos;
			}
			
			// Every true assignment restarts the step count. The start-delay timer resets only if
			// the component was off, so retriggering mid-shake does not wait again.
			if( true == value )
			{
				m_fShakeTick = 0f;
				m_nShakeCount = 0;
				if( false == enabled )
				{
					m_fStartDelayTime = 0f;
					enabled = true;
				}
			}
		}
	}

	public int shakeTotal { set { m_nShakeTotal = value; } }
	public Vector2 shakeSize { set { m_ptShakeSize = value; } }
	public float shakeTime { set { m_fShakeTime = value; } }
	public float startDelay { set { m_fStartDelay = value; } }

	private void Start()
	{
	}
	
	private void Update()
	{
		if( true == m_IsShake )
		{
			float fDeltaTime = Time.deltaTime;
			
			m_fStartDelayTime += fDeltaTime;
			// The delay timer keeps counting while the shake runs, which is harmless because only
			// this comparison reads it.
			if( m_fStartDelay < m_fStartDelayTime )
			{
				// A step fires once the tick reaches shakeTime. The firing frame resets the tick
				// without adding that frame's time.
				if( m_fShakeTime <= m_fShakeTick )
				{
					m_fShakeTick = 0f;    
					
					// With total 4, steps 0 to 3 apply offsets, and step 4 restores. A size too
					// small to see ends the shake at the first step.
					if( ( m_nShakeTotal <= m_nShakeCount ) || ( 0.0001f >= m_ptShakeSize.magnitude ) )
					{                                   
						tmCache.localPosition = m_vPos;
						m_IsShake = false;
					}
					else
					{
						Vector3 vShake = Vector3.zero;
						// Even steps go to the negative side and odd steps to the positive, along
						// the transform's own right and up axes.
						vShake.x = ( 0 == m_nShakeCount % 2 ) ? -m_ptShakeSize.x : m_ptShakeSize.x;
						vShake.y = ( 0 == m_nShakeCount % 2 ) ? -m_ptShakeSize.y : m_ptShakeSize.y;
						
						tmCache.localPosition = m_vPos + ( tmCache.right * vShake.x ) + ( vShake.y * tmCache.up );
					}
					
					m_nShakeCount++;
				}
				else
				{                    
					m_fShakeTick += fDeltaTime; 
				}
			}
		}
		else
		{
			// Disabling once idle stops Update from running until shake is set again.
			enabled = false;
		}
	}
	
	private void OnDisable()
	{
		if( true == m_IsShake )
		{
			tmCache.localPosition = m_vPos;
			m_IsShake = false;
		}
	}
}
