using System.Collections;
using UnityEngine;

/// <summary>
/// Fever size change of the character it sits on. Begin grows it to scaleRate times its normal
/// scale and End shrinks it back, each in LJConfig.FEVER_SCALE_STEP steps with the character's
/// size-up/size-down sound and effect. The growth freezes the game (Time.timeScale 0) until it has
/// finished, which is why pause screens leave timeScale alone while IsCoroutine is true.
/// </summary>
public class LJFever : MonoBehaviour
{
    public enum E_STATE
    {
        Begin,
        End,
    }

    private float       m_fScaleRate = 1f;
    private Vector3     m_vScale = Vector3.one;     // scale outside fever
    private bool        m_IsFever = false;
    private bool        m_IsFreeze = false;
    private Coroutine   m_coroutine = null;

    // Only the growth holds timeScale at 0; the shrink leaves it alone.
    public bool IsCoroutine { get { return null != m_coroutine && m_IsFreeze; } }

    public float scaleRate
    {
        // A rate missing from the table (0) keeps the normal size.
        set { m_fScaleRate = (0f < value) ? value : 1f; }
    }

    public E_STATE state
    {
        set
        {
            // Begin during fever and End outside it change nothing.
            bool IsBegin = (E_STATE.Begin == value);
            if (IsBegin == m_IsFever)
                return;

            _Stop();

            if (IsBegin)
                m_vScale = transform.localScale;
            m_IsFever = IsBegin;

            Vector3 vTo = IsBegin ? m_vScale * m_fScaleRate : m_vScale;
            // An inactive character (teardown) gets its size at once.
            if (!gameObject.activeInHierarchy)
            {
                transform.localScale = vTo;
                return;
            }

            LJCSVCharacter.S_Data data = GetComponent<LJObjChar>().data;
            string strEffect = IsBegin ? data.strEffectSizeUp : data.strEffectSizeDown;
            GSingletonMono<GSoundManager>.Inst.Add(IsBegin ? data.strSoundSizeUp : data.strSoundSizeDown, false, transform);
            if (!string.IsNullOrEmpty(strEffect))
                GSingletonMono<GParticleManager>.Inst.Add(strEffect, transform);

            m_IsFreeze = IsBegin;
            if (m_IsFreeze)
                Time.timeScale = 0f;

            m_coroutine = StartCoroutine(_OnScale(vTo));
        }
    }

    private void OnDisable()
    {
        _Stop();
    }

    private void _Stop()
    {
        if (null != m_coroutine)
            StopCoroutine(m_coroutine);
        m_coroutine = null;

        if (m_IsFreeze)
            Time.timeScale = 1f;
        m_IsFreeze = false;
    }

    /// <summary>
    /// Each step eases to the next size over FEVER_SCALE_STEP_DURATION and holds it for
    /// FEVER_SCALE_STEP_DELAY, both in real time since the game may be frozen.
    /// </summary>
    private IEnumerator _OnScale(Vector3 vTo)
    {
        Vector3 vFrom = transform.localScale;

        for (int i = 1; i <= LJConfig.FEVER_SCALE_STEP; ++i)
        {
            Vector3 vPrev = transform.localScale;
            Vector3 vNext = Vector3.Lerp(vFrom, vTo, (float)i / LJConfig.FEVER_SCALE_STEP);

            for (float fTime = 0f; fTime < LJConfig.FEVER_SCALE_STEP_DURATION; fTime += Time.unscaledDeltaTime)
            {
                transform.localScale = Vector3.Lerp(vPrev, vNext, fTime / LJConfig.FEVER_SCALE_STEP_DURATION);
                yield return null;
            }
            transform.localScale = vNext;

            yield return GUIBase.OnUnscaledDelay(LJConfig.FEVER_SCALE_STEP_DELAY);
        }

        m_coroutine = null;
        if (m_IsFreeze)
            Time.timeScale = 1f;
        m_IsFreeze = false;
    }
}
