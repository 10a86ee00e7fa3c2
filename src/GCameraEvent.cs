/*
 * Plays an animator-driven event camera attached under a target, and offers helpers around it.
 * Play moves this camera's parent onto the target, which Update then keeps following. On first
 * activation Play hides the main camera's object and registers OnAniStateEnd, which undoes the
 * swap. Per-ID play limits decide by a random roll whether an event may play. Hidden UIs are
 * re-shown, and a timed UI popup's time scale restored, when this object is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GCameraEvent : MonoBehaviour
{
	public enum E_CULLING_MASK
	{
		All = 0,
		Player_Monster,
		
		Total,
	}

	public enum E_CLEAR_FLAGS
	{
		Color = 0,
		Skybox,
		
		Tota,
	}

	#region Count
	/// <summary>
	/// A per-ID limit: nTotal is the number of allowed plays, nCount is the number of plays that
	/// passed the roll so far, and nRate is the percent chance.
	/// </summary>
	private class S_Data
	{
		public int nTotal;
		public int nCount;
		public int nRate;
	}
	
	private Dictionary<string, S_Data> m_hashPlayCount = new Dictionary<string, S_Data>();
	#endregion // Count

	private static GCameraEvent g_Inst = null;
	public static GCameraEvent Inst
	{
		get
		{
			if( null == g_Inst )
			{
				g_Inst = (GCameraEvent)FindObjectOfType( typeof(GCameraEvent) );
			}
			
			return g_Inst;
		}
	}
	
	/// <summary>
	/// This checks only the cached instance, so it stays false until Inst has been read and found
	/// an object.
	/// </summary>
	public static bool IsValid()
	{
		return ( null != g_Inst );
	}


	private float m_fTimeScale = 1f;
	private Coroutine m_coroutineUI = null;
	private GUIBase m_uiPlay = null;


	private GAnimator m_animator = null;
	public GAnimator animator
	{
		get
		{
			if( null == m_animator )
			{
				// The animator is added on first access, so it exists from the first Play or
				// Release onward.
				m_animator = gameObject.AddComponent<GAnimator>();
			}
			
			return m_animator;
		}
	}


	private Camera m_camera = null;
	public Camera cameraEvent
	{
		get
		{
			if( null == m_camera )
			{
				m_camera = gameObject.GetComponent<Camera>();
			}
			
			return m_camera;
		}
	}


	private List<GUIBase> m_listUIHide = new List<GUIBase>();


	#region LookTarget
	private Transform m_tmTarget = null;
	#endregion // LookTarget
	

	#region Cache
	private Transform m_tmCache = null;
	public Transform tmCache { get { if( null == m_tmCache ) { m_tmCache = transform; } return m_tmCache; } }
	#endregion // Cache
	
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
		if( null != m_tmTarget )
		{
			// The parent copies the target's pose, so the camera's local animation plays relative
			// to a moving target.
			tmCache.parent.position = m_tmTarget.position;
			tmCache.parent.rotation = m_tmTarget.rotation;
		}
	}
	
	private void OnDisable()
	{
		// Re-activates only the UIs that AddUIHide deactivated, then forgets them.
		if( 0 < m_listUIHide.Count )
		{
			for( int i=0, nMax=m_listUIHide.Count; i<nMax; i++ )
			{
				m_listUIHide[i].gameObject.SetActive( true );
			}
			
			m_listUIHide.Clear();
		}
		
		if( null != m_uiPlay )
		{
			m_uiPlay.Show( false, GUIBase.E_SHOW_TYPE.Hide );
			m_uiPlay = null;
		}
		
		StopAllCoroutines();
		
		// StopAllCoroutines may have cut OnPlayUI off while time was stopped, so the time scale
		// saved by PlayUI is put back.
		if( null != m_coroutineUI )
		{
			Time.timeScale = m_fTimeScale;
			m_coroutineUI = null;
		}
	}
	
	public void Release()
	{
		// An empty state name is passed just to reuse the teardown that restores the main camera.
		OnAniStateEnd( string.Empty );
		
		m_hashPlayCount.Clear();
	}
	
	// Count
	public void SetPlayCount( string strID, int nCount, int nRate )
	{
		// A limit of 0 at 100 percent stores nothing, so AddPlayCount treats that ID as unlimited.
		// An ID that is already stored keeps its first settings.
		if( ( 0 == nCount ) && ( 100 == nRate ) )
		{
			return;
		}
		
		S_Data data = null;
		if( false == m_hashPlayCount.TryGetValue( strID, out data ) )
		{
			data = new S_Data();
			data.nTotal = nCount;
			data.nRate = nRate;
			
			m_hashPlayCount.Add( strID, data );
		}
	}
	
	public bool AddPlayCount( string strID )
	{
		S_Data data = null;
		if( true == m_hashPlayCount.TryGetValue( strID, out data ) )
		{
			// Range gives an int from 0 to 99, so nRate 30 passes on 30 of 100 rolls, 100 always
			// passes and 0 never does.
			if( data.nRate <= UnityEngine.Random.Range( 0, 100 ) )
			{
				return false;
			}

			data.nCount++;
			// The count rises only on passing rolls. With nTotal 2, the third passing call returns
			// false, and so does every one after it. Unknown IDs always return true.
			if( data.nTotal < data.nCount )
			{
				return false;
			}
		}

		return true;
	}
	
	public void AddUIHide( GUIBase ui )
	{
		// Only UIs that are showing are hidden and recorded, so OnDisable never turns on one that
		// was already off.
		if( true == ui.isShow )
		{
			ui.gameObject.SetActive( false );
			m_listUIHide.Add( ui );
		}
	}
	
	public void Play( string strTrigger, Transform tmParent )
	{
		m_tmTarget = tmParent;
		
		tmCache.parent.position = tmParent.position;
		tmCache.parent.rotation = tmParent.rotation;
		
		tmCache.localPosition = Vector3.zero;
		tmCache.localRotation = Quaternion.identity;
		tmCache.localScale = Vector3.one;
		
		// Only the first Play swaps the cameras and saves the main one. Later calls while active
		// just fire another trigger.
		if( false == gameObject.activeSelf )
		{
			m_cameraMain = Camera.main;
			cameraEvent.enabled = true;
			gameObject.SetActive( true );
			m_cameraMain.gameObject.SetActive( false );
			
			animator.callbackEnd = OnAniStateEnd;
		}
		
		animator.animator.SetTrigger( strTrigger );
	}
	
	public void PlayUI( GUIBase ui, float fDelay, float fDuration, bool IsTimeStop )
	{
		// A running popup is stopped, and the time scale it may have frozen is restored before the
		// scale is saved again.
		if( null != m_coroutineUI )
		{
			StopCoroutine( m_coroutineUI );
			Time.timeScale = m_fTimeScale;
		}
		
		m_fTimeScale = Time.timeScale;
		m_uiPlay = ui;
		
		m_coroutineUI = StartCoroutine( OnPlayUI( ui, fDelay, fDuration, IsTimeStop ) );
	}

	#region Callback
	public void OnAniStateEnd( string strAniState )
	{
		m_tmTarget = null;
		
		animator.callbackExit = null;
		
		cameraEvent.enabled = false;
		gameObject.SetActive( false );
		// m_cameraMain stays null until Play has swapped cameras, so Release before any Play
		// leaves the main camera alone.
		if( null != m_cameraMain )
		{
			m_cameraMain.gameObject.SetActive( true );
		}
	}
	#endregion // Callback
	
	#region Render Flags
	private Camera m_cameraMain = null;
	
	public void SetRenderFlags( E_CULLING_MASK eCulling )
	{
		Camera camera = Camera.main;
		// While this camera shows, Play has deactivated the main camera's object, so the saved
		// reference is used instead of Camera.main.
		if( true == gameObject.activeSelf )
		{
			camera = m_cameraMain;
		}
		
		switch( eCulling )
		{
		case GCameraEvent.E_CULLING_MASK.All:
			cameraEvent.cullingMask = camera.cullingMask;
			break;

		case GCameraEvent.E_CULLING_MASK.Player_Monster:
			cameraEvent.cullingMask = ( 1 << LayerMask.NameToLayer("Player") ) | ( 1 << LayerMask.NameToLayer("Monster") ) | ( 1 << LayerMask.NameToLayer("Default") );
			break;
		}
	}
	
	public void SetClearFlags( CameraClearFlags eClear )
	{
		cameraEvent.clearFlags = eClear;
	}
	
	public void SetRenderFlags( E_CULLING_MASK eCulling, CameraClearFlags eClear )
	{
		SetRenderFlags( eCulling );
		
		SetClearFlags( eClear );
	}
	
	public void SetFOV( float fFOV )
	{
		cameraEvent.fieldOfView = fFOV;
	}
	#endregion // Render Flags

	private IEnumerator OnPlayUI( GUIBase ui, float fDelay, float fDuration, bool IsTimeStop )
	{
		// The delay uses scaled time. The display time is measured in real time because the time
		// scale may be set to 0 below.
		yield return new WaitForSeconds( fDelay );

		ui.Show( true, GUIBase.E_SHOW_TYPE.Hide );
		
		// A zero duration leaves the UI shown and the time scale untouched.
		if( false == Mathf.Approximately( fDuration, 0f ) )
		{
			float fRealTime = Time.realtimeSinceStartup;
			
			if( true == IsTimeStop )
			{
				Time.timeScale = 0f;
			}
			
			while( ( fRealTime + fDuration ) > Time.realtimeSinceStartup )
			{
				yield return null;
			}
			
			ui.Show( false, GUIBase.E_SHOW_TYPE.Hide );
			
			if( true == IsTimeStop )
			{
				Time.timeScale = m_fTimeScale;
			}
		}

		m_coroutineUI = null;
	}
}
