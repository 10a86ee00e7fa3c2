/*
 * Builds and caches quad index arrays keyed by index count only, evicting the oldest entries once
 * the cache holds more than maxBuffer arrays. Callers receive the cached array instance itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class GIndexBuffer {
	private static Dictionary<int, int[]>	m_hashCache		= new Dictionary<int, int[]>();
	private static List<int> m_listRemove	= new List<int>();
	private static int						m_nMaxBuffer	= 100;
	public static int maxBuffer {
		get { return m_nMaxBuffer; }
		set { m_nMaxBuffer = value; }
	}
	
	public static int[] Find( int nVertexCount, int nIndexCount ) {
		int[] triangles = null;
		if( m_hashCache.TryGetValue( nIndexCount, out triangles ) == false ) {
			triangles		= new int [nIndexCount];
			
			m_hashCache.Add( nIndexCount, triangles );
			
			int i = 0;
			// Two triangles per four vertices: with 8 vertices the array becomes
			// 0,1,2,0,2,3,4,5,6,4,6,7, so nIndexCount should be six per four vertices.
			for( int j=0; j<nVertexCount; j+=4 ) {
				triangles[i++]	= j + 0;
				triangles[i++]	= j + 1;
				triangles[i++]	= j + 2;
				
				triangles[i++]	= j + 0;
				triangles[i++]	= j + 2;
				triangles[i++]	= j + 3;
			}
			
			m_listRemove.Add( nIndexCount );
			
			if( m_nMaxBuffer < m_listRemove.Count ) {
				int nRemove = 0;
				while( m_listRemove[nRemove] == nIndexCount ) ++nRemove;
				
				m_hashCache.Remove( m_listRemove[nRemove] );
				m_listRemove.RemoveAt( nRemove );
			}
		}
		
		return triangles;
	}
}
