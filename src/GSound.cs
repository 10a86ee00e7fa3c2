/*
 * Plays one AudioClip on its own GameObject and deactivates or destroys itself when done. Callers
 * set state, and Update applies it only when it differs from the last applied state m_eNow,
 * waiting START_DELAY seconds of frame time before a Play. OnEnable copies the clip, LOOP and the
 * spatial blend into the AudioSource. OnDisable resets m_eNow, so a reactivated object applies its
 * state again. Create builds the object; a sound given an id is handed back through GSoundManager
 * instead of being destroyed.
 */
using UnityEngine;

[AddComponentMenu("Soltevo/Sound")]
public class GSound : MonoBehaviour 
{
	public enum E_STATE
	{
		Play,	// 재생
		Stop,	// 정지
		Pause,	// 일시정지
		Resume,	// 일시정지에서 재생으로 복귀
		Total
	}
	
	public AudioClip			AUDIOCLIP;
	public bool					LOOP;
	public float				START_DELAY;

	private GPoolID				m_poolID;

	private AudioSource			m_audioSource;
	private float m_fSpatialBlend = 0.0f;

	/// <summary>
	/// Requested state; Play is the first enum member and so the default, meaning a new sound
	/// starts once its delay is over, and the value survives deactivation.
	/// </summary>
	private E_STATE				m_eState;
	/// <summary>
	/// Last applied state; Total matches no request, so the next Update always applies m_eState.
	/// </summary>
	private E_STATE				m_eNow = E_STATE.Total;
	private float 				m_fDelay;

	public E_STATE state
	{
		get { return m_eState; }
		set { m_eState = value; }
	}

	public AudioSource audioSource
	{
		// Created lazily; OnEnable is usually the first caller, so the component appears on the
		// first activation.
		get 
		{
			// 컴포넌트가 아직 없다면 생성해준다.
			// OnEnable()에서 호출되는 것에 주의.
			if (null == m_audioSource)
			{
				if (null != (m_audioSource = gameObject.AddComponent<AudioSource>()))
				{
					m_audioSource.Stop();
				}
			}
			
			return m_audioSource;
		}
	}
	
	public string id
	{
		get { return (null == m_poolID) ? null : m_poolID.id; }
		set
		{
			// The GPoolID is added on first assignment; a non-null id is what makes Destroy hand
			// the sound to the manager.
			if (null == m_poolID)
				m_poolID = gameObject.AddComponent<GPoolID>();
			
			m_poolID.id = value;
		}
	}
	
	#region Extention Functions
	
	void OnEnable()
	{
		if (null == audioSource)
			return;
		
		audioSource.clip				= AUDIOCLIP;
		
		audioSource.mute				= false;
		audioSource.bypassEffects 		= false;
		audioSource.playOnAwake 		= false;
		audioSource.loop 				= LOOP;
		audioSource.spread				= 0;
		audioSource.minDistance			= 1;
		audioSource.panStereo			= 0f;
		audioSource.volume				= 1;
		audioSource.spatialBlend		= m_fSpatialBlend;
	
	}
	
	void OnDisable()
	{
		// Together with the delay reset, this makes the next activation apply m_eState again and
		// wait START_DELAY again.
		m_eNow				= E_STATE.Total;
		m_fDelay			= 0;
	}
	
	void Update ()
	{
		if (null == audioSource)
			return;
		
		// 루핑도 아니고 이미 재생이 끝난 것 같으면 파괴.
		if (E_STATE.Play == m_eNow && !audioSource.loop && !audioSource.isPlaying)
		{
			// This runs only after Play has been applied, so a sound still waiting out its delay
			// is not removed.
			Destroy(); // 파괴요청
			return;
		}
		
		// 상태가 바뀐 경우에만 처리..
		if (m_eNow != m_eState)
		{
			switch (m_eState)
			{
			case E_STATE.Play:
				// Returning here skips setting m_eNow, so this branch runs again each frame,
				// adding Time.deltaTime until the total reaches START_DELAY.
				if (START_DELAY > m_fDelay)
				{
					m_fDelay += Time.deltaTime;
					return;
				}
				else
					audioSource.Play();
				break;

			case E_STATE.Stop:
				audioSource.Stop();
				break;

			case E_STATE.Pause:
				audioSource.Pause();
				break;

			case E_STATE.Resume:
				audioSource.Play();
				// Resume is recorded as Play, so m_eNow becomes Play and the finished-sound check
				// above can remove the sound later.
				m_eState = E_STATE.Play;
				break;
			}
			
			m_eNow = m_eState;
		}
	}


	#endregion
	
	#region Member Functions

	public void Destroy()
	{
		if (null != audioSource)
			audioSource.Stop();

		// 풀링에 사용된 경우라면?
		if (null == id)
		{
			Object.Destroy(gameObject);
		}
		else
		{
			GSingletonMono<GSoundManager>.Inst.Remove(this);
		}
	}
	
	
	public static GSound Create(
		AudioClip	audioclip, 			// 오디오 클립
		bool 		IsLoop, 			// 루핑?
		Transform	tmParent,			// 붙일 객체
		float 		fDelay = 0.0f,		// 딜레이
		bool		Is3DSound = false	// 3D
		)
	{
		if (null == audioclip)
			return null;

		GameObject 	goParent = new GameObject();
		GSound 		sound = null;

		// The object stays inactive while its fields are set, so OnEnable, which runs on
		// SetActive(true) below, sees the clip, loop and blend values.
		goParent.SetActive(false);
		if (null == (sound = goParent.GetComponent<GSound>()))
		{
			sound = goParent.AddComponent<GSound>();
		}
		goParent.name		= audioclip.name;
		// Only the position is copied; the sound is not parented to tmParent.
		goParent.transform.position = (null != tmParent) ? tmParent.position : Vector3.zero; 
		sound.AUDIOCLIP 	= audioclip;
		sound.LOOP 			= IsLoop;
		sound.START_DELAY	= fDelay;
		if(Is3DSound)
		{
			sound.m_fSpatialBlend = 1.0f;
		}
		else
		{
			sound.m_fSpatialBlend = 0.0f;
		}
		goParent.SetActive(true);
		// --------------------------------
		return sound;
	}


	#endregion
}
