/*
 * Eases this object toward target every frame instead of snapping to it.
 */
using UnityEngine;

public class GCameraMove : MonoBehaviour
{
	private Transform m_tmCache = null;

	#region Inspector
	public Transform target;

	public float speed;
	#endregion // Inspector


	#region Cache
	public Transform tmCache
	{ 
		get
		{
			if( null == m_tmCache )
			{
				m_tmCache = transform;
			}
			
			return m_tmCache;
		}
	}
	#endregion // Cache

	
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
		// Each frame covers the fraction deltaTime times speed of the remaining gap. Example:
		// speed 5 and dt 0.02 move it 10 percent closer. Lerp clamps, so a product of 1 or more
		// snaps to the target.
		tmCache.position = Vector3.Lerp( tmCache.position, target.position, Time.deltaTime * speed );
	}
}
