/*
 * Snaps an object onto the first collider on the BG layer along DIR, in edit mode as well as play
 * mode. Start and Update feed the reposition setter, which ignores its value. It snaps again only
 * after the transform has changed or height was set to a new value.
 */
using UnityEngine;

/// <summary>
/// 특정 위치에 대한 충돌체크 하여 사용
/// </summary>
[AddComponentMenu("Soltevo/Position")]
[ExecuteInEditMode]
public class GPosition : MonoBehaviour
{
	public float CHECK_HEIGHT = 10f;
	public float LOCAL_HEIGHT = 0.01f;
	public Vector3 DIR = Vector3.down;
	private Transform m_tmCache;

	private float m_fHeight = 0;
	private bool m_IsUpdate = true;
	
	public Transform tmCache	{ get{ if(null == m_tmCache) { m_tmCache = transform; } return m_tmCache; } }
	
	public Vector3 reposition
	{ 
		set 
		{ 
			if((tmCache.hasChanged == true || m_IsUpdate == true))
			{
				tmCache.hasChanged = false;
				tmCache.position = this.GetPos();
				m_IsUpdate = false;
			}
		} 
	}
	
	public float height	{ set { if(Mathf.Approximately(m_fHeight, value) == false) { m_fHeight = value; m_IsUpdate = true; } } }
	
	
	public virtual void Start()
	{
		this.reposition = tmCache.position;
	}
	
	public virtual void Update()
	{
		this.reposition = tmCache.position;
	}
	
	public Vector3 GetPos()
	{
		return GetPos(tmCache.position, CHECK_HEIGHT, LOCAL_HEIGHT, DIR, m_fHeight);
	}
	
	/// 해당 인덱스를 중심으로 특정 위치의 값을 구하도록 한다.
	public static Vector3 GetPos(Vector3 vPos, float fCheckHeight, float fLocalHeight, Vector3 vDir, float fHeight)
	{
		// With DIR down, fCheckHeight 10, fHeight 2 and vPos (0,5,0), the ray starts at (0,15,0).
		// Ground at y 0 gives (0,0.01,0), and adding fHeight back returns (0,2.01,0). Without a
		// hit the input position is returned.
		Vector3 vPosition = vPos;
		vPosition.y -= fHeight;
		RaycastHit hit;
		if (Physics.Raycast(vPosition - (vDir * (fCheckHeight + fHeight)), vDir, out hit, float.MaxValue, (1 << LayerMask.NameToLayer("BG"))) == true)
		{
			vPosition = hit.point - (vDir * fLocalHeight);
		}
		vPosition.y += fHeight;
		return vPosition;
	}
}
