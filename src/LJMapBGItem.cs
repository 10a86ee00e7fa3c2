/*
 * Moves one background layer against the scroll delta, scaled by downSpeed and the smoothed frame
 * time. It deactivates itself once it falls below destroyPosY, and a destroyPosY of 0 turns that
 * check off.
 */
using UnityEngine;

public class LJMapBGItem : MonoBehaviour
{
	public float		downSpeed;
	public float		destroyPosY;

	[HideInInspector] public Vector3		initPos;

	private Transform	m_tmCache = null;
	
	#region get/set
	public Transform tmCache
	{
		get
		{
			if(null == m_tmCache)
			{
				m_tmCache = transform;
			}

			return m_tmCache;
		}
	}

	#endregion

	#region process

	private void Awake()
	{
		initPos = tmCache.localPosition;
	}

	/// <summary>
	/// Puts the layer back to the position recorded in Awake each time it is reactivated.
	/// </summary>
	private void OnEnable()
	{
		tmCache.localPosition = initPos;
	}

	public void UpdatePos(Vector3 vScrollDelta)
	{
		Vector3 vPos = tmCache.localPosition;
		
		vPos -= vScrollDelta * downSpeed * Time.smoothDeltaTime;

		if(!Mathf.Approximately(this.destroyPosY, 0f) && destroyPosY > vPos.y)
		{
			gameObject.SetActive(false);
			return;
		}
		
		tmCache.localPosition = vPos;
	}
	#endregion
}
