/*
 * Sphere casts of a SphereCollider. The cast radius follows the collider radius, scaled by the
 * largest axis of the transform's lossy scale.
 */
using UnityEngine;

public class GIColliderCastSphere : GIColliderCast
{
	private RaycastHit m_hit = new RaycastHit();

	private SphereCollider m_collider = null;
	private Transform m_tmCache = null;
	private float m_fRadius = 0f;
	
	private float m_fColRadius = 0f;
	public float radius
	{
		get
		{
			if( false == Mathf.Approximately( m_fColRadius, m_collider.radius ) )
			{
				m_fColRadius = m_collider.radius;
				m_tmCache.hasChanged = true;
			}

			if( true == m_tmCache.hasChanged )
			{
				Vector3 scale = m_tmCache.lossyScale;
				// Example: lossyScale (2,1,1) and radius 0.5 give 1. The result is cached until
				// the radius or the transform changes, and the shared hasChanged flag is cleared.
				m_fRadius = Mathf.Max( Mathf.Max( scale.x, scale.y ), scale.z ) * m_fColRadius;

				m_tmCache.hasChanged = false;
			}
			
			return m_fRadius;
		}
	}
	
	public GIColliderCastSphere( Collider collider )
	{
		m_collider = collider as SphereCollider;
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
		if( false == m_collider.enabled )
		{
			hit = m_hit;
			return false;
		}

		// A sphere has no facing, so the rotation is ignored. The center is added without rotation
		// or scaling.
		return Physics.SphereCast( vPos + m_collider.center, radius, vDir, out hit, fMaxDistance, nLayerMask );
	}
	
	public override bool Cast( Vector3 vDir, out RaycastHit hit, float fMaxDistance, int nLayerMask )
	{
		return Cast( m_tmCache.position, Quaternion.identity, vDir, out hit, fMaxDistance, nLayerMask );
	}
	
	public override RaycastHit[] CastAll( Vector3 vPos, Quaternion qRot, Vector3 vDir, float fMaxDistance, int nLayerMask )
	{
		if( false == m_collider.enabled )
		{
			// Returns null for a disabled collider, so callers of either CastAll overload must
			// check for null.
			return null;
		}
		
		return Physics.SphereCastAll( vPos + m_collider.center, radius, vDir, fMaxDistance, nLayerMask );
	}
	
	public override RaycastHit[] CastAll( Vector3 vDir, float fMaxDistance, int nLayerMask )
	{
		// The enabled check happens in the pose overload this forwards to.
		return CastAll( m_tmCache.position, Quaternion.identity, vDir, fMaxDistance, nLayerMask );
	}
}
