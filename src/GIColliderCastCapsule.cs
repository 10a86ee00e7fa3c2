/*
 * Capsule casts of a CapsuleCollider, always upright along world up. The cast radius follows the
 * collider radius and the largest axis of the lossy scale.
 */
using UnityEngine;

public class GIColliderCastCapsule : GIColliderCast
{
	private RaycastHit m_hit = new RaycastHit();

	private CapsuleCollider m_collider = null;
	private Transform m_tmCache = null;
	private float m_fRadius = 0f;

	private float m_fColRadius  = 0f;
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
				// Example: lossyScale (1,2,1) and radius 0.5 give a cast radius of 1. The value is
				// recomputed only when the radius or the transform changes.
				m_fRadius = Mathf.Max( Mathf.Max( scale.x, scale.y ), scale.z ) * m_fColRadius;

				m_tmCache.hasChanged = false;
			}
			
			return m_fRadius;
		}
	}
	
	public GIColliderCastCapsule( Collider collider )
	{
		m_collider = collider as CapsuleCollider;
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

		// Example: center 0, height 2, radius 0.5 puts vBase 0.5 below vPos and vTop 0.5 above;
		// height is not scaled and the ends are the centers of the capsule's end spheres.
		Vector3 vBase = vPos + m_collider.center + Vector3.up * -( m_collider.height * 0.5f - m_collider.radius );
		Vector3 vTop = vBase + Vector3.up * ( m_collider.height - 2f * m_collider.radius );
		return Physics.CapsuleCast( vBase, vTop, radius, vDir, out hit, fMaxDistance, nLayerMask );
	}
	
	public override bool Cast( Vector3 vDir, out RaycastHit hit, float fMaxDistance, int nLayerMask )
	{
		// The rotation is passed as identity and is not used, because the endpoints always lie on
		// world up.
		return Cast( m_tmCache.position, Quaternion.identity, vDir, out hit, fMaxDistance, nLayerMask );
	}
	
	public override RaycastHit[] CastAll( Vector3 vPos, Quaternion qRot, Vector3 vDir, float fMaxDistance, int nLayerMask )
	{
		// Unlike Cast, this overload casts even when the collider is disabled. Only the
		// direction-only overload below returns null in that case.
		Vector3 vBase = vPos + m_collider.center + Vector3.up * -( m_collider.height * 0.5f - m_collider.radius );
		Vector3 vTop = vBase + Vector3.up * ( m_collider.height - 2f * m_collider.radius );

		// CapsuleCastAll returns every hit along the path, not just the first.
		return Physics.CapsuleCastAll( vBase, vTop, radius, vDir, fMaxDistance, nLayerMask );
	}
	
	public override RaycastHit[] CastAll( Vector3 vDir, float fMaxDistance, int nLayerMask )
	{
		if( false == m_collider.enabled )
		{
			return null;
		}

		return CastAll( m_tmCache.position, Quaternion.identity, vDir, fMaxDistance, nLayerMask );
	}
}
