/*
 * Positions a guide arrow in one of three ways: targetUI makes Update copy a transform's world
 * position each frame, target hands tracking to the GUIWorldToScreen component, and targetPos sets
 * a fixed local position. Update switches itself off when it has nothing to follow or
 * GUIWorldToScreen is enabled.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------
public class GUIGuideArrow : GUIBase
{
    //------------------------------------------------------------------------------------
    // Get/Set
    public GameObject targetUI
    {
        set
        {
            if (null != value)
            {
                m_tmTarget = value.transform;
                enabled = true;
                uiWorldToScreen.enabled = false;
                // Called directly so the arrow is placed this frame rather than the next.
                this.Update();
            }
            else
            {
                m_tmTarget = null;
            }
        }
    }

    public GameObject target
    {
        set
        {
            if (null != value)
            {
                // The local transform is reset before GUIWorldToScreen takes over.
                tmCache.localPosition = Vector3.zero;
                tmCache.localScale = Vector3.one;
                uiWorldToScreen.goTarget = value;
                uiWorldToScreen.enabled = true;
            }
        }
    }

    public Vector3 targetPos
    {
        set
        {
            // Clearing the follow target makes the next Update disable the component.
            m_tmTarget = null;
            tmCache.localPosition = value;
            tmCache.localScale = Vector3.one;
        }
    }

    //------------------------------------------------------------------------------------
    // Unity Function
    private void Update()
    {
        // Keeps the component from running every frame when nothing is followed.
        if (null == m_tmTarget || uiWorldToScreen.enabled)
        {
            enabled = false;
            return;
        }

        transform.position = m_tmTarget.transform.position;
        transform.localScale = Vector3.one;
    }

    //------------------------------------------------------------------------------------
    public GUIWorldToScreen uiWorldToScreen;
    
    private Transform m_tmTarget = null;
}
