/*
 * Turns raw mouse or touch input into press, release, click, double-click, drag and pinch-zoom
 * calls on every registered active GInput. Update samples the pointers each frame and passes each
 * one through _ProcessTouch, setting the static lastTouchID first, because OnPress, OnUnPress and
 * OnDrag read it to pick the InputInfo record they act on. During Update, drags only accumulate in
 * those records; LateUpdate then turns them into one OnDrag for a single held pointer or one
 * OnZoom for two or more. In mouse mode the left button is pointer 0, and holding LeftAlt adds a
 * second pointer 1 for simulating pinches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 입력관리 요약 라인하시오.
/// Tip)
/// </summary>
public class GInputManager : GSingletonMono<GInputManager> {
	
	/// <summary>
	/// Per-pointer record kept in m_listInfo while that pointer is down: vPos follows the pointer,
	/// ptDrag is movement not yet reported, and IsDrag marks that it moved this frame.
	/// </summary>
	private class InputInfo
	{
		public int nInputID;
		public Vector3 vPos;
		public Vector2 ptDrag;
		public bool IsDrag;
	}

	/// <summary>
	/// Low-level per-pointer state that _ProcessTouch uses to tell a click from a drag.
	/// </summary>
	class MouseOrTouch
	{
		public Vector3 pos;				// Mouse or touch position
		public Vector2 delta;			// Delta since last update, used for accurate drag & drop calculation.
		public Vector2 totalDelta;		// Delta since the event started being tracked
		public bool pressed;			// Is it currently pressed?
		public bool considerForClick;	// Should this object be considered for a click event on release?
	}

	/// <summary>
	/// Total movement in pixels before a press stops counting as a click; the mouse value applies
	/// only to the left button, the touch value to real touches and the LeftAlt pointer.
	/// </summary>
	public static float mouseDragThreshold = 3f;
	public static float touchDragThreshold = 5f;

	/// <summary>
	/// Set before each _ProcessTouch call; the handlers below read it to find the pointer's record,
	/// so it must be correct before any of them runs.
	/// </summary>
	public static Vector3 lastTouchPosition = Vector3.zero;
	public static int		lastTouchID = -1;

	/// <summary>
	/// Touch state keyed by fingerId, created on first sight and removed on release.
	/// </summary>
	private Dictionary<int, MouseOrTouch>	m_hashTouches	= new Dictionary<int, MouseOrTouch>();
	private MouseOrTouch					m_mouse			= new MouseOrTouch();
	private MouseOrTouch					m_mouseMulti	= new MouseOrTouch();

	Dictionary<string, GInput>	m_hashChild = new Dictionary<string, GInput>();

	List<GInput>				m_listInput	= new List<GInput>();
	List<InputInfo>				m_listInfo	= new List<InputInfo>();
	List<int>					m_listDrag	= new List<int>();
	
	/// <summary>
	/// Time and position of the last single click; a time of 0 means no click is waiting to become
	/// a double-click.
	/// </summary>
	float						m_fDbClickTime	= 0f;
	Vector3						m_vDbClickPos	= Vector3.zero;

	/// <summary>
	/// Zoom pivot: the midpoint of the first two records, set when the second pointer goes down;
	/// wheel zoom uses it too.
	/// </summary>
	Vector3						m_vCenter		= Vector3.zero;

	bool						m_IsUseMouseInput	;
	/// <summary>
	/// Reset at the start of each Update so at most one OnDrag is issued per frame across all
	/// pointers.
	/// </summary>
	bool						m_IsDrag			= false;

	#region Base Methods

	/// <summary>
	/// 프로그램 시작시 호출된다.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		// Mouse mode on every platform except the Android and iOS players, where Input.touches is
		// read instead.
		m_IsUseMouseInput = (Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer) ;
	}
	#endregion

	/// <summary>
	/// 자신의 갱신 함수.
	/// Tip) 
	/// </summary>
	void Update ()
	{
		if( Application.isPlaying == false ) return ;

		m_IsDrag = false;
		if(m_IsUseMouseInput)
		{
			bool pressed	= Input.GetMouseButtonDown(0);
			bool unpressed	= Input.GetMouseButtonUp(0) ;

			lastTouchID		= 0;
			lastTouchPosition = Input.mousePosition;

			// Delta is taken against last frame's stored position before it is overwritten; on the
			// first frame it is measured from the origin.
			m_mouse.delta.x = lastTouchPosition.x - m_mouse.pos.x;
			m_mouse.delta.y = lastTouchPosition.y - m_mouse.pos.y;
			
			if (m_mouse.pos != lastTouchPosition)
			{
				m_mouse.pos = lastTouchPosition;
			}
			_ProcessTouch(m_mouse, pressed, unpressed);

			lastTouchID = 1;
			// The simulated pointer sits 100 px right of the mouse and gets the negated mouse
			// delta, so its recorded drags move opposite to the mouse.
			m_mouseMulti.delta = -m_mouse.delta;
			m_mouseMulti.pos.x = m_mouse.pos.x + 100f ;
			m_mouseMulti.pos.y = m_mouse.pos.y;
			pressed = Input.GetKeyDown(KeyCode.LeftAlt) ;
			unpressed = Input.GetKeyUp(KeyCode.LeftAlt) ;
			_ProcessTouch(m_mouseMulti, pressed, unpressed);
			lastTouchID = -1;

			float fScrollWheelValue = Input.GetAxis("Mouse ScrollWheel");

			// 휠 확대 축소.
			if(fScrollWheelValue != 0.0f)
			{
				foreach(GInput input in m_listInput)
				{
					if(input.gameObject.activeSelf == false) continue ;

					// Wheel zoom skips the NGUI check and is scaled by -60, so scrolling up gives
					// a negative value, the same sign a pinch-out gives in LateUpdate.
					input.OnZoom(m_vCenter, -fScrollWheelValue*60.0f);
				}
			}
		}
		else if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				lastTouchID = touch.fingerId;
				// A new finger's state starts at position zero, but that first delta is ignored
				// because the state is not yet marked pressed.
				MouseOrTouch mt = _GetTouch(lastTouchID);

				bool pressed	= (touch.phase == TouchPhase.Began);
				bool unpressed	= (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended);

				lastTouchPosition = touch.position ;

				mt.delta.x = lastTouchPosition.x - mt.pos.x;
				mt.delta.y = lastTouchPosition.y - mt.pos.y;
				mt.pos	= touch.position;
				
				_ProcessTouch(mt, pressed, unpressed);

				// Remove the touch event on release
				if (unpressed)
				{
					// Removed only after _ProcessTouch has handled the release, so a reused
					// fingerId starts with fresh state.
					m_hashTouches.Remove(lastTouchID);
				}
			}
		}
	}

	void LateUpdate()
	{
		m_listDrag.Clear();
		for(int nIndex = 0, nCount = m_listInfo.Count ; nIndex < nCount ; nIndex++)
		{
			if(m_listInfo[nIndex].IsDrag)
			{
				m_listDrag.Add(nIndex);
				m_listInfo[nIndex].IsDrag = false;
			}
		}

		if (m_listDrag.Count >= 1)
		{
			if(m_listInfo.Count >= 2)
			{
				// Picks the pair: the two moved records if there are two; otherwise records 0 and
				// 1, swapped when only record 1 moved so that first is the moved one. With three
				// pointers and only record 2 moving, the pair stays 0 and 1.
				int nFirstID = 0;
				int nSecondID = 1;
				if(m_listDrag.Count >= 2)
				{
					nFirstID	= m_listDrag[0];
					nSecondID	= m_listDrag[1];
				}
				else
				{
					if(m_listDrag[0] == nSecondID) { nSecondID = nFirstID; nFirstID = m_listDrag[0]; }
				}

				InputInfo first		= m_listInfo[nFirstID];
				InputInfo second	= m_listInfo[nSecondID];
				
				// vBase is the current gap and vDrag the gap with each pending drag added once
				// more, so the value is positive when the pair closes; e.g. first at (0,0), second
				// dragged by (-20,0) to (80,0): 80 - 60 = 20.
				Vector3 vBase	= second.vPos - first.vPos ;
				Vector3 vDrag	= (second.vPos + (Vector3)second.ptDrag) - (first.vPos + (Vector3)first.ptDrag) ;
				float	fValue	= vBase.magnitude - vDrag.magnitude;
				
				foreach(GInput input in m_listInput)
				{
					if(input.gameObject.activeSelf == false) continue ;

					// Inputs that set checkNGUIEvent are skipped while IsCheckNGUIEvent is true;
					// the others always get the call.
					if(input.checkNGUIEvent && !IsCheckNGUIEvent() ||
					   input.checkNGUIEvent == false)
						input.OnZoom(m_vCenter, fValue);
				}
				
				// Pending drags are consumed so the next frame measures only new movement.
				first.ptDrag	= Vector2.zero ;
				second.ptDrag	= Vector2.zero ;
			}
			else
			{
				// With one held pointer, the drag accumulated since the last LateUpdate is sent as
				// a single OnDrag.
				InputInfo info	= m_listInfo[m_listDrag[0]];
				
				foreach(GInput input in m_listInput)
				{
					if(input.gameObject.activeSelf == false) continue ;

					if(input.checkNGUIEvent && !IsCheckNGUIEvent() ||
					   input.checkNGUIEvent == false)
						input.OnDrag(info.vPos, info.ptDrag);
				}
				
				info.ptDrag = Vector2.zero;
			}
		}
	}

	/// <summary>
	/// 입력 눌림
	/// </summary>
	void OnPress( Vector3 pos )
	{
		// nCount keeps the size before a new pointer's record is appended, so a freshly added
		// second record can be detected below.
		InputInfo info = _Find(lastTouchID);
		
		int nCount = m_listInfo.Count ;
		if (info == null)
		{
			info = new InputInfo();
			info.nInputID = lastTouchID;
			m_listInfo.Add(info);
		}

		info.vPos = pos;
		info.ptDrag = Vector2.zero;
		info.IsDrag = false;

		// On touch platforms this drops records of fingers that vanished without a release, so the
		// counts below match the real fingers.
		_CheckInput();

		if(m_listInfo.Count == 1)
		{
			foreach(GInput input in m_listInput)
			{
				if(input.gameObject.activeSelf == false) continue ;

				if(input.checkNGUIEvent && !IsCheckNGUIEvent() ||
				   input.checkNGUIEvent == false)
					input.OnPress(pos);
			}
		}
		else
		{
			// The zoom centre is set only when this press created the second record, not when an
			// existing record is pressed again.
			if(m_listInfo.Count == 2 && nCount != m_listInfo.Count)
			{
				Vector3 vSub = m_listInfo[1].vPos - m_listInfo[0].vPos;
				m_vCenter = m_listInfo[0].vPos + vSub / 2;
			}

			foreach(GInput input in m_listInput)
			{
				if(input.gameObject.activeSelf == false) continue ;

				if(input.checkNGUIEvent && !IsCheckNGUIEvent() ||
				   input.checkNGUIEvent == false)
					input.OnPressMulti(pos, m_listInfo.Count);
			}
		}
	}
	
	/// <summary>
	/// 입력 뗌
	/// </summary>
	void OnUnPress( Vector3 pos )
	{
		// Searches from the end and removes only the first matching record.
		int nIndex = m_listInfo.Count ;
		while(nIndex > 0)
		{
			nIndex = nIndex - 1 ;

			if(lastTouchID != m_listInfo[nIndex].nInputID) continue ;

			m_listInfo.RemoveAt(nIndex);
			break ;
		}
		
		foreach(GInput input in m_listInput)
		{
			if(input.gameObject.activeSelf == false) continue ;

			if(input.checkNGUIEvent && !IsCheckNGUIEvent() ||
			   input.checkNGUIEvent == false)
				input.OnUnPress(pos);
		}

		_CheckInput();
	}

	/// <summary>
	/// 클릭시 
	/// </summary>
	void OnClick( Vector3 pos )
	{
		float fThreshold = m_IsUseMouseInput ? 5.0f : 20.0f;

		// A double-click needs a pending first click, at most 0.5 s since it and a position within
		// the radius; e.g. on touch, clicks at (0,0) and (12,16) are 20 px apart and qualify.
		if (0.0001f < m_fDbClickTime && Time.time - m_fDbClickTime <= 0.5f &&
		    (pos - m_vDbClickPos).magnitude <= fThreshold )
		{
			foreach(GInput input in m_listInput)
			{
				if(input.gameObject.activeSelf == false) continue ;

				if(input.checkNGUIEvent && !IsCheckNGUIEvent() ||
				   input.checkNGUIEvent == false)
					input.OnDbClick(pos);
			}
			// Clearing the time makes a third quick click start a new pair instead of another
			// double-click.
			m_fDbClickTime = 0f;
		}
		else
		{
			// Only a plain click arms the timer, so the second click of a pair sends OnDbClick
			// instead of OnClick.
			m_fDbClickTime = Time.time;
			m_vDbClickPos  = pos;
			
			foreach(GInput input in m_listInput)
			{
				if(input.gameObject.activeSelf == false) continue ;

				if(input.checkNGUIEvent && !IsCheckNGUIEvent() ||
				   input.checkNGUIEvent == false)
					input.OnClick(pos);
			}
		}
	}

	/// <summary>
	/// 드래그시 
	/// </summary>
	void OnDrag( Vector2 delta )
	{
		int nIndex = m_listInfo.Count ;

		while(nIndex > 0)
		{
			nIndex = nIndex - 1 ;

			InputInfo info = m_listInfo[nIndex];
			if(lastTouchID != info.nInputID) continue ;

			// Moves the record with the pointer and accumulates unreported drag; LateUpdate reads
			// and clears ptDrag and IsDrag.
			info.vPos		+= new Vector3(delta.x, delta.y, 0.0f);
			info.ptDrag		+= delta;
			info.IsDrag	= true;

			break ;
		}
	}
	
	/// <summary>
	/// 입력 추가
	/// </summary>
	public void Add( GInput inputBase )
	{
		// Duplicates are ignored, so an input receives each event once.
		if(m_listInput.Contains(inputBase) == false)
			m_listInput.Add(inputBase);
	}

	/// <summary>
	/// 입력 제거
	/// </summary>
	public void Remove( GInput inputBase )
	{
		m_listInput.Remove(inputBase);
	}

	/// <summary>
	/// 입력 캔버스 얻기
	/// </summary>
	public GInput Find( string strName )
	{
		GInput inputBase = null;
		if (m_hashChild.TryGetValue(strName, out inputBase))
		{
			return inputBase;
		}
		
		return null;
	}

	/// <summary>
	/// 체크 입력
	/// </summary>
	void _CheckInput()
	{
		// Skipped in mouse mode, where Input.touchCount does not reflect the mouse pointers; the
		// loop runs backward so RemoveAt does not skip entries.
		if(!m_IsUseMouseInput &&
		    m_listInfo.Count != Input.touchCount)
		{
			for(int nIndex = m_listInfo.Count-1 ; nIndex >= 0 ; nIndex--)
			{
				if(_FindTouchID(m_listInfo[nIndex].nInputID) == false)
					m_listInfo.RemoveAt(nIndex);
			}
		}
	}

	/// <summary>
	/// 찾기
	/// </summary>
	InputInfo _Find( int nID )
	{
		foreach(InputInfo info in m_listInfo)
		{
			if(info.nInputID != nID) continue ;

			return info ;
		}

		return null;
	}

	/// <summary>
	/// 터치 ID 찾기
	/// </summary>
	bool _FindTouchID( int nID )
	{
		for (int i = 0; i < Input.touches.Length; i++)
		{
			if(nID != Input.touches[i].fingerId) continue ;
			
			return true ;
		}
		
		return false ;
	}

	MouseOrTouch _GetTouch(int id)
	{
		MouseOrTouch mt;

		if (!m_hashTouches.TryGetValue(id, out mt))
		{
			mt = new MouseOrTouch();
			m_hashTouches.Add(id, mt);
		}
		return mt;
	}
	void _ProcessTouch( MouseOrTouch touch, bool pressed, bool unpressed)
	{
		if (touch.pressed)
		{
			// Movement is only tracked while a press is held; the press frame is handled below, so
			// its delta never counts.
			if (touch.delta.magnitude != 0f )
			{
				bool considerForClick = touch.considerForClick;

				// Keep track of the total movement
				touch.totalDelta += touch.delta;
				
				float threshold = (touch == m_mouse ? mouseDragThreshold : touchDragThreshold);

				if( touch.totalDelta.magnitude > threshold)
				{
					touch.considerForClick = false;
				}

				if( touch.considerForClick == false && m_IsDrag == false)
				{
					// On the frame the threshold is crossed, the whole accumulated movement is
					// sent so the pixels below the threshold are not lost; later frames send only
					// that frame's delta.
					OnDrag((considerForClick != touch.considerForClick) ? touch.totalDelta : touch.delta);
					m_IsDrag = true ;
				}
			}
		}

		if(pressed)
		{
			touch.pressed = true;
			touch.considerForClick = true;
			touch.totalDelta = Vector2.zero;
			OnPress(touch.pos);
		}

		if(unpressed)
		{
			// A release gives a click only when the press never became a drag; OnClick runs
			// before OnUnPress while the record still exists.
			if (touch.pressed)
			{
				if (touch.considerForClick)
					OnClick(touch.pos);
				OnUnPress(touch.pos);
			}
			touch.pressed = false;
		}
	}

	public static bool IsCheckNGUIEvent( ){
		// True only when a UIRoot exists and NGUI has a selected object other than the first
		// root's own GameObject.
		if(UIRoot.list.Count > 0 &&
		   null != UICamera.selectedObject &&
		   UIRoot.list[0].gameObject != UICamera.selectedObject){
			return true;
		}
		
		return false;
	}
}
