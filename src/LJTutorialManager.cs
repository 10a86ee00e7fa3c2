/*
 * Runs tutorials one group at a time, where each group is the list of rows that the tutorial CSV
 * returns for currentID. Each frame, Update asks _IsStart whether the first row's condition holds:
 * a cutscene, the character or the tutorial obstacle being on screen during play, or an event that
 * other code records in state. When it holds, Update starts the OnPlay coroutine. OnPlay shows the
 * arrow, focus rect and talk dialog for each row, then increments currentID so that the next group
 * loads lazily. Other code sets wait and state, and disabling the component stops a running
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LJTutorialManager : GSingletonMono<LJTutorialManager>
{
    /// <summary>
    /// 튜토리얼 시작 조건
    /// </summary>
    public enum E_STATE : int
    {
        /// <summary>
        /// _IsStart compares these values with the first row's type, and Total means no event is
        /// pending.
        /// </summary>
        GetSP,
        GetCoin,
        GetItem,
        Fever,
        Total,
    }
    private int m_nCurrentID;
    private List<LJCSVTutorial.S_Data> m_listCSV;
    private Coroutine m_coroutine;

    public bool wait
    { get; set; }
    /// <summary>
    /// Starting at Total keeps event-triggered groups from firing until another class sets state.
    /// </summary>
    private E_STATE m_eState = E_STATE.Total;

    /// <summary>
    /// 완료된 튜토리얼 ID
    /// </summary>
    public int currentID
    {
        get { return m_nCurrentID; }
        set
        {
            // The cache is cleared only when the ID actually changes, so assigning the same ID
            // keeps the loaded rows.
            if (m_nCurrentID != value)
            {
                m_nCurrentID = value;
                m_listCSV = null;
            }
        }
    }

    /// <summary>
    /// 플레이 중인 ID
    /// </summary>
    public List<LJCSVTutorial.S_Data> listCSV
    {
        get
        {
            if (null == m_listCSV)
            {
                // The rows are fetched on the first access after the cache is cleared, and a null
                // result makes Update disable the component.
                m_listCSV = GSingleton<LJCSVManager>.Inst.tutorial.GetData(m_nCurrentID);
            }
            return m_listCSV;
        }
    }

    public E_STATE state
    {
        get { return m_eState; }
        set { m_eState = value; }
    }

    public bool play
    {
        get { return null != m_coroutine; }
    }

    public enum E_TARGET : int
    {
        Char,       // 캐릭터
        Obstacle,   // 튜토리얼 전용 장애물
        UI,         // ui
        Total,
    }

    void Update()
    {
        // With no rows for the current ID, the component disables itself and stops checking until
        // it is enabled again.
        if (null == listCSV)
        {
            enabled = false;
            return;
        }

        // Only one sequence runs at a time, and play reports whether this handle is set.
        if (null != m_coroutine)
            return;

        if (_IsStart())
        {
            m_coroutine = StartCoroutine(OnPlay());
        }
    }

    void OnDisable()
    {
        // Clearing the handle lets Update start a fresh sequence after the component is enabled
        // again.
        m_coroutine = null;
        StopAllCoroutines();
    }

    IEnumerator OnPlay()
    {
        // 컷신 대기 중
        if (wait)
        {
            // A cutscene group shows nothing and holds until other code clears wait, then finishes
            // as if played.
            while (wait)
            {
                yield return null;
            }
        }
        else
        {
            for (int i = 0; i < listCSV.Count; i++)
            {
                E_TARGET eTarget = _GetTargetType(listCSV[i].strRectTarget);

                // 게임 정지
                if (listCSV[i].IsPause)
                    Time.timeScale = 0f;

                // 화살표 표시
                if (false == string.IsNullOrEmpty(listCSV[i].strArrowTarget))
                {
                    // One segment names a UI object, and two segments give coordinates, so
                    // "1.5|-2" targets (1.5, -2, 0).
                    string[] strPos = listCSV[i].strArrowTarget.Split('|');
                    // UI가 타겟일 경우
                    if (1 == strPos.Length)
                        GSingletonMono<GUIManager>.Inst.Get<GUIGuideArrow>().targetUI = GameObject.Find(listCSV[i].strArrowTarget);
                    // 직접 지정한 좌표가 타겟일 경우
                    else
                        GSingletonMono<GUIManager>.Inst.Get<GUIGuideArrow>().targetPos = new Vector3(GValueParse.FloatParse(strPos[0]), GValueParse.FloatParse(strPos[1]), 0f);
                    GSingletonMono<GUIManager>.Inst.Get<GUIGuideArrow>().Show(true);
                }

                // 포커싱 넣기
                if (eTarget != E_TARGET.Total)
                {
                    GSingletonMono<GUIManager>.Inst.Get<GUIGuideRect>().isUI = (eTarget == E_TARGET.UI) ? true : false;
                    GSingletonMono<GUIManager>.Inst.Get<GUIGuideRect>().target = _FindGameObject(eTarget, listCSV[i].strRectTarget);
                    // Only the character target gets a focus offset of 0.36 units upward.
                    GSingletonMono<GUIManager>.Inst.Get<GUIGuideRect>().localPos = (eTarget == E_TARGET.Char) ? new Vector3(0f, 0.36f, 0f) : Vector3.zero;
                    GSingletonMono<GUIManager>.Inst.Get<GUIGuideRect>().Show(true);
                }
                else
                {
                    GSingletonMono<GUIManager>.Inst.Get<GUIGuideRect>().Show(false);
                }

                // 대화 출력
                if (0 != listCSV[i].nTalkID)
                {
                    // For CharJump rows, closing the dialog calls the stage's Jump through the
                    // talk's next callback.
                    if (listCSV[i].eType == LJCSVTutorial.E_TYPE.CharJump)
                        GSingletonMono<GUIManager>.Inst.Get<LJUITalk>().onNextCallback = GSingletonMono<LJStageManager>.Inst.Jump;
                    GSingletonMono<GUIManager>.Inst.Get<LJUITalk>().id = listCSV[i].nTalkID;
                    GSingletonMono<GUIManager>.Inst.Get<LJUITalk>().Show(true);
                    // Yielding null still advances frames while timeScale is 0, so the pause lasts
                    // until the dialog closes.
                    while (GSingletonMono<GUIManager>.Inst.Get<LJUITalk>().isShow)
                    {
                        yield return null;
                    }
                }
                // Time resumes after every row, whether or not the row paused it.
                Time.timeScale = 1f;

                if (0f < listCSV[i].fDelay)
                {
                    // WaitForSeconds counts scaled time, which is 1 at this point, so the delay is
                    // real seconds.
                    yield return new WaitForSeconds(listCSV[i].fDelay);
                }
            }
        }

        GSingletonMono<GUIManager>.Inst.Get<GUIGuideRect>().Show(false);
        GSingletonMono<GUIManager>.Inst.Get<GUIGuideArrow>().Show(false);

        // A run that never yielded is still inside Update's StartCoroutine, which stores the
        // handle after this returns; yield once so that handle is stored before it is cleared.
        if (null == m_coroutine)
            yield return null;

        // Going through the property always changes the value here, so it also clears the cached
        // rows.
        currentID++; // 다음 튜토리얼 진행
        m_listCSV = null;
        m_coroutine = null;

        // Calling Update directly checks the next group in the same frame, and it may start a new
        // coroutine from inside this one.
        Update();

        yield return null;
    }

    private E_TARGET _GetTargetType(string strTarget)
    {
        if (false == string.IsNullOrEmpty(strTarget))
        {
            // Only these two markers are special, and any other non-empty string is treated as a
            // GameObject name for GameObject.Find.
            if (strTarget.Equals("[CHAR]"))
                return E_TARGET.Char;
            else if (strTarget.Equals("[OBSTACLE]"))
                return E_TARGET.Obstacle;
            else
                return E_TARGET.UI;
        }
        // An empty target gives Total, which makes OnPlay hide the focus rect for that row.
        return E_TARGET.Total;
    }

    private GameObject _FindGameObject(E_TARGET eTarget, string strTarget)
    {
        switch (eTarget)
        {
            case E_TARGET.Char:
                return GSingletonMono<LJStageManager>.Inst.objChar.gameObject;
            case E_TARGET.Obstacle:
                return GSingletonMono<LJMap>.Inst.obstacleTutorial;
            default:
                return GameObject.Find(strTarget);
        }
    }

    private bool _IsVisibleObject(GameObject go)
    {
        if (null == go || false == go.activeInHierarchy)
        {
            return false;
        }

        // 월드 좌표로 수치 얻음
        Vector3 v = Camera.main.WorldToViewportPoint(go.transform.position);

        // A 5% viewport margin applies, so an object at x = 0.03 counts as off-screen.
        if (0.05f > v.x || 0.95f < v.x || 0.05f > v.y || 0.95f < v.y)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 다음 튜토리얼 시작 여부를 판단해서 true 반환
    /// </summary>
    bool _IsStart()
    {
        // Only the first row's type decides whether the whole group starts.
        switch (listCSV[0].eType)
        {
            case LJCSVTutorial.E_TYPE.CutScene:
                // A cutscene starts at once, and setting wait sends OnPlay into its waiting
                // branch.
                wait = true;
                return true;

            case LJCSVTutorial.E_TYPE.CharMove:
            case LJCSVTutorial.E_TYPE.CharJump:
                if (LJStageManager.E_STATE.Play == GSingletonMono<LJStageManager>.Inst.state &&
                    null != GSingletonMono<LJStageManager>.Inst.objChar &&
                    _IsVisibleObject(GSingletonMono<LJStageManager>.Inst.objChar.gameObject))
                {
                    return true;
                }
                break;

            case LJCSVTutorial.E_TYPE.Obstacle:
                if (LJStageManager.E_STATE.Play == GSingletonMono<LJStageManager>.Inst.state &&
                    _IsVisibleObject(GSingletonMono<LJMap>.Inst.obstacleTutorial))
                {
                    return true;
                }
                break;

            case LJCSVTutorial.E_TYPE.GetSP:
                // This class never resets state, so a later group of the same event type starts
                // immediately.
                if (m_eState == E_STATE.GetSP)
                {
                    return true;
                }
                break;

            case LJCSVTutorial.E_TYPE.GetCoin:
                if (m_eState == E_STATE.GetCoin)
                {
                    return true;
                }
                break;

            case LJCSVTutorial.E_TYPE.GetItem:
                if (m_eState == E_STATE.GetItem)
                {
                    return true;
                }
                break;

            case LJCSVTutorial.E_TYPE.Fever:
                if (m_eState == E_STATE.Fever)
                {
                    return true;
                }
                break;
        }
        // Types not listed above never start a group.
        return false;
    }
}
