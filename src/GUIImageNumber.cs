/*
 * Shows an integer as a row of sprites, one per character of its decimal text, each sprite name
 * built from format. Child sprites are pooled: a rebuild hides them all, reactivates as many as
 * needed, creates more on demand, then lays them out left to right according to pivot. Changing
 * format or pivot sets m_IsUpdate and reassigns the number so the row is rebuilt though the value
 * is unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GUIImageNumber : MonoBehaviour
{
    public enum E_PIVOT
    {
        Left,
        Center,
        Right,
        Total
    }

    //-------------------------------------------------------------------------------
    // Get/Set
    public string format
    {
        get { return m_strFormat; }
        set
        {
            if (m_strFormat != value)
            {
                m_strFormat = value;
                m_IsUpdate = true;
                number = m_nNumber;
            }
        }
    }

    public Transform tmCache
    {
        get
        {
            if (null == m_tmCache) m_tmCache = transform;
            return m_tmCache;
        }
    }

    public List<UISprite> listItem
    {
        get
        {
            // Walks backward so removing destroyed sprites doesn't shift entries still to be
            // checked.
            int nCount = m_listItem.Count;
            while (nCount > 0)
            {
                UISprite uiSprite = m_listItem[--nCount];
                if (null == uiSprite)
                {
                    m_listItem.RemoveAt(nCount);
                }
            }

            return m_listItem;
        }
    }

    public int number
    {
        get { return m_nNumber; }
        set
        {
            if (m_nNumber != value || m_IsUpdate)
            {
                m_nNumber = value;
                // A negative value includes '-', which gets a sprite of its own, e.g. -12 yields
                // '-', '1' and '2'.
                string strNumber = value.ToString();
                Vector3 vStart = Vector3.zero;
                float fValue = 0.0f;

                // Reading listItem first prunes destroyed sprites before m_listItem is indexed.
                for (int i = 0, max = listItem.Count; i < max; ++i)
                {
                    m_listItem[i].gameObject.SetActive(false);
                }

                m_listNumber.Clear();

                for (int i = 0, max = strNumber.Length; i < max; ++i)
                {
                    // _GetSprite returns the first inactive sprite, so activating each one below
                    // makes the next call hand out a different sprite.
                    UISprite uiSprite = _GetSprite();
                    uiSprite.spriteName = string.Format(m_strFormat, strNumber[i]);
                    uiSprite.depth = m_nDepth;
                    // Sizes the sprite to its atlas image, so width below is that digit's own
                    // width.
                    uiSprite.MakePixelPerfect();
                    uiSprite.cachedTransform.localPosition = vStart;
                    uiSprite.gameObject.SetActive(true);

                    fValue += uiSprite.width;
                    m_listNumber.Add(uiSprite);
                }

                m_IsUpdate = false;

                // e.g. widths 20, 20 and 30 total 70; Center starts at -35, placing digits at -35,
                // -15 and 5. Total leaves the start at 0, like Left.
                switch (m_ePivot)
                {
                case E_PIVOT.Left:      vStart.x = 0f; break;
                case E_PIVOT.Center:    vStart.x = -fValue / 2f; break;
                case E_PIVOT.Right:     vStart.x = -fValue; break;
                }

                for (int i = 0, max = m_listNumber.Count; i < max; ++i)
                {
                    m_listNumber[i].cachedTransform.localPosition = vStart;
                    vStart.x += m_listNumber[i].width;
                }
            }
        }
    }
    public E_PIVOT pivot
    {
        get { return m_ePivot; }
        set
        {
            if (m_ePivot != value)
            {
                m_ePivot = value;
                this.m_IsUpdate = true;
                this.number = m_nNumber;
            }
        }
    }

    public int depth
    {
        get { return m_nDepth; }
        set
        {
            if (m_nDepth != value)
            {
                m_nDepth = value;
                // Only current digits are updated; pooled sprites take the depth at the next
                // rebuild.
                for (int i = 0, max = m_listNumber.Count; i < max; ++i)
                {
                    m_listNumber[i].depth = m_nDepth;
                }
            }
        }
    }

    //-------------------------------------------------------------------------------
    // Unity Function
    private void Start()
    {
    }
  
    private void Awake()
    {
        // Existing child sprites seed the pool in child order.
        for (int i = 0; i < tmCache.childCount; ++i)
        {
            Transform tmChild       = tmCache.GetChild(i);
            UISprite uiSprite       = tmChild.GetComponent<UISprite>();
            if (null != uiSprite)
            {
                m_listItem.Add(uiSprite);
            }
        }
    }

    private UISprite _GetSprite()
    {
        for (int i = 0, max = m_listItem.Count; i < max; ++i)
        {
            if (!m_listItem[i].gameObject.activeSelf)
            {
                return m_listItem[i];
            }
        }

        GameObject goSprite = new GameObject();
        Transform tmSprite  = goSprite.transform;
	    UISprite uiSprite   = goSprite.AddComponent<UISprite>();

	    tmSprite.parent             = tmCache;
	    uiSprite.atlas              = m_uiAtlas;
	    // A left pivot makes localPosition the sprite's left edge, matching the layout that adds
	    // widths from the start.
	    uiSprite.pivot              = UIWidget.Pivot.Left;
		
	    m_listItem.Add(uiSprite);
	    return uiSprite;
    }

    //-------------------------------------------------------------------------------
    [SerializeField] private UIAtlas m_uiAtlas;
    [SerializeField] private int m_nDepth;

    [SerializeField] private int m_nNumber;
    [SerializeField] private string m_strFormat         = string.Empty;
    /// <summary>
    /// The Total default leaves the row laid out as Left.
    /// </summary>
    [SerializeField] private E_PIVOT m_ePivot           = E_PIVOT.Total;

    private List<UISprite> m_listItem   = new List<UISprite>();
    private List<UISprite> m_listNumber = new List<UISprite>();

    private Transform m_tmCache         = null;
    /// <summary>
    /// Starts true so the first assignment builds the row even when it equals the serialized
    /// number.
    /// </summary>
    private bool m_IsUpdate             = true;
}
