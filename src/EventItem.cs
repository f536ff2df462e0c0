/*
 * Forwards each trigger entry to the Init callback with this object's name and the entering
 * collider; before Init, entries are ignored.
 */
using System;
using UnityEngine;

public class EventItem : MonoBehaviour
{
    private Action<string, Collider> m_CallBack;

    public void Init(Action<string, Collider> callBack)
    {
        m_CallBack = callBack;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (m_CallBack != null)
        {
            m_CallBack(gameObject.name, other);
        }
    }
}
