/*
 * Highlights a target by clipping a UIPanel around it: each frame the clip offset moves to the
 * target, converting world positions through the main and UI cameras unless isUI is set, and
 * dividing by the UIRoot scale. After Show, the clip square shrinks from 2560 to RECT_SIZE over
 * RECT_INIT_DURATION, then pulses between RECT_SIZE and RECT_SIZE times RECT_LOOP_SCALE_SIZE.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------
public class GUIGuideRect : GUIBase
{
    public float RECT_INIT_DURATION     = 0.2f;
    public float RECT_LOOP_DURATION     = 0.5f;
    public float RECT_SIZE              = 128.0f;
    public float RECT_LOOP_SCALE_SIZE   = 1.05f;

    //------------------------------------------------------------------------------------
    // Get/Set
    public GameObject target
    {
        set
        {
            m_goTarget = value;
        }
    }

    public Vector3 localPos
    {
        set { m_vLocalPos = value; }
    }

    public bool isUI
    {
        set { m_IsUI = value; }
    }

    //------------------------------------------------------------------------------------
    // Unity Function
    private void Start()
    {
    }

    private void Update()
    {
        if (null == m_goTarget) return;

        // UIRoot.list must hold at least one root.
        Vector3 vRootScale = UIRoot.list[0].transform.localScale;
        // The offset is added in world space, before any camera conversion.
        Vector3 vPos = m_vLocalPos + m_goTarget.transform.position;

        if (!m_IsUI)
        {
            // Camera.main must exist when the target isn't UI.
            Vector3 vScreenPos  = Camera.main.WorldToScreenPoint(vPos);
            Vector3 vWorldPos   = UICamera.currentCamera.ScreenToWorldPoint(vScreenPos);
            vPos = vWorldPos;
        }

        // Converts to root-local units, e.g. x 0.26 with a root scale of 0.0026 gives a clip
        // offset of 100.
        Vector2 vPanelOffset = new Vector2(vPos.x / vRootScale.x, vPos.y / vRootScale.y);
        uiPanel.clipOffset = vPanelOffset;

        // One of the two steps runs per frame, switching once m_fTime reaches RECT_INIT_DURATION.
        if (RECT_INIT_DURATION > m_fTime) _RectInit();
        else _RectLoop();
    }

    //------------------------------------------------------------------------------------
    // Function
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            // Value Setting
            m_vClipSrc.z    = 2560.0f;
            m_vClipSrc.w    = 2560.0f;

            m_vClipDst.z    = RECT_SIZE;
            m_vClipDst.w    = RECT_SIZE;

            // e.g. RECT_SIZE 128 and scale 1.05 give 134.4. m_fLoop and m_IsDir aren't reset, so
            // the pulse resumes where it stopped.
            m_vClipLoop.z   = m_vClipDst.z * RECT_LOOP_SCALE_SIZE;
            m_vClipLoop.w   = m_vClipDst.w * RECT_LOOP_SCALE_SIZE;
            m_fTime         = 0.0f;
        }
    }

    //------------------------------------------------------------------------------------
    // Custom Function
    private void _RectInit()
    {
        if (RECT_INIT_DURATION <= m_fTime) return;

        // e.g. m_fTime 0.1 of 0.2 lerps halfway, a 1344 square; time advances after the lerp, so
        // the first frame uses the 2560 start.
        uiPanel.baseClipRegion = Vector4.Lerp(m_vClipSrc, m_vClipDst, Mathf.Clamp01(m_fTime / RECT_INIT_DURATION));
        m_fTime += Time.unscaledDeltaTime;
    }

    private void _RectLoop()
    {
        if (RECT_INIT_DURATION > m_fTime) return;

        uiPanel.baseClipRegion = Vector4.Lerp(m_vClipDst, m_vClipLoop, Mathf.Clamp01(m_fLoop / RECT_LOOP_DURATION));

        // Ping-pongs m_fLoop between 0 and RECT_LOOP_DURATION, clamping at each end before
        // turning.
        if (m_IsDir)
        {
            m_fLoop += Time.unscaledDeltaTime;
            if (RECT_LOOP_DURATION <= m_fLoop)
            {
                m_fLoop     = RECT_LOOP_DURATION;
                m_IsDir     = false;
            }
        }
        else
        {
            m_fLoop -= Time.unscaledDeltaTime;
            if (0.0f >= m_fLoop)
            {
                m_fLoop     = 0.0f;
                m_IsDir     = true;
            }
        }
    }

    //------------------------------------------------------------------------------------
    public UIPanel      uiPanel;

    private GameObject  m_goTarget      = null;

    private Vector4     m_vClipSrc      = Vector4.zero;
    private Vector4     m_vClipDst      = Vector4.zero;
    private Vector4     m_vClipLoop     = Vector4.zero;

    private float       m_fTime         = 0.0f;
    private float       m_fLoop         = 0.0f;

    private Vector3     m_vLocalPos     = Vector3.zero;

    private bool        m_IsDir         = true;
    private bool        m_IsUI          = true;

}
