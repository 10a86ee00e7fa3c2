using UnityEngine;

/// <summary>
/// 재질 색상 에니메이션 요약 라인하시오.
/// Tip)
/// </summary>
public class GMaterialAniColor : MonoBehaviour {
	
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
	GMaterial			m_material		= null;
	
	// 타입
	E_TYPE			m_eType			= E_TYPE.Total ;
	
	// 재질
	Color			m_colorFrom		= Color.white;
	Color			m_colorTo		= Color.white;
	Color			m_colorFromSrc	= Color.white;
	Color			m_colorToSrc	= Color.white;
	
	// 값
	float			m_fDuration		= 1.0f;		// 에니시간
	
	// 진행
	float			m_fStartDelay	= 0;		// 에니시작대기
	float			m_fTime			= 0;
	float			m_fDelay		= 0;
	
	// 상태
	bool			m_IsForward		= true;
	
	// 콜백
	OnCallback		m_callback		= null ;
	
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
	/// 컬러 시작
	/// </summary>
	public Color	colorFrom
	{
		set { m_colorFromSrc = value ; m_colorFrom = m_colorFromSrc ;}
	}
	
	/// <summary>
	/// 컬러 끝
	/// </summary>
	public Color	colorTo
	{
		set { m_colorToSrc = value ; m_colorTo = m_colorToSrc ;}
	}
	
	/// <summary>
	/// 컬러
	/// </summary>
	public Color	color
	{
		set {
			Color color = value ;
			// Only the RGB part is animated; the material's current alpha is kept so a running
			// alpha fade is not undone.
			color.a = material.color.a ;
			material.color = color;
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
		color = m_colorFrom ;
	}

	/// <summary>
	/// 자신의 갱신 함수.
	/// Tip) 
	/// </summary>
	void Update()
	{
		// Equal ends give nothing to animate, so the component turns itself off.
		if(m_colorFrom == m_colorTo)
		{
			enabled = false;
			return ;
		}
		
		if( m_fDelay >= m_fStartDelay)
		{
			m_fTime += Time.deltaTime;
			
			color = Color.Lerp( m_colorFrom , m_colorTo , Mathf.Clamp01(m_fTime/m_fDuration) ) ;
			
			if( m_fDuration <= m_fTime )
			{
				m_fTime		= 0.0f ;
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
					Color colorTemp = m_colorFrom ;
					m_colorFrom = m_colorTo ;
					m_colorTo	= colorTemp ;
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
		// Unlike the alpha version, time is not reset here; it is reset only by OnEnable, so
		// replaying while enabled resumes part way.
		m_IsForward = true;
		
		m_colorFrom = m_colorFromSrc;
		m_colorTo = m_colorToSrc;
		
		color = m_colorFrom;
		enabled = true;
	}

	/// <summary>
	/// 역방향 플레이 - 스크립트에서 플레이 할 경우 정방향만 적용됨.
	/// </summary>
	public void PlayReverse()
	{
		m_IsForward = false;
		
		m_colorFrom = m_colorToSrc;
		m_colorTo = m_colorFromSrc;
		
		color = m_colorFrom;
		enabled = true;
	}

	/// <summary>
	/// 처음으로 되돌림
	/// </summary>
	public void ResetToBeginning()
	{
		color = m_colorFromSrc ;
		enabled = false;
	}
	#endregion
}
