/*
 * Plays a jump-turn motion on the stage character when this object touches something on the
 * Obstacle layer while the character is jumping. Awake puts this object on the Default layer and
 * enables a GColliderCast component, adding one if absent.
 */
using UnityEngine;

public class LJCharNearCollider : MonoBehaviour 
{	
	GColliderCast m_colliderCast;
	int m_nLayerMask;
	
	public GColliderCast colliderCast
	{
		get
		{
			if( null == ( m_colliderCast = gameObject.GetComponent<GColliderCast>() ) )
				m_colliderCast = gameObject.AddComponent<GColliderCast>();
			
			return m_colliderCast;
		} // get	
	} // colliderCast
		
	// Use this for initialization
	void Awake()
	{
		gameObject.layer = LayerMask.NameToLayer( "Default" );
		// Holds a layer index rather than a bit mask, so OnTriggerEnter compares it directly with
		// other.gameObject.layer.
		m_nLayerMask = LayerMask.NameToLayer( "Obstacle" );
		colliderCast.enabled = true;
	} // Awake
	
	void OnTriggerEnter( Collider other )
	{
		if( !( m_nLayerMask == other.gameObject.layer &&
			LJObjChar.E_STATE.Jump == GSingletonMono<LJStageManager>.Inst.objChar.state ) )
			return;
		
		GSingletonMono<LJStageManager>.Inst.objChar.motion = LJObjChar.E_MOTION.JumpTurn;
	} // OnTriggerEnter
} // LJCharNearCollider
