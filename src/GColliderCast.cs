/*
 * Gives an object a shape-cast helper that matches its collider. The collider is the first one
 * found on the object or its children. The helper is built on first access and cached. Awake makes
 * sure a Rigidbody exists by reading rigidBody.
 */
using System;
using UnityEngine;

public class GColliderCast : MonoBehaviour
{
	#region Component
	private Rigidbody m_rigidBody = null;
	public Rigidbody rigidBody
	{
		get
		{
			if( null == m_rigidBody )
			{
				if( null == ( m_rigidBody = GetComponent<Rigidbody>() ) )
				{
					// An added body is kinematic and without gravity, so it never moves the
					// object. An existing body is left as it is.
					m_rigidBody = gameObject.AddComponent<Rigidbody>();
					m_rigidBody.useGravity = false;
					m_rigidBody.isKinematic = true;
				}
			}
			return m_rigidBody;
		}
	}


	private GIColliderCast m_colliderCast = null;
	public GIColliderCast colliderCast
	{
		get
		{
			if( null == m_colliderCast )
			{
				Type type = collider.GetType();
				// Exact type checks mean other collider types leave the helper null, and it is
				// looked up again on the next access.
				if( type == typeof( BoxCollider ) )
				{
					m_colliderCast = new GIColliderCastBox( collider );
				}
				else if( type == typeof( CapsuleCollider ) )
				{
					m_colliderCast = new GIColliderCastCapsule( collider );
				}
				else if( type == typeof( SphereCollider ) )
				{
					m_colliderCast = new GIColliderCastSphere( collider );
				}
			}
			
			return m_colliderCast;
		}
	}


	private Collider m_collider = null;
	public Collider collider
	{
		get
		{
			if( null == m_collider )
			{
				m_collider = GetComponentInChildren<Collider>();
			}
			
			return m_collider;
		}
	}
	#endregion // Component
	
	#region Mono
	// Use this for initialization
	private void Awake()
	{
		if( null == rigidBody )
		{
			return;
		}
	}
	#endregion // Mono
}
