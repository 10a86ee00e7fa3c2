/*
 * Casts a collider's shape. The overloads that take a position and rotation cast from that pose.
 * The others cast from the collider's own transform.
 */
using UnityEngine;

public abstract class GIColliderCast
{
	public abstract void SetEnabledCollider( bool IsEnable );
	
	public abstract bool Cast( Vector3 vPos, Quaternion qRot, Vector3 vDir, out RaycastHit hit, float fMaxDistance, int nLayerMask );
	
	public abstract bool Cast( Vector3 vDir, out RaycastHit hit, float fMaxDistance, int nLayerMask );
	
	public abstract RaycastHit[] CastAll( Vector3 vPos, Quaternion qRot, Vector3 vDir, float fMaxDistance, int nLayerMask );
	
	public abstract RaycastHit[] CastAll( Vector3 vDir, float fMaxDistance, int nLayerMask );
}
