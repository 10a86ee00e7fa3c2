using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine whose states are coroutines on the owner. Setting a new state stops the running
/// state coroutine and starts the new one with the state value; a state set from inside a running
/// state coroutine lets the rest of that step run, and the old coroutine is not resumed.
/// </summary>
public class GFSMCoroutine<T>
{
    public delegate IEnumerator FuncState(T eState);

    private MonoBehaviour               m_owner;
    private Dictionary<T, FuncState>    m_hashState = new Dictionary<T, FuncState>();
    private T                           m_eState;
    private bool                        m_IsSet = false;    // false until the first assignment and after Reset
    private Coroutine                   m_coroutine = null;
    private int                         m_nSerial = 0;

    public GFSMCoroutine(MonoBehaviour owner)
    {
        m_owner = owner;
    }

    public T state
    {
        get { return m_eState; }
        set
        {
            // Assigning the current state again changes nothing.
            if (IsEqualState(value))
                return;

            _Stop();

            m_eState = value;
            m_IsSet = true;

            FuncState func = null;
            if (m_hashState.TryGetValue(value, out func))
            {
                // The new coroutine may set another state before its first yield; the serial keeps
                // the handle of the latest one.
                int nSerial = ++m_nSerial;
                Coroutine coroutine = m_owner.StartCoroutine(func(value));
                if (nSerial == m_nSerial)
                    m_coroutine = coroutine;
            }
        }
    }

    public void AddState(T eState, FuncState func)
    {
        m_hashState[eState] = func;
    }

    public bool IsEqualState(T eState)
    {
        return m_IsSet && EqualityComparer<T>.Default.Equals(m_eState, eState);
    }

    /// <summary>
    /// Stops the running state coroutine and forgets the state; the next assignment starts anew.
    /// </summary>
    public void Reset()
    {
        _Stop();
        m_IsSet = false;
        m_eState = default(T);
    }

    private void _Stop()
    {
        ++m_nSerial;
        if (null != m_coroutine && null != m_owner)
            m_owner.StopCoroutine(m_coroutine);
        m_coroutine = null;
    }
}
