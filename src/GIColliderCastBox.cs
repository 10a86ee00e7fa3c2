/*
 * Box casts of a BoxCollider whose half-extents follow the collider size and the transform's lossy
 * scale.
 */
using UnityEngine;

public class GIColliderCastBox : GIColliderCast
{
	private RaycastHit m_hit = new RaycastHit();
	
	private BoxCollider m_collider = null;
	private Transform m_tmCache = null;
	private Vector3 m_vSize = Vector3.zero;

	/// <summary>
	/// Holds half the collider size. Whenever it is rebuilt, hasChanged is set to force the scaled
	/// value to be rebuilt too.
	/// </summary>
	private Vector3 m_vColSize  = Vector3.zero;
	public Vector3 size
	{
		get
		{
			if( m_vColSize != m_collider.size )
			{
				m_vColSize = m_collider.size * 0.5f;
				m_tmCache.hasChanged = true;
			}

			if( true == m_tmCache.hasChanged )
			{
				// Example: size (2,2,2) at lossyScale (1,3,1) gives half-extents (1,1,1), scaled
				// to (1,3,1). Clearing hasChanged also hides the change from any other reader of
				// that flag.
				m_vSize = Vector3.Scale( m_tmCache.lossyScale, m_vColSize );

				m_tmCache.hasChanged = false;
			}
			
			return m_vSize;
		}
	}
	
	public GIColliderCastBox( Collider collider )
	{
		m_collider = collider as BoxCollider;
		m_tmCache = m_collider.transform;
	}

	public override void SetEnabledCollider( bool IsEnable )
	{
		if( null == m_collider )
		{
			return;
		}
		
		m_collider.enabled = IsEnable;
	}
	
	public override bool Cast( Vector3 vPos, Quaternion qRot, Vector3 vDir, out RaycastHit hit, float fMaxDistance, int nLayerMask )
	{
		// A disabled collider reports no hit, with an empty hit value.
		if( false == m_collider.enabled )
		{
			hit = m_hit;
			return false;
		}
		
		// The collider center is added as it is, without being rotated or scaled by the transform.
		return Physics.BoxCast( vPos + m_collider.center, size, vDir, out hit, qRot, fMaxDistance, nLayerMask );
	}
	
	public override bool Cast( Vector3 vDir, out RaycastHit hit, float fMaxDistance, int nLayerMask )
	{
		return Cast( m_tmCache.position, m_tmCache.rotation, vDir, out hit, fMaxDistance, nLayerMask );
	}
	
	public override RaycastHit[] CastAll( Vector3 vPos, Quaternion qRot, Vector3 vDir, float fMaxDistance, int nLayerMask )
	{
		if( false == m_collider.enabled )
		{
			// Returns null rather than an empty array, so callers must check for null.
			return null;
		}
		
		return Physics.BoxCastAll( vPos + m_collider.center, size, vDir, qRot, fMaxDistance, nLayerMask );
	}
	
	public override RaycastHit[] CastAll( Vector3 vDir, float fMaxDistance, int nLayerMask )
	{
		if( false == m_collider.enabled )
		{
			return null;
		}

		return CastAll( m_tmCache.position, m_tmCache.rotation, vDir, fMaxDistance, nLayerMask );
	}
}
