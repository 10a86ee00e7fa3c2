/*
 * Scrolls a row of pooled background tiles along the z axis to make an endless background. Tiles
 * sit in a list ordered front to back, tileSize apart. Each frame, UpdateScroll moves them by
 * movement times the frame time. Any tile that passes endPos goes back to the pool, the rest shift
 * forward, and _LoadTile fills the freed tail slot behind the last tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class GScrollBG : MonoBehaviour
{
	/// <summary>
	/// Total scroll amount accumulated by UpdateScroll; it is only ever added to.
	/// </summary>
	private float m_fDistance = 0.0f;
	private GGameObjectPoolManager m_pool = new GGameObjectPoolManager();

	private List<GameObject> m_listTile = new List<GameObject>();
	public  float tileSize = 60f;
	
	public  Object[] objBG; // 타일링 되는 오브젝트
	/// <summary>
	/// Counter into objBG; each loaded tile takes objBG[m_nSelLoad % objBG.Length] and advances it,
	/// so the prefabs repeat in order.
	/// </summary>
	private int m_nSelLoad = 0;
	
	private int m_nViewCount = 5; // 유지할 타일 장수
	
	public float distance { get { return m_fDistance; } }

	public int viewCount
	{
		set
		{
			// Changing the count refills empty slots at once, but the list is only grown or
			// trimmed the next time listTile is read.
			if (m_nViewCount != value)
			{
				m_nViewCount = value;
				_LoadTile();
			}
		}
	}
	
	private List<GameObject> listTile
	{
		get
		{
			// Keeps the list exactly m_nViewCount long: missing slots become null for _LoadTile to
			// fill, and extra tiles are taken from the end and handed back to the pool.
			if (m_listTile.Count < m_nViewCount)
			{
				while (m_listTile.Count < m_nViewCount)
				{
					m_listTile.Add(null);
                }
            }
			else
			{
				while (m_listTile.Count > m_nViewCount)
                {
					int nIdx = m_listTile.Count - 1;
					GameObject goTile = m_listTile[nIdx];
					m_pool.Remove(goTile, transform);
					m_listTile.RemoveAt(nIdx);
                }
            }

			_LoadTile();
			
			return m_listTile;
		}
	}

	public float endPos
	{
		get
		{
			// Integer division halves the count before scaling, so 5 tiles of size 60 give -(60 *
			// 2) = -120, and a tile at or below this z is recycled.
			return -(tileSize * (m_nViewCount/2));
		}
	}

	void Start()
	{
		_LoadTile();
	}

	void Update ()
	{
		UpdateScroll(Time.deltaTime);
	}

    void OnDisable()
    {
		// Tiles are dropped here without going back to the pool, because the pool itself is
		// destroyed next.
		m_listTile.Clear();
		m_pool.Destroy();
    }

	public void Release() // 대상..삭제
	{
		// Hands every live tile back to the pool but keeps the null slots, so the next listTile
		// read refills the whole row.
		int nCount = m_listTile.Count;
		while (nCount > 0)
		{
			GameObject goTile = m_listTile[--nCount];
			if (null != goTile)
			{
				m_pool.Remove(goTile, transform);
				m_listTile[nCount] = null;
			}
		}
	}

	// 스크롤.
	public void UpdateScroll(float fDeltaTime)
	{
		// Reading listTile also resizes and refills the list, so iMax is the current view count.
		// When tile i passes endPos, later tiles shift down one slot. _LoadTile then puts a new
		// tile in the last slot at the first tile's z plus (count-1)*tileSize, and --i revisits
		// slot i, which now holds a tile not yet moved. With 5 tiles of 60, the front tile
		// reaching -120 leaves the next one at -60, and the new tail goes to -60 + 240 = 180.
		float fValue = movement * fDeltaTime;
		m_fDistance += fValue;
		// -----------------------------------------
		for (int i = 0, iMax = listTile.Count; i < iMax; i++)
		{
			if (null == m_listTile[i]) continue;
			Vector3 vRot = m_listTile[i].transform.localPosition;
			vRot.z -= fValue;
			// ----------------------------------------------------------
			if (endPos >= vRot.z)
			{
				GameObject goTile = m_listTile[i];
				m_pool.Remove(goTile, transform);
				
				for (int j = i+1; j < iMax; j++)
					m_listTile[j - 1] = m_listTile[j];

				m_listTile[iMax - 1] = null;

				_LoadTile();
				--i;
			}
			else
				m_listTile[i].transform.localPosition = vRot;
		}
	}
	
	void _LoadTile()
	{
		// Each slot's z is the first tile's world z plus i*tileSize, whether or not the slot is
		// filled; if slot 0 is empty the row starts at the origin. A null objBG entry leaves the
		// slot empty without advancing m_nSelLoad.
		Vector3 vPos = Vector3.zero;
		if (m_listTile.Count == 0)
			return;

		if (null != m_listTile[0])
			vPos = m_listTile[0].transform.position;

		for (int i = 0, iMax = m_listTile.Count; i < iMax; i++)
		{
			if (null == m_listTile[i])
			{
				if (null != objBG[m_nSelLoad % objBG.Length])
				{
					m_listTile[i] = m_pool.Add(objBG[m_nSelLoad % objBG.Length], true, transform);
					m_listTile[i].transform.position = vPos;
					m_nSelLoad++;
				}
			}
			vPos.z += tileSize;
		}
	}

	public float movement = 0f;
}
