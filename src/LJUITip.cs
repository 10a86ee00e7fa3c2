/*
 * Pages through a horizontal scroll view of tips and lights the matching page indicator. Awake
 * collects the tip items and indicator items. Update derives the current page from the scroll bar
 * each frame, and the nCurrentPage setter switches the indicators when the page changes.
 */
using UnityEngine;

//#################################################
// LJUITip
//#################################################
public class LJUITip							: GUIBase
{
	//=============================================
	// public Constant variables
	//=============================================

	//=============================================
	// public variables
	//=============================================
	public		UIGrid					pageGrid;
	public		SpringPanel				springPanel;
	public		GameObject				goLeft;
	public		GameObject				goRight;

	public		LJUITipItem[]			arrTipItem;
	public		LJUIPageItem[]			arrTipPageItem;

	//=============================================
	// private variables
	//=============================================
	int								m_nLastPage;
	int								m_nCurrentPage;
	float							m_fLastScrollSteps;

	UIPanel							m_Panel;
	Vector3 m_vecTarget = new Vector3();

	//=============================================
	// properties
	//=============================================
	public int						nCurrentPage
	{
		get{ return m_nCurrentPage; }
		set
		{
			// An unchanged page returns early, so the indicators are rewritten only on a real
			// change.
			if(value == m_nCurrentPage)
				return;

			m_nCurrentPage = value;

			m_vecTarget = springPanel.target;

			// Loops over the tip count but indexes the indicator array, so there must be at least
			// as many indicators as tips.
			for(int i=0, n=arrTipItem.Length; i<n; i++)
			{
				if(i == value)
				{
					arrTipPageItem[i].ChagePageState(true);
				}
				else
				{
					arrTipPageItem[i].ChagePageState(false);
				}
			}
		}
	}

	//=============================================
	// public GUIBase implementation
	//=============================================
	public override void	Show(bool isShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(isShow, eType);

		if (isShow)
		{
			// The setter ignores an unchanged value, so reopening while already on page 0 would
			// not refresh the indicators; the loop below does that explicitly.
			nCurrentPage = 0;

			uiScrollView.ResetPosition();
			// Panel position and clip offset are zeroed along with the scroll reset, so the view
			// starts on the first tip.
			m_Panel.transform.localPosition = Vector3.zero;
			m_Panel.clipOffset = Vector2.zero;
			uiGrid.Reposition();
			for (int i = 0; i < arrTipPageItem.Length; i++)
			{
				if (nCurrentPage == i)
				{
					arrTipPageItem[i].ChagePageState(true);
				}
				else
				{
					arrTipPageItem[i].ChagePageState(false);
				}
			}
		}
	}

	//=============================================
	// private GUIBase implementation
	//=============================================
	public override void	Awake()
	{
		base.Awake();

		arrTipItem = uiGrid.GetComponentsInChildren<LJUITipItem>();
		arrTipPageItem = pageGrid.GetComponentsInChildren<LJUIPageItem>();

		// Highest page index: 4 tips give 3, and a single tip gives 0, which keeps the page at 0.
		m_nLastPage = arrTipItem.Length - 1;
		m_Panel = uiScrollView.gameObject.GetComponent<UIPanel>();
	}

	//=============================================
	// public event
	//=============================================
	void					Start()
	{
	}

	void					Update()
	{
		// The page is ceil(scroll value * last page). With 3 as the last page, a value of 0.5
		// gives ceil(1.5) = 2, and any value just above 0 already gives page 1.
		if(Mathf.CeilToInt(uiScrollView.horizontalScrollBar.value * m_nLastPage) != m_nCurrentPage)
		{
			nCurrentPage = Mathf.CeilToInt(uiScrollView.horizontalScrollBar.value * m_nLastPage);
		}
	}

	//=============================================
	// public event
	//=============================================
	/// <summary>OnClose</summary>
	public void				OnClose()
	{
		Show(false, GUIBase.E_SHOW_TYPE.Hide);
	}
}
