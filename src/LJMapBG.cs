/*
 * Drives a pooled background object under the map camera's background transform. It collects its
 * LJMapBGItem children once, reactivates them each time it is enabled, and passes scroll deltas on
 * to them. A fade component, added on first use, fades alpha from 1 to 0 over 0.5 seconds; when
 * the forward fade ends, the object returns itself to the map pool.
 */
using System.Text;
using UnityEngine;

public class LJMapBG : MonoBehaviour
{
	private Transform m_tmCache = null;
	private LJMapBGItem[] m_mapBGItem = null;

	private GMaterial m_material = null;
	private GMaterialAniAlpha m_materialAniAlpha = null;

	public int selThemeID { get; set; }

	private static StringBuilder g_sbResID = new StringBuilder();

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
	
	public GMaterial material
	{
		get
		{
			if(null == m_material)
			{
				if(null == (m_material = gameObject.GetComponent<GMaterial>()))
				{
					m_material = gameObject.AddComponent<GMaterial>();
				}
			}

			return m_material;
		}
	}

	public GMaterialAniAlpha materialAniAlpha
	{
		get
		{
			if(null == m_materialAniAlpha)
			{
				if(null == (m_materialAniAlpha = gameObject.GetComponent<GMaterialAniAlpha>()))
				{
					m_materialAniAlpha = gameObject.AddComponent<GMaterialAniAlpha>();
					m_materialAniAlpha.type = GMaterialAniAlpha.E_TYPE.Once;
					m_materialAniAlpha.materialType = GMaterial.E_TYPE.UnlitTransparentDiffuse;
					m_materialAniAlpha.alphaFrom = 1f;
					m_materialAniAlpha.alphaTo = 0f;
					m_materialAniAlpha.startDelay = 0f;
					m_materialAniAlpha.duration = 0.5f;
					m_materialAniAlpha.callback = OnMaterialAniAlpha;

					// Added disabled, so the fade runs only when something enables it.
					m_materialAniAlpha.enabled = false;
				}
			}

			return m_materialAniAlpha;
		}
	}
	#endregion

	private void Awake()
	{
		m_mapBGItem = GetComponentsInChildren<LJMapBGItem>();
	}

	private void OnEnable()
	{

		for(int i=0, iMax=m_mapBGItem.Length; i<iMax; i++)
		{
			m_mapBGItem[i].gameObject.SetActive(true);
		}

		// Resets alpha so a background reused from the pool after fading out is fully visible
		// again.
		materialAniAlpha.alpha = 1f;
	}

	public void UpdateBG(Vector3 vScrollDelta)
	{
		if(null == m_mapBGItem)
			return;
		
		for(int i = 0; i < m_mapBGItem.Length; i++)
		{
			if(null != m_mapBGItem[i])
			{
				m_mapBGItem[i].UpdatePos(vScrollDelta);
			}
		}
	}

	public void OnMaterialAniAlpha(bool IsForward)
	{
		if(IsForward)
		{
			GSingletonMono<LJMap>.Inst.pool.Remove(gameObject, GSingletonMono<LJStageManager>.Inst.mapCamera.tmCacheBG);
		}
	}

	/// <summary>
	/// Joins an ID and theme with an underscore, for example "Sky" and 2 give "Sky_2". The shared
	/// builder is cleared before each use.
	/// </summary>
	public static string GetResID(string strID, int nSelThemeID)
	{
		g_sbResID.Length = 0;

		g_sbResID.Append(strID);
		g_sbResID.Append("_");
		g_sbResID.Append(nSelThemeID);

		return g_sbResID.ToString();
	}

	/// <summary>
	/// Takes the object from the pool by themed resource ID, adds the component if the prefab lacks
	/// it, and resets the position to the parent's origin.
	/// </summary>
	public static LJMapBG Create(string strResID, int nSelThemeID)
	{
		GameObject obj = GSingletonMono<LJMap>.Inst.pool.Add(GetResID(strResID, nSelThemeID), false, GSingletonMono<LJStageManager>.Inst.mapCamera.tmCacheBG);

		LJMapBG bg = obj.GetComponent<LJMapBG>();

		if(null == bg)
		{
			bg = obj.AddComponent<LJMapBG>();
		}

		bg.selThemeID = nSelThemeID;
		bg.tmCache.localPosition = Vector3.zero;
		bg.enabled = true;
		obj.SetActive(true);

		return bg;
	}
}
