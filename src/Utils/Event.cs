/*
 * A multicast event with one argument. The delegate starts as an empty handler, so Invoke can be
 * called with no listeners.
 */
using UnityEngine;
using System;

namespace Utils
{
public class Event<TProc>
{
    System.Action<TProc> m_action = delegate { };
    public System.Action<TProc> Invoke
    {
        get
        {
            return m_action;
        }
    }

    public void AddListener(System.Action<TProc> proc)
    {
        m_action += proc;
    }

    public void RemoveListener(System.Action<TProc> proc)
    {
        m_action -= proc;
    }
}

}
