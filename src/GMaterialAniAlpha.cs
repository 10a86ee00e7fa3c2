using UnityEngine;

/// <summary>
/// 재질 알파 에니메이션 요약 라인하시오.
/// Tip)
/// </summary>
public class GMaterialAniAlpha : MonoBehaviour {
	
	/// <summary>
	/// 타입
	/// </summary>
	public enum E_TYPE
	{
		Once,
		Loop,
		PingPong,
		Total
	}
	
	// 콜백
	public delegate void OnCallback( bool IsForward );
	
	// 재질
	GMaterial		m_material		= null;
	
	// 타입
	public GMaterial.E_TYPE	materialType		= GMaterial.E_TYPE.TransparentDiffuse;
	/// <summary>
	/// Total matches none of the cases, so the animation neither stops nor reverses when a cycle
	/// ends until a type is set.
	/// </summary>
	E_TYPE		m_eType				= E_TYPE.Total ;
	
	// 재질
	float		m_fAlphaFrom		= 1.0f;
	float		m_fAlphaTo			= 1.0f;
	float		m_fAlphaFromSrc		= 1.0f;
	float		m_fAlphaToSrc		= 1.0f;
	
	// 값
	float		m_fDuration			= 1.0f;		// 에니시간
	
	// 진행
	float		m_fStartDelay		= 0;		// 에니시작대기
	float		m_fTime				= 0;
	float		m_fDelay			= 0;
	
	// 상태
	bool		m_IsForward			= true;
	
	// 콜백
	OnCallback	m_callback			= null ;
	
	#region Get/Set
	
	/// <summary>
	/// 재질
	/// </summary>
	public GMaterial material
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
	/// 타입
	/// </summary>
	public E_TYPE	type
	{
		set { m_eType = value ;}
	}
	
	/// <summary>
	/// 알파 시작
	/// </summary>
	public float	alphaFrom
	{
		// The Src value is kept so PlayForward and PlayReverse can restore the range after
		// PingPong swapped it.
		set { m_fAlphaFromSrc = value ; m_fAlphaFrom = m_fAlphaFromSrc ;}
	}
	
	/// <summary>
	/// 알파 끝
	/// </summary>
	public float	alphaTo
	{
		set { m_fAlphaToSrc = value ; m_fAlphaTo = m_fAlphaToSrc ;}
	}
	
	/// <summary>
	/// 알파
	/// </summary>
	public float	alpha
	{
		set {
			Color color = material.color;
			color.a = value ;
			material.color = color;
			
			// Full alpha returns the original shaders; any other value switches to materialType so
			// the transparency shows.
			if(Mathf.Approximately(value, 1.0f))
				material.type = GMaterial.E_TYPE.Normal;
			else
				material.type = materialType;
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
	
	/// <summary>
	/// 애니 완료 콜백
	/// </summary>
	public OnCallback	callback
	{
		set {m_callback = value;}
	}
	#endregion

	#region BaseMethods

	/// <summary>
	/// 프로그램 시작시 호출된다.
	/// </summary>
	void Start()
	{
		alpha = m_fAlphaFrom ;
	}

	/// <summary>
	/// 자신의 갱신 함수.
	/// Tip) 
	/// </summary>
	void Update()
	{
		// Equal ends give nothing to animate, so the component turns itself off.
		if(m_fAlphaFrom == m_fAlphaTo)
		{
			enabled = false;
			return ;
		}

		if( m_fDelay >= m_fStartDelay)
		{
			m_fTime += Time.deltaTime;
			
			// Clamp keeps the result at the end value when a frame passes duration; a zero
			// duration gives infinity, clamped to 1.
			alpha = Mathf.Lerp( m_fAlphaFrom , m_fAlphaTo , Mathf.Clamp01(m_fTime/m_fDuration) ) ;
			
			if( m_fDuration <= m_fTime )
			{
				m_fTime		= 0.0f ;
				// Start delay runs again before each Loop or PingPong cycle.
				m_fDelay	= 0.0f ;
				
				switch(m_eType)
				{
				case E_TYPE.Once:
					// Only Once calls the callback; Loop and PingPong never report completion.
					if(null != m_callback) m_callback(m_IsForward);
					
					enabled = false;
					break;
				case E_TYPE.Loop:
					break;
				case E_TYPE.PingPong:
					float fAlpha = m_fAlphaFrom ;
					m_fAlphaFrom = m_fAlphaTo ;
					m_fAlphaTo	 = fAlpha;
					break;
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
	}
	#endregion

	#region Methods

	/// <summary>
	/// 정방향 플레이 - 스크립트에서 플레이 할 경우 정방향만 적용됨.
	/// </summary>
	public void PlayForward()
	{
		m_fTime = 0;
		m_IsForward = true;
		
		m_fAlphaFrom = m_fAlphaFromSrc;
		m_fAlphaTo = m_fAlphaToSrc;
		
		alpha = m_fAlphaFrom;
		enabled = true;
	}

	/// <summary>
	/// 역방향 플레이 - 스크립트에서 플레이 할 경우 정방향만 적용됨.
	/// </summary>
	public void PlayReverse()
	{
		m_fTime = 0;
		m_IsForward = false;
		
		m_fAlphaFrom = m_fAlphaToSrc;
		m_fAlphaTo = m_fAlphaFromSrc;
		
		alpha = m_fAlphaFrom;
		enabled = true;
	}

	/// <summary>
	/// 처음으로 되돌림
	/// </summary>
	public void ResetToBeginning()
	{
		m_fTime = 0;
		
		alpha = m_fAlphaFromSrc ;
		enabled = false;
	}
	#endregion
}
