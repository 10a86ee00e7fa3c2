/*
 * Plays particle effects, sounds and camera events tied to the states of a GAnimator. Start puts
 * this component's enter, update and exit handlers on the animator and keeps the handlers it
 * replaces, calling them after its own. AddEffect, AddSound and AddCamera fill per-state tables.
 * On state enter the current state's entries are cached, and each update fires an entry once its
 * delay has passed in state time. The Play methods take another path: they start delayed
 * coroutines that run whatever the animator is doing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GFX : MonoBehaviour
{
	public delegate void				func(string strAniState);
	/// <summary>
	/// Callers get the particle with a null sound, or the sound with a null particle, depending on
	/// which coroutine made the call.
	/// </summary>
	public delegate void				funcParticle(GParticleManager.S_Data stParticle, GSound sound);
	public delegate void				funcPlay(string strAniState, GJSONObject jsonData);
	public delegate void				funcCamera(string strAniState, int nCameraID);

	protected GAnimator					m_animator = null;

	/// <summary>
	/// Animator handlers that were in place before Start replaced them; each handler here calls its
	/// saved one last.
	/// </summary>
	protected GAnimator.funcState		m_callbackEnter = null;
	protected GAnimator.funcState		m_callbackUpdate = null;
	protected GAnimator.funcState		m_callbackExit = null;

	protected funcCamera				m_callbackCamera = null;

	/// <summary>
	/// A looping sound owned by this component, destroyed by ReleaseSound or when another looping
	/// sound replaces it.
	/// </summary>
	protected GSound					m_soundLoop = null;

	/// <summary>
	/// Shared by effects, sounds and cameras: for a camera, strPrefab holds the trigger name and
	/// nID the camera id.
	/// </summary>
	public struct S_Data
	{
		public int						nID;
		public float					fStartDelay;
		public string					strPrefab;
		public Transform				tmParent;
		public bool						IsLoop;
		public bool						IsWorldPos;
	}

	/// <summary>
	/// These two are invoked without a null check, so they must never be set to null; the empty
	/// static handlers are the defaults.
	/// </summary>
	protected func						m_callback = new func(OnFXCB);
	protected funcPlay					m_callbackPlay = new funcPlay(OnPlayCB);

	/// <summary>
	/// Keyed by animator state name; Dictionary.Add throws if the same state is added twice.
	/// </summary>
	protected Dictionary<string, S_Data>		m_hashEffect = new Dictionary<string, S_Data>();
	protected Dictionary<string, S_Data>		m_hashSound = new Dictionary<string, S_Data>();
	protected Dictionary<string, S_Data>		m_hashCamera = new Dictionary<string, S_Data>();
	/// <summary>
	/// The looping particle of the current state, kept so it can be removed from the particle
	/// manager on release.
	/// </summary>
	protected GParticleManager.S_Data			m_stParticle = null;

	protected Transform				m_tmParent = null;

	/// <summary>
	/// Entries for the current state; when a state has no entry, they are default structs with a
	/// null prefab and zero delay.
	/// </summary>
	protected S_Data				m_stEffect;
	protected S_Data				m_stSound;
	protected S_Data				m_stCamera;

	/// <summary>
	/// True means the entry has not fired yet in the current state.
	/// </summary>
	protected bool					m_IsPlayEffect = true;
	protected bool					m_IsPlaySound = true;
	protected bool					m_IsPlayCamera = true;

//-----------------------------------------------------------------------------
public GAnimator		animator	{ set { m_animator = value; } }
public func				callback	{ set { m_callback = value; } }
public funcPlay			callbackPlay{ set { m_callbackPlay = value; } }
public funcCamera		callbackCamera{ set { m_callbackCamera = value; } }
/// <summary>
/// Set this before AddEffect or AddSound, since entries with no parent of their own copy it when
/// they are added.
/// </summary>
public Transform		parent		{ set { m_tmParent = value; } }

//-----------------------------------------------------------------------------
protected void Start()
{
	// If the animator was given or already exists, its handlers are saved for chaining. If the
	// animator was just added, nothing is saved.
	if (null != m_animator)
	{
		m_callbackEnter = m_animator.callbackEnter;
		m_callbackUpdate = m_animator.callbackUpdate;
		m_callbackExit = m_animator.callbackExit;
		m_animator.callbackEnter = this.OnAniStateEnter;
		m_animator.callbackUpdate = this.OnAniStateUpdate;
		m_animator.callbackExit = this.OnAniStateExit;
	}
	else
	{
		m_animator = gameObject.GetComponent<GAnimator>();

		if (null == m_animator)
		{
			m_animator = gameObject.AddComponent<GAnimator>();

			m_animator.callbackEnter = this.OnAniStateEnter;
			m_animator.callbackUpdate = this.OnAniStateUpdate;
			m_animator.callbackExit = this.OnAniStateExit;
		}
		else
		{
			m_callbackEnter = m_animator.callbackEnter;
			m_callbackUpdate = m_animator.callbackUpdate;
			m_callbackExit = m_animator.callbackExit;
			m_animator.callbackEnter = this.OnAniStateEnter;
			m_animator.callbackUpdate = this.OnAniStateUpdate;
			m_animator.callbackExit = this.OnAniStateExit;
		}
	}
}
//-----------------------------------------------------------------------------
protected void OnEnable()
{
	// Rearms every entry so it can fire again after the object is reactivated.
	m_IsPlayEffect = true;
	m_IsPlaySound = true;
	m_IsPlayCamera = true;
}
//-----------------------------------------------------------------------------
protected void OnDisable()
{
	// Drops any delayed Play coroutines that are still waiting, then frees the looping sound and
	// particle.
	this.StopAllCoroutines();

	ReleaseSound();
	ReleaseParticle();
}
//-----------------------------------------------------------------------------
public void Release()
{
	// Only the tables and flags are reset; an active looping particle or sound stays until
	// ReleaseParticle or ReleaseSound runs.
	m_hashEffect.Clear();
	m_hashSound.Clear();
	m_hashCamera.Clear();

	m_IsPlayEffect = true;
	m_IsPlaySound = true;
	m_IsPlayCamera = true;
}
//-----------------------------------------------------------------------------
public void Play(string strAniState, GJSONObject jsonData, GFX fxSrc, Transform tmParent)
{
	if(false == gameObject.activeSelf)
		return;

	// Looks up the entries in fxSrc's tables using the name as given, then passes the lower-cased
	// name on. A missing state yields a default entry: the sound does nothing, and the effect
	// coroutine still calls m_callbackPlay. Camera entries are not played here.
	GFX fx = (null != fxSrc) ? fxSrc : this;
	S_Data stEffect;
	S_Data stSound;
	fx.m_hashEffect.TryGetValue(strAniState, out stEffect);
	fx.m_hashSound.TryGetValue(strAniState, out stSound);

	strAniState = strAniState.ToLower();

	this.StartCoroutine(OnPlayEffect(strAniState, stEffect, jsonData, tmParent, null));
	this.StartCoroutine(OnPlaySound(strAniState, stSound, tmParent, null));
}
//-----------------------------------------------------------------------------
public void PlayEffect(string strAniState, S_Data stEffect, GJSONObject jsonData, Transform tmParent, funcParticle onAddParticle = null)
{
	if(false == gameObject.activeSelf)
		return;

	strAniState = strAniState.ToLower();

	this.StartCoroutine(OnPlayEffect(strAniState, stEffect, jsonData, tmParent, onAddParticle));
}
//-----------------------------------------------------------------------------
public void PlaySound(string strAniState, S_Data stSound, Transform tmParent, funcParticle onAddParticle = null)
{
	if(false == gameObject.activeSelf)
		return;

	strAniState = strAniState.ToLower();

	this.StartCoroutine(OnPlaySound(strAniState, stSound, tmParent, onAddParticle));
}
//-----------------------------------------------------------------------------
public void PlayCamera(string strAniState, S_Data stCamera, Transform tmParent)
{
	if(false == gameObject.activeSelf)
		return;

	strAniState = strAniState.ToLower();

	this.StartCoroutine(OnPlayCamera(strAniState, stCamera, tmParent));
}
//-----------------------------------------------------------------------------
public void Play(string strAniState, S_Data stEffect, S_Data stSound, GJSONObject jsonData, Transform tmParent, funcParticle onAddParticle = null)
{
	PlayEffect(strAniState, stEffect, jsonData, tmParent, onAddParticle);
	PlaySound(strAniState, stSound, tmParent, onAddParticle);
}
//-----------------------------------------------------------------------------
public void AddEffect(string strAniState, float fStartDelay, string strPrefab, bool IsLoop, Transform tmParent, bool IsWorldPos)
{
	S_Data stFX;
	stFX.nID = 0;
	stFX.fStartDelay = fStartDelay;
	stFX.strPrefab = strPrefab;
	// A null parent falls back to m_tmParent as it is at the time of this call.
	stFX.tmParent = (null == tmParent) ? m_tmParent : tmParent;
	stFX.IsLoop = IsLoop;
	stFX.IsWorldPos = IsWorldPos;

	m_hashEffect.Add(strAniState, stFX);
}
//-----------------------------------------------------------------------------
public void AddSound(string strAniState, float fStartDelay, string strPrefab, bool IsLoop, Transform tmParent)
{
	S_Data stSound;
	stSound.nID = 0;
	stSound.fStartDelay = fStartDelay;
	stSound.strPrefab = strPrefab;
	stSound.tmParent = (null == tmParent) ? m_tmParent : tmParent;
	stSound.IsLoop = IsLoop;
	// Sounds added here are always reparented under the sound manager once created.
	stSound.IsWorldPos = true;

	m_hashSound.Add(strAniState, stSound);
}
//-----------------------------------------------------------------------------
public void AddCamera(string strAniState, int nID, float fStartDelay, string strTrigger)
{
	S_Data stCamera;
	stCamera.nID = nID;
	stCamera.fStartDelay = fStartDelay;
	stCamera.strPrefab = strTrigger;
	stCamera.tmParent = m_tmParent;
	stCamera.IsLoop = false;
	stCamera.IsWorldPos = false;

	m_hashCamera.Add(strAniState, stCamera);
}
//-----------------------------------------------------------------------------
public void ReleaseParticle()
{
	// The manager may already be gone, so the particle is removed only when the manager is still
	// valid. The effect flag is rearmed in either case.
	if (null != m_stParticle)
	{
		if(GSingletonMono<GParticleManager>.IsValid())
			GSingletonMono<GParticleManager>.Inst.Remove(m_stParticle);

		m_stParticle = null;
	}

	m_IsPlayEffect = true;
}
//-----------------------------------------------------------------------------
public void ReleaseSound()
{
	if (null != m_soundLoop)
	{
		m_soundLoop.Destroy();
		m_soundLoop = null;
	}

	m_IsPlaySound = true;
}
//-----------------------------------------------------------------------------
IEnumerator OnPlayEffect(string strAniState, S_Data stData, GJSONObject jsonData, Transform tmParent, funcParticle onAddParticle)
{
	// The object may have been deactivated during the wait, so activeSelf is checked again
	// afterwards.
	yield return new WaitForSeconds(stData.fStartDelay);

	if (true == gameObject.activeSelf)
	{
		if (false == string.IsNullOrEmpty(stData.strPrefab))
		{
			GParticleManager.S_Data stParticle = GSingletonMono<GParticleManager>.Inst.Add(stData.strPrefab, tmParent);

			if (null != stParticle.go)
			{
				// Reparenting under the manager stops the effect from following tmParent.
				if (stData.IsWorldPos)
					stParticle.go.transform.parent = GSingletonMono<GParticleManager>.Inst.transform;

				if(null != onAddParticle)
					onAddParticle(stParticle, null);
			}
		}

		// This runs even when there is no prefab, so m_callbackPlay also marks states that have no
		// effect.
		m_callbackPlay(strAniState, jsonData);
	}
}
//-----------------------------------------------------------------------------
IEnumerator OnPlaySound(string strAniState, S_Data stData, Transform tmParent, funcParticle onAddParticle)
{
	yield return new WaitForSeconds(stData.fStartDelay);

	if (true == gameObject.activeSelf && false == string.IsNullOrEmpty(stData.strPrefab))
	{
		GSound sound = GSingletonMono<GSoundManager>.Inst.Add(stData.strPrefab, stData.IsLoop, tmParent, 0.0f);

		if (null != sound)
		{
			if (stData.IsWorldPos)
				sound.transform.parent = GSingletonMono<GSoundManager>.Inst.transform;

			// With a callback, the caller takes the sound. Otherwise only a looping sound is kept,
			// and it replaces the previous one, which is destroyed first.
			if(null != onAddParticle)
				onAddParticle(null, sound);
			else if (true == stData.IsLoop)
			{
				if (null != m_soundLoop)
					m_soundLoop.Destroy();
				m_soundLoop = sound;
			}
		}
	}
}
//-----------------------------------------------------------------------------
IEnumerator OnPlayCamera(string strAniState, S_Data stData, Transform tmParent)
{
	yield return new WaitForSeconds(stData.fStartDelay);

	if (true == gameObject.activeSelf && false == string.IsNullOrEmpty(stData.strPrefab))
	{
		// The key joins the id and the state, e.g. nID 3 and "attack" give "3_attack". The camera
		// plays only when AddPlayCount returns true.
		if (true == GCameraEvent.Inst.AddPlayCount(stData.nID.ToString() + "_" + strAniState))
		{
			GCameraEvent.Inst.SetRenderFlags(GCameraEvent.E_CULLING_MASK.Player_Monster, CameraClearFlags.SolidColor);
			GCameraEvent.Inst.Play(stData.strPrefab, tmParent);

			if (null != m_callbackCamera)
				m_callbackCamera(strAniState, stData.nID);
		}
	}
}
//-----------------------------------------------------------------------------
public void OnAniStateEnter(string strAniState, float fNormalizedTime, float fLength)
{
	// Frees the previous state's looping particle and sound, which also rearms the effect and
	// sound flags; the camera flag is left as it is.
	ReleaseParticle();
	ReleaseSound();

	m_hashEffect.TryGetValue(strAniState, out m_stEffect);
	m_hashSound.TryGetValue(strAniState, out m_stSound);
	m_hashCamera.TryGetValue(strAniState, out m_stCamera);

	if(null != m_callbackEnter)
		m_callbackEnter(strAniState, fNormalizedTime, fLength);
}
//-----------------------------------------------------------------------------
public void OnAniStateUpdate(string strAniState, float fNormalizedTime, float fLength)
{
	// State time in seconds, e.g. 0.5 × 2.0 = 1.0, so an entry with a delay of 0.8 fires on this
	// update.
	float fTime = fNormalizedTime * fLength;

	if ((true == m_IsPlayEffect) && (m_stEffect.fStartDelay <= fTime))
	{
		if(false == string.IsNullOrEmpty(m_stEffect.strPrefab))
		{
			GParticleManager.S_Data stParticle = GSingletonMono<GParticleManager>.Inst.Add(m_stEffect.strPrefab, m_stEffect.tmParent);

			if (true == m_stEffect.IsWorldPos && null != stParticle.go)
				stParticle.go.transform.parent = GSingletonMono<GParticleManager>.Inst.transform;

			if (true == m_stEffect.IsLoop)
				m_stParticle = stParticle;
		}

		// Called once when the delay is reached, whether or not a prefab is set.
		m_callback(strAniState);
		m_IsPlayEffect = false;
	}

	if (true == m_IsPlaySound)
	{
		// While the sound is pending this runs every update; m_soundLoop is only assigned in the
		// update that clears the flag.
		ReleaseSound();

		if (m_stSound.fStartDelay <= fTime)
		{
			if(false == string.IsNullOrEmpty(m_stSound.strPrefab))
			{
				GSound sound = GSingletonMono<GSoundManager>.Inst.Add(m_stSound.strPrefab, m_stSound.IsLoop, m_stSound.tmParent, 0.0f);

				if (true == m_stSound.IsWorldPos && null != sound)
					sound.transform.parent = GSingletonMono<GSoundManager>.Inst.transform;

				if (true == m_stSound.IsLoop)
					m_soundLoop = sound;
			}

			m_IsPlaySound = false;
		}
	}

	// The camera entry rearms once the camera event object has gone inactive, so it can fire again
	// within the same state.
	if ((false == m_IsPlayCamera) && (false == GCameraEvent.Inst.gameObject.activeSelf)) m_IsPlayCamera = true;
	if ((true == m_IsPlayCamera) && (false == string.IsNullOrEmpty(m_stCamera.strPrefab)))
	{
		if (m_stCamera.fStartDelay <= fTime)
		{
			if (true == GCameraEvent.Inst.AddPlayCount(m_stCamera.nID.ToString() + "_" + strAniState))
			{
				GCameraEvent.Inst.SetRenderFlags(GCameraEvent.E_CULLING_MASK.All, CameraClearFlags.Skybox);
				GCameraEvent.Inst.Play(m_stCamera.strPrefab, m_stCamera.tmParent);

				if (null != m_callbackCamera)
					m_callbackCamera(strAniState, m_stCamera.nID);
			}

			// Cleared once the delay is reached even when AddPlayCount refuses, so the check does
			// not repeat every frame.
			m_IsPlayCamera = false;
		}
	}

	if(null != m_callbackUpdate)
		m_callbackUpdate(strAniState, fNormalizedTime, fLength);
}
//-----------------------------------------------------------------------------
public void OnAniStateExit(string strAniState, float fNormalizedTime, float fLength)
{
	// Anything still pending fires through a last update with a state time of 1.0 × 1.0 = 1
	// second, so an entry with a delay of 1.5 never fires. Looping particles and sounds are
	// released here only when nothing is pending; otherwise the next state enter releases them.
	if ((true == m_IsPlayEffect) || (true == m_IsPlaySound))
		OnAniStateUpdate(strAniState, 1.0f, 1.0f);
	else
	{
		ReleaseParticle();
		ReleaseSound();
	}

	if(null != m_callbackExit)
		m_callbackExit(strAniState, fNormalizedTime, fLength);
}

//----------------------------------------------------------------------------
public static void OnFXCB(string strAniState)
{
	
}
//-----------------------------------------------------------------------------
public static void OnPlayCB(string strAniState, GJSONObject jsonData)
{
}
}
