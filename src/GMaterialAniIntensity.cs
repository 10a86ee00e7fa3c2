using UnityEngine;

/// <summary>
/// 재질 밝기 에니메이션 요약 라인하시오.
/// </summary>
public class GMaterialAniIntensity : MonoBehaviour {

	//=====================================================================================
	// 캐릭터 기본 재질 강조 에니메이션
	// Tip)
	//=====================================================================================
	
	// 재질
	GMaterial					m_material				= null;
	/// <summary>
	/// Material type in use before OnEnable, put back in OnDisable.
	/// </summary>
	GMaterial.E_TYPE			m_eMaterial				= GMaterial.E_TYPE.Normal;
	
	// 재질
	float						m_fIntensityFrom		= 1.0f;
	float						m_fIntensityTo			= 1.0f;
	float						m_fIntensityFromSrc		= 1.0f;
	float						m_fIntensityToSrc		= 1.0f;
	
	// 값
	float						m_fDuration				= 1.0f;		// 에니시간
	
	// 진행
	float						m_fStartDelay			= 0;		// 에니시작대기
	float						m_fTime					= 0;
	float						m_fDelay				= 0;
	
	// 상태
	bool						m_IsForward				= true;
	
	#region Get/Set

	/// <summary>
	/// 재질
	/// </summary>
	public GMaterial	material
	{
		get {
			if(null == m_material)
			{
				if(null == (m_material = gameObject.GetComponent<GMaterial>()))
				{
					m_material = gameObject.AddComponent<GMaterial>();
				}
			}
			return m_material ;
		}
	}

	/// <summary>
	/// 인텐시티 시작
	/// </summary>
	public float	intensityFrom
	{
		set { m_fIntensityFromSrc = value ; m_fIntensityFrom = m_fIntensityFromSrc ;}
	}

	/// <summary>
	/// 인텐시티 끝
	/// </summary>
	public float	intensityTo
	{
		set { m_fIntensityToSrc = value ; m_fIntensityTo = m_fIntensityToSrc ;}
	}

	/// <summary>
	/// 인텐시티
	/// </summary>
	public float	intensity
	{
		set {
			material.intensity = value;
		}
	}

	/// <summary>
	/// 애니 시작 대기
	/// </summary>
	public float	startDelay
	{
		set	{ m_fStartDelay = value ;}
	}

	/// <summary>
	/// 지속 시간
	/// </summary>
	public float	duration
	{
		set	{ m_fDuration = value ;}
	}
	#endregion

	#region BaseMethods

	/// <summary>
	/// 프로그램 시작시 호출된다.
	/// </summary>
	void Start()
	{
		intensity = m_fIntensityFrom ;
	}

	/// <summary>
	/// 자신의 갱신 함수.
	/// Tip) 
	/// </summary>
	void Update()
	{
		if( m_fDelay >= m_fStartDelay)
		{
			// Set every frame after the delay, overriding the TransparentDiffuse set in OnEnable,
			// so _Intensity takes effect.
			material.type = GMaterial.E_TYPE.DiffuseIntensity ;
			
			m_fTime += Time.deltaTime;
			
			intensity = Mathf.Lerp( m_fIntensityFrom , m_fIntensityTo , Mathf.Clamp01(m_fTime/m_fDuration) ) ;
			
			if( m_fDuration <= m_fTime )
			{
				m_fTime		= 0.0f ;
				m_fDelay	= 0.0f ;
				
				// Ends swap each time, so one Play runs from-to and back again, then stops when
				// m_IsForward returns to true.
				float fIntensity = m_fIntensityFrom ;
				m_fIntensityFrom = m_fIntensityTo ;
				m_fIntensityTo	 = fIntensity;
				
				m_IsForward = !m_IsForward;
				if(m_IsForward)
				{
					enabled = false;
				}
			}
		}
		else
		{
			m_fDelay += Time.deltaTime ;
		}
	}
	void OnEnable()
	{
		m_fTime = 0;

		m_eMaterial = material.type ;
		material.type = GMaterial.E_TYPE.TransparentDiffuse;
	}
	void OnDisable()
	{
		// Checked so disabling before the material was ever read does not add a GMaterial.
		if(null != m_material)
		{
			material.type = m_eMaterial ;
		}
	}
	#endregion

	public void Play()
	{
		m_fTime = 0;
		m_IsForward = true;
		
		m_fIntensityFrom = m_fIntensityFromSrc;
		m_fIntensityTo = m_fIntensityToSrc;

		intensity = m_fIntensityFrom;
		enabled = true;
	}
}
