/*
 * Tracks every Animator layer each frame by comparing the current state's short name hash and
 * normalized time with the values kept from the previous frame. A hash change ends the stored clip
 * and enters the layer's first current clip. Otherwise, advancing time drives loop counts, end
 * detection for non-looping clips and the update callback. Per-layer data sit in lists indexed by
 * layer, while end flags and loop counts are keyed by clip name and so are shared by layers
 * playing the same clip.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Watches every layer of an Animator each frame and reports clip enter, update, loop and end by
/// clip name; each layer keeps its own clip name and time.
/// </summary>
public class GAnimator : MonoBehaviour
{
    // ########## Delegation ##########
    public delegate void func(string strAniState);
    public delegate void funcState(string strAniState, float fNormalizedTime, float fLength);

    // ########## Variables ##########

    private Animator 								m_animator;
    /// <summary>
    /// Reading fetches the Animator on this GameObject the first time it is needed. Assigning a
    /// different value enables this component for a non-null Animator and disables it for null, so
    /// Update only runs with something to watch.
    /// </summary>
    public Animator animator
    {
        get
        {
            if (null == m_animator)
            {
                m_animator = GetComponent<Animator>();
            }
            return m_animator;
        }
        set
        {
            if (m_animator != value)
            {
                m_animator = value;
                if (null != m_animator)
                {
                    enabled = true;
                }
				else
				{
					enabled = false;
				}
            }
        }
    }

    func 										m_callbackEnd;
    /// <summary>
    /// Write-only. Fired with the clip name when a state is left and, for non-looping clips, on
    /// each frame their normalized time is at or past 1.
    /// </summary>
    public func callbackEnd
    {
        set { m_callbackEnd = value; }
    }

    private funcState 							m_callbackEnter;
    public funcState callbackEnter
    {
        get { return m_callbackEnter; }
        set { m_callbackEnter = value; }
    }

    private funcState 							m_callbackUpdate;
    public funcState callbackUpdate
    {
        get { return m_callbackUpdate; }
        set { m_callbackUpdate = value; }
    }

    private funcState 							m_callbackExit;
    public funcState callbackExit
    {
        get { return m_callbackExit; }
        set { m_callbackExit = value; }
    }

    // remember states
    private List<int> 							m_listShortNameHash = new List<int>();
    /// <summary>
    /// Pads with zeros up to the current layer count so Update can index any layer. Zero also acts
    /// as the marker that forces a re-entry on the next frame.
    /// </summary>
    private List<int> listShortNameHash
    {
        get
        {
            while (m_listShortNameHash.Count < animator.layerCount)
			{
				m_listShortNameHash.Add(0);
			}
            return m_listShortNameHash;
        }
    }

    private string 								m_strClipName = string.Empty;
    private List<string> 						m_listClipName = new List<string>();
    private List<float> 						m_listNormalizedTime = new List<float>();
    private Dictionary<string, bool> 			m_hashEndAnimation = new Dictionary<string, bool>();

    private Dictionary<string, int> 			m_hashLoopCount = new Dictionary<string, int>();

    private float normalizedTime;

    // ########## MonoBehaviour ##########

    void Start()
    {

    }

    void Update()
    {
        // check animator
        if (null == animator)
        {
            enabled = false;
            return;
        }

        // check states of layer
        for (int i = 0; i < animator.layerCount; ++i)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(i);
            while (m_listClipName.Count <= i)
            {
                m_listClipName.Add(string.Empty);
                m_listNormalizedTime.Add(0.0f);
            }
            m_strClipName = m_listClipName[i];
            normalizedTime = m_listNormalizedTime[i];

            // short name hash changed
            if (listShortNameHash[i] != info.shortNameHash)
            {
                // Leaving the stored clip drops its loop count, so GetLoopCount returns 0 for it,
                // and marks it ended before the callbacks run.
                m_hashLoopCount.Remove(m_strClipName);
                m_hashEndAnimation[m_strClipName] = true;

                if (m_callbackEnd != null && string.IsNullOrEmpty(m_strClipName) == false)
                {
                    m_callbackEnd(m_strClipName);
                }

                if (m_callbackExit != null && string.IsNullOrEmpty(m_strClipName) == false)
                {
                    m_callbackExit(m_strClipName, 0.0f, 0.0f);
                }

                normalizedTime = 0.0f;
                // The entered name comes from the first clip info rather than the state, so a
                // state with no clip yields an empty name and no callbacks.
                m_strClipName = _GetCurrentClipName(i);

                if (m_callbackEnter != null && string.IsNullOrEmpty(m_strClipName) == false)
                {
                    m_callbackEnter(m_strClipName, 0.0f, 0.0f);
                }

                m_hashLoopCount[m_strClipName] = 0;
                m_hashEndAnimation[m_strClipName] = false;

                listShortNameHash[i] = info.shortNameHash;
            }
            else if (normalizedTime > info.normalizedTime)
            {
                // Time went backwards without a hash change, as when the same state restarts.
                // Clearing the stored hash makes the next frame treat it as a new entry and fire
                // end, exit and enter again for that clip.
                listShortNameHash[i] = 0;
            }
            else
            {
                normalizedTime = info.normalizedTime;

                if (info.loop == true)
                {
                    // Whole loops completed so far: a normalized time of 2.4 gives a count of 2.
                    m_hashLoopCount[m_strClipName] = Mathf.FloorToInt(info.normalizedTime);
                }
                else if (info.normalizedTime >= 1.0f)
                {
                    // Runs on every frame while time stays at or past 1, so the end callback can
                    // fire repeatedly.
                    m_hashEndAnimation[m_strClipName] = true;

                    if (m_callbackEnd != null && string.IsNullOrEmpty(m_strClipName) == false)
                    {
                        m_callbackEnd(m_strClipName);
                    }
                }

                // update
                if (m_callbackUpdate != null && string.IsNullOrEmpty(m_strClipName) == false)
                {
                    m_callbackUpdate(m_strClipName, info.normalizedTime, info.length);
                }
            }

            m_listClipName[i] = m_strClipName;
            m_listNormalizedTime[i] = normalizedTime;
        }
    }

    /// <summary>
    /// Clears clip names and end flags but keeps stored hashes, times and loop counts, so a layer's
    /// name is only filled in again once its state hash next changes.
    /// </summary>
    void OnEnable()
    {
        m_strClipName = string.Empty;
        for (int i = 0; i < m_listClipName.Count; ++i)
        {
            m_listClipName[i] = string.Empty;
        }
        m_hashEndAnimation.Clear();
    }

    // ########## public function ##########
    public bool IsEndAnimation(string strAniState)
    {
        if (m_hashEndAnimation.ContainsKey(strAniState) == false)
        {
            return false;
        }

        return m_hashEndAnimation[strAniState];
    }

    public int GetLoopCount(string strAniState)
    {
        if (m_hashLoopCount.ContainsKey(strAniState) == false)
        {
            return 0;
        }

        return m_hashLoopCount[strAniState];
    }

    // ########## private, protected function ##########
    string _GetCurrentClipName(int nLayerIndex)
    {
        AnimatorClipInfo[] info = animator.GetCurrentAnimatorClipInfo(nLayerIndex);
        if (info.Length == 0) return string.Empty;

        return info[0].clip.name;
    }
}
