/*
 * Forwards each 2D trigger-enter on its GameObject to the callback set by Init; before Init,
 * events are ignored.
 */
using UnityEngine;

public class OnTriggerEnter2DEvent : MonoBehaviour
{

    private System.Action<Collider2D> m_CallBack;

    public void Init(System.Action<Collider2D> callBack)
    {
        m_CallBack = callBack;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (m_CallBack != null)
        {
            m_CallBack(collision);
        }
    }
}
