/*
 * Caches one copy per source material, so repeated requests for the same source return the same
 * copy. Destroy frees every cached copy at once and empties the cache; a later request for that
 * source then makes a new copy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 재질 관리 요약 라인하시오.
/// Tip)
/// </summary>
public class GMaterialManager : GSingletonMono<GMaterialManager> 
{
	Dictionary<Material, Material> m_hashMaterial = new Dictionary<Material, Material>();
	
	/// <summary>
	/// 파괴 
	/// </summary>
	public void Destroy()
	{
		if(0 < m_hashMaterial.Count)
		{
			foreach( KeyValuePair<Material, Material> pair in m_hashMaterial )
			{
				DestroyImmediate(pair.Value);
			}
			m_hashMaterial.Clear();
		}
	}

	/// <summary>
	/// 재질 가져오기
	/// </summary>
	public Material Get( Material mat )
	{
		Material mtr = null ;

		if(m_hashMaterial.TryGetValue( mat , out mtr ))
		{
			return mtr ;
		}

		mtr = new Material( mat ) ;

		m_hashMaterial.Add( mat , mtr ) ;

		return mtr ;
	}
}
