/*
 * Makes copies of the materials on this object and all its children and switches them together
 * between shader styles, colour, intensity, line width and renderer visibility. Awake walks the
 * hierarchy once, swapping each renderer's materials for copies from GMaterialManager and saving
 * each original shader at the same index, then disables the component since it has no per-frame
 * work. The type setter uses those saved shaders to go back to Normal and enables the
 * GMaterialToonEdge component only for Toon and Edge.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 재질 요약 라인하시오.
/// Tip)
/// </summary>
public class GMaterial : MonoBehaviour {

	/// <summary>
	/// 타입
	/// </summary>
	public enum E_TYPE
	{
		Normal,
		Toon,
		Edge,
		TransparentDiffuse,
		UnlitTransparentDiffuse,
		DiffuseIntensity,
		Total,
	}

	// 타입
	E_TYPE			m_eType				= E_TYPE.Normal ;

	// 재질
	List<Material>	m_listMaterial		= new List<Material>();
	/// <summary>
	/// Renderers collected in Awake; enabledRenderer toggles all of them.
	/// </summary>
	List<SkinnedMeshRenderer>	m_listSkinnedMeshRenderer = new List<SkinnedMeshRenderer>();
	List<MeshRenderer>	m_listMeshRenderer	= new List<MeshRenderer>();
	/// <summary>
	/// Original shader of each material, index-aligned with m_listMaterial; switching to Normal
	/// restores from it.
	/// </summary>
	List<Shader>	m_listShaderNormal	= new List<Shader>();

	GMaterialToonEdge	m_materialEdge		= null;

	Color			m_color				= Color.white ;
	bool			m_IsEnableRender	= true;

	#region Get/Set
	/// <summary>
	/// 타입
	/// </summary>
	public E_TYPE type
	{
		get { return m_eType ; }
		set 
		{
			// Setting the current value does nothing, so assigning Normal before any other type
			// changes no shader. Total is stored but matches no case, leaving shaders and the edge
			// component as they were.
			if( m_eType != value )
			{
				m_eType = value ;

				switch(m_eType)
				{
				case E_TYPE.Normal:
					for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
					{
						m_listMaterial[i].shader = m_listShaderNormal[i] ;
					}

					materialEdge.enabled = false;
					break;

				case E_TYPE.Toon:
					for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
					{
						// Toon starts with line width 0 while Edge below uses 0.045; the lineWidth
						// setter can change either later.
						m_listMaterial[i].shader = Shader.Find("Custom/Toon") ;

						m_listMaterial[i].SetFloat("_LineWidth", 0.0f);
						m_listMaterial[i].SetTexture("_RampTex", Resources.Load("Shaders/RampToon") as Texture);
						m_listMaterial[i].SetColor("_LineColor", Color.black);
					}

					materialEdge.enabled = true;
					break;

				case E_TYPE.Edge:
					for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
					{
						m_listMaterial[i].shader = Shader.Find("Custom/OutLine") ;
						m_listMaterial[i].SetFloat("_LineWidth", 0.045f);
						m_listMaterial[i].SetColor("_LineColor", Color.black);
					}
					
					materialEdge.enabled = true;
					break;

				case E_TYPE.TransparentDiffuse:
					for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
					{
						m_listMaterial[i].shader = Shader.Find("Custom/Transparent Diffuse") ;
					}
					materialEdge.enabled = false;
					break;

				case E_TYPE.UnlitTransparentDiffuse:
					for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
					{
						m_listMaterial[i].shader = Shader.Find("Custom/Unlit Transparent Diffuse") ;
					}
					materialEdge.enabled = false;
					break;

				case E_TYPE.DiffuseIntensity:
					for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
					{
						m_listMaterial[i].shader = Shader.Find("Custom/Diffuse Intensity") ;
					}
					materialEdge.enabled = false;
					break;
				}
			}
		}
	}

	/// <summary>
	/// 알파
	/// </summary>
	public Color color
	{
		get { return m_color ; }
		set {
			// Skips work when unchanged; otherwise writes the colour, alpha included, to every
			// managed material.
			if( m_color != value )
			{
				m_color = value ;
				for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
				{
					m_listMaterial[i].color = value;
				}
			}
		}
	}

	/// <summary>
	/// 인텐시티
	/// </summary>
	public float intensity
	{
		set 
		{
			for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
			{
				m_listMaterial[i].SetFloat("_Intensity", value);
			}
		}
	}

	/// <summary>
	/// 라인 폭
	/// </summary>
	public float lineWidth
	{
		set 
		{
			for(int i=0, nCount=m_listMaterial.Count ; i<nCount ; i++)
			{
				m_listMaterial[i].SetFloat("_LineWidth", value);
			}
		}
	}

	/// <summary>
	/// 라인 컴포넌트
	/// </summary>
	public GMaterialToonEdge materialEdge
	{
		get
		{
			// Fetched lazily and added if absent, so a type switch always has an edge component to
			// toggle.
			if(null == m_materialEdge)
			{
				if(null == (m_materialEdge = gameObject.GetComponent<GMaterialToonEdge>()))
				{
					m_materialEdge = gameObject.AddComponent<GMaterialToonEdge>();
				}
			}

			return m_materialEdge ;
		}
	}
	
	/// <summary>
	/// 랜더 사용
	/// </summary>
	public bool enabledRenderer
	{
		get { return m_IsEnableRender ; }
		set 
		{
			if( m_IsEnableRender != value )
			{
				m_IsEnableRender = value ;

				// 스킨된 메쉬
				for(int i = 0 ; i < m_listSkinnedMeshRenderer.Count ; i ++ )
				{
					m_listSkinnedMeshRenderer[i].enabled = value;
				}
				
				// 매쉬
				for(int i = 0 ; i < m_listMeshRenderer.Count ; i ++ )
				{
					m_listMeshRenderer[i].enabled = value;
				}
			}
		}
	}
	#endregion

	#region BaseMethods

	/// <summary>
	/// 프로그램 시작시 호출된다.
	/// </summary>
	void Awake()
	{
		// Runs once, so renderers or children added later are not managed.
		_GetMaterial(this.transform);
		enabled = false;
	}

	/// <summary>
	/// 재질 얻기
	/// </summary>
	void _GetMaterial( Transform tmParent )
	{
		MeshRenderer meshRender = tmParent.GetComponent<MeshRenderer>();
		if(null != meshRender)
		{
			// The array is edited and assigned back, because changing the array returned by
			// materials does not change the renderer by itself.
			Material[] aMaterial = meshRender.materials ;
			for (int i = 0, nCount = aMaterial.Length ; i < nCount ; ++i)
			{
				// The shader is saved before the swap so its index matches the material added
				// next.
				m_listShaderNormal.Add(aMaterial[i].shader);
				aMaterial[i] = GMaterialManager.Inst.Get(meshRender.materials[i]);
				m_listMaterial.Add(aMaterial[i]);
			}
			meshRender.materials = aMaterial ;
			m_listMeshRenderer.Add(meshRender);
		}
		
		SkinnedMeshRenderer skinnedMeshRenderer = tmParent.GetComponent<SkinnedMeshRenderer>();
		if(null != skinnedMeshRenderer)
		{
			Material[] aMaterial = skinnedMeshRenderer.materials ;
			for (int i = 0, nCount = aMaterial.Length ; i < nCount ; ++i)
			{
				m_listShaderNormal.Add(aMaterial[i].shader);
				aMaterial[i] = GMaterialManager.Inst.Get(skinnedMeshRenderer.materials[i]);
				m_listMaterial.Add(aMaterial[i]);
			}
			skinnedMeshRenderer.materials = aMaterial ;
			m_listSkinnedMeshRenderer.Add(skinnedMeshRenderer);
		}
		
		// Recurses depth first into every child, so m_listMaterial follows hierarchy order.
		for (int i = 0, nCount = tmParent.childCount ; i < nCount ; ++i)
		{
			Transform child = tmParent.GetChild(i);
			
			_GetMaterial(child);
		}
	}
	#endregion
}
