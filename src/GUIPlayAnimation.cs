/*
 * Drives an Animator through the bool parameter named by Param: play sets it and enables the
 * component, and OnEndAnimation, handed by Awake to an added GAnimator as its callbackEnd, runs
 * eventDelegate and disables it again. With no Animator in the children, Awake disables the
 * component and play does nothing.
 */
using UnityEngine;

[AddComponentMenu("Soltevo/UI/GUIPlayAnimation")]
public class GUIPlayAnimation : MonoBehaviour
{
    //-------------------------------------------------------------------------------
    // Get/Set
    public bool play
    {
        set
        {
            if (null != m_animator)
            {
                m_animator.animator.SetBool(Param, value);
                enabled = true;
            }
        }
    }

    //-------------------------------------------------------------------------------
    // Unity Function
	private void Start ()
    {
	}

    private void Awake()
    {
        // An inspector-assigned animator takes precedence over the search.
        if (null == animator) animator = gameObject.GetComponentInChildren<Animator>();
        if (null == animator)
        {
            enabled = false;
            return;
        }

        m_animator                  = gameObject.AddComponent<GAnimator>();
        m_animator.animator         = animator;
        m_animator.callbackEnd      = OnEndAnimation;
    }

    public void OnEndAnimation(string strAniState)
    {
        if (null != eventDelegate) eventDelegate.Execute();
        // Disabling here lets the next play re-enable the component.
        enabled = false;
    }
    //-------------------------------------------------------------------------------
	public string Param = string.Empty;

    public Animator     animator;
    public EventDelegate eventDelegate;
    
	private GAnimator   m_animator;
}
