using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// State machine of a MonoBehaviour owner. Each state runs the owner's parameterless
/// On{State}Enter, On{State}Update and On{State}Exit methods, found by name when the state is
/// added; a missing one is skipped.
/// </summary>
public class GFSM<T>
{
    private class S_State
    {
        public Action onEnter;
        public Action onUpdate;
        public Action onExit;
    }

    private Dictionary<T, S_State>  m_hashState = new Dictionary<T, S_State>();
    private T                       m_eState;
    private bool                    m_IsSet = false;        // false until the first assignment and after Reset
    private bool                    m_IsExit;
    private int                     m_nChange;

    public T state
    {
        get { return m_eState; }
        set
        {
            // Assigning the current state again runs nothing; after Reset the next assignment
            // enters even the same state.
            if (m_IsSet && EqualityComparer<T>.Default.Equals(m_eState, value))
                return;

            // A state set by an Exit handler wins over the one being set, and does not run that
            // Exit again.
            S_State stState = null;
            if (m_IsSet && !m_IsExit && m_hashState.TryGetValue(m_eState, out stState) && null != stState.onExit)
            {
                int nChange = m_nChange;
                m_IsExit = true;
                try { stState.onExit(); }
                finally { m_IsExit = false; }
                if (nChange != m_nChange)
                    return;
            }

            m_eState = value;
            m_IsSet = true;
            m_nChange++;

            if (m_hashState.TryGetValue(value, out stState) && null != stState.onEnter)
                stState.onEnter();
        }
    }

    public void AddState(MonoBehaviour owner, T eState)
    {
        S_State stState = new S_State();
        stState.onEnter = _Find(owner, "On" + eState + "Enter");
        stState.onUpdate = _Find(owner, "On" + eState + "Update");
        stState.onExit = _Find(owner, "On" + eState + "Exit");

        m_hashState[eState] = stState;
    }

    public void Update()
    {
        S_State stState = null;
        // Runs the state that reads now: before the first assignment or after Reset, default(T).
        if (m_hashState.TryGetValue(m_eState, out stState) && null != stState.onUpdate)
            stState.onUpdate();
    }

    /// <summary>
    /// Forgets the current state without running its Exit; the state reads as default(T) until the
    /// next assignment.
    /// </summary>
    public void Reset()
    {
        m_IsSet = false;
        m_eState = default(T);
    }

    private static Action _Find(MonoBehaviour owner, string strName)
    {
        // Handlers are usually private, so each class up the hierarchy is searched on its own.
        for (Type type = owner.GetType(); null != type; type = type.BaseType)
        {
            MethodInfo mi = type.GetMethod(strName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (null != mi && typeof(void) == mi.ReturnType)
                return (Action)Delegate.CreateDelegate(typeof(Action), owner, mi);
        }
        return null;
    }
}
