/*
 * Base behaviour for UI windows: each instance registers with GUIManager in Awake, tracks whether
 * it is meant to be shown and whether a pool may hand it out, and can drive a GUIPlayAnimation
 * whose "Active" bool plays the show and hide animations. With an animation, hiding leaves the
 * object active until OnFinishAnimation deactivates it; without one, Show toggles the object
 * directly. The show type passed to Show decides what a scene change does: Destroy-type windows
 * wait on the manager's destroy list while disabled, and Hide-type windows hide themselves when a
 * different scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GUIBase : MonoBehaviour
{
    //-----------------------------------------------------------------------------------
    // Enum Type
    public enum E_TWEEN_TYPE
    {
        Forward,
        Reverse,
        /// <summary>
        /// Total is the idle value: the field starts here and is reset to it when a hide completes,
        /// and the setter below plays nothing for it.
        /// </summary>
        Total
    }

    public enum E_SHOW_TYPE
    {
        Default     = 0,    // 평상시 상태
        Destroy     = 1,    // 여태까지 보고 있다가 해제하는 상태
        Hide        = 2,    // 여태까지 보지 않다가 출력하는 상태
        /// <summary>
        /// Total is the field's starting value, meaning Show has never been called with a
        /// non-Default type; OnLevelWasLoaded then matches no case and does nothing.
        /// </summary>
        Total       = 3,    
    }

    //-----------------------------------------------------------------------------------
    // Get/Set
    public E_TWEEN_TYPE tweenType
    {
        get { return m_eTweenType; }
        // Plays the inspector-assigned m_tweenPosition in the chosen direction, so it must be set
        // before Forward or Reverse is assigned.
        set
        {
            m_eTweenType = value;
            switch (m_eTweenType)
            {
            case E_TWEEN_TYPE.Forward: m_tweenPosition.PlayForward(); break;
            case E_TWEEN_TYPE.Reverse: m_tweenPosition.PlayReverse(); break;
            }
        }
    }

    public bool isShow
    {
        // The intended state: with an animation it turns false as soon as hiding starts, while the
        // object stays active until the animation ends.
        get { return m_IsShow; }
    }

    /// <summary>
    /// Pool flag read by GUIManager.GetPool: set on enable and cleared on disable, so an inactive
    /// pooled window can be handed out again.
    /// </summary>
    public bool isUsed
    {
        get { return m_IsUsed; }
        set { m_IsUsed = value; }
    }

    public Transform tmCache
    {
        get
        {
            if (null == m_tmCache) m_tmCache = transform;
            return m_tmCache;
        }
    }

    public string resID
    {
        // The runtime type name, the same string GUIManager builds from typeof(T).ToString(), so
        // lookups by type and by instance share keys.
        get { return this.GetType().ToString(); }
    }

    public int loadLevel
    {
        // Build index of the active scene at the last Show(true) with a non-Default type; 0 until
        // then.
        get { return m_nLoadLevel; }
    }

    //-----------------------------------------------------------------------------------
    // Unity Function
    //-----------------------------------------------------------------------------------
    public virtual void Awake()
    {
        // Registration comes first because GUIManager.Add destroys this object when a window of
        // the same type is already loaded and the type has no pool.
        GUIManager.Inst.Add(this);
        m_IsShow = gameObject.activeInHierarchy;
        
        // 에니메이션 체크
        m_uiPlayAnimation = gameObject.GetComponent<GUIPlayAnimation>();
        if (null != m_uiPlayAnimation)
        {
            m_uiPlayAnimation.Param = "Active";
            // OnFinishAnimation runs after every show and hide animation; the component stays
            // disabled until play is set.
            m_uiPlayAnimation.eventDelegate.Set(this, "OnFinishAnimation");
            m_uiPlayAnimation.enabled = false;
        }
        m_IsUsed = true;

        // 폰트 체크
        if (0 < GUIManager.Inst.GetFontCount())
        {
            // Labels are only collected when fonts are registered; with none, m_arrLabel stays
            // null and OnLocalize returns at once.
            m_arrLabel = GetComponentsInChildren<UILabel>();
        }
        else
        {
            m_arrLabel = null;
        }

        OnLocalize();
    }

    /// <summary>
    /// Gives each collected label's bitmap font the dynamic font GUIManager registered for the
    /// current Localization.language.
    /// </summary>
    public virtual void OnLocalize()
    {
        if (m_arrLabel == null) return;

        string strLanguage = Localization.language;

        for (int i = 0, max = m_arrLabel.Length; i < max; ++i)
        {
            if (null != m_arrLabel[i].bitmapFont)
                m_arrLabel[i].bitmapFont.dynamicFont = GUIManager.Inst.GetFont(strLanguage);
        }
    }

    public virtual void OnEnable()
    {
        // Enabling also takes a Destroy-type window off the manager's destroy list, so a scene
        // change won't remove it while visible.
        m_IsUsed = true;
        m_IsShow = true;
        
        if (null != m_uiPlayAnimation) m_uiPlayAnimation.play = true;
        if (m_eShowType == E_SHOW_TYPE.Destroy) { GUIManager.Inst.RemoveDestroyUI(this); }
    }

    public virtual void OnDisable()
    {
        m_IsShow = false;
        m_IsUsed = false;
        // A disabled Destroy-type window is removed by GUIManager on the next scene load unless
        // that scene's build index equals loadLevel.
        if (m_eShowType == E_SHOW_TYPE.Destroy) { GUIManager.Inst.AddDestroyUI(this); }
    }

    /// <summary>
    /// Only a show with a non-Default type records the show type and scene; hiding, or showing with
    /// Default, keeps the earlier values. With an animation the object is forced active and the
    /// animator bool set, so a hide plays out before OnFinishAnimation deactivates it.
    /// </summary>
    public virtual void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        if (IsShow && eType != E_SHOW_TYPE.Default)
        {
            m_eShowType = eType;
            m_nLoadLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        }

        m_IsShow = IsShow;

        if (null != m_uiPlayAnimation)
        {
            NGUITools.SetActive(this.gameObject, true);
            m_uiPlayAnimation.play = IsShow;
        }
        else
        {
            NGUITools.SetActive(this.gameObject, IsShow);
            // No animation will finish, so the tween state is reset here instead of in
            // OnFinishAnimation.
            if (!IsShow) { m_eTweenType = E_TWEEN_TYPE.Total; }
        }
    }

    /// <summary>
    /// Acts only when the loaded scene differs from the one recorded in Show, e.g. shown in scene 2
    /// as Hide, then scene 3 loads: the window hides.
    /// </summary>
    private void OnLevelWasLoaded(int nLevel)
    {
        if (m_eShowType != E_SHOW_TYPE.Default &&
            m_nLoadLevel != nLevel)
        {
            switch (m_eShowType)
            {
            case E_SHOW_TYPE.Destroy:
                // GUIManager.Remove destroys whichever instance is cached under this type name.
                GUIManager.Inst.Remove(this);
                break;

            case E_SHOW_TYPE.Hide:
                Show(false, E_SHOW_TYPE.Hide);

                // Show(false) would only start the hide animation here, so the object is
                // deactivated immediately.
                if (null != m_uiPlayAnimation)
                {
                    NGUITools.SetActive(this.gameObject, false);
                }
                
                break;
            }
        }
    }

    //-----------------------------------------------------------------------------------
    // Callback
    public void OnFinishAnimation()
    {
        // Also called after show animations; only a finished hide deactivates the object.
        if (!m_IsShow)
        {
            NGUITools.SetActive(this.gameObject, false);
            m_eTweenType = E_TWEEN_TYPE.Total;
        }
    }
    
    //-----------------------------------------------------------------------------------
    public static IEnumerator OnUnscaledDelay(float fTime)
    {
        float fDelay = 0.0f;

        while (fDelay < fTime)
        {
            fDelay += Time.unscaledDeltaTime;
            yield return null;
        }
    }
    
    
    
    //-----------------------------------------------------------------------------------
    // Variable
    public TweenPosition m_tweenPosition;       // Back 버튼을 눌렀을때 애니매이션 실행
    public UIGrid uiGrid;
    public UIScrollView uiScrollView;

    private Transform m_tmCache = null;

    private GUIPlayAnimation m_uiPlayAnimation = null;       // 애니매이션

    private int m_nLoadLevel = 0;           // 리소스가 로딩된 시점의 레벨
    private E_SHOW_TYPE m_eShowType = E_SHOW_TYPE.Total;         // 로드 타입
    private E_TWEEN_TYPE m_eTweenType = E_TWEEN_TYPE.Total;       // 트윈 상태

    private bool m_IsShow = false;
    private bool m_IsUsed = false;

    private UILabel[] m_arrLabel = null;
}
