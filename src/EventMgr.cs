using System.Collections.Generic;

/// <summary>
/// Maps each EventName to a list of callbacks. Callbacks receive the event's enum value as an int
/// plus an untyped param.
/// </summary>
public class EventMgr
{
    public delegate void EventCallBack(int id, object param);

    /// <summary>
    /// 所有监听的事件队列
    /// </summary>
    private Dictionary<EventName, List<EventCallBack>> m_DicEvent = new Dictionary<EventName, List<EventCallBack>>();

    /// <summary>
    /// 增加事件监听
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="callBack"></param>
    public void AddEvent(EventName eventName, EventCallBack callBack)
    {
        if (m_DicEvent.ContainsKey(eventName)) //已经有此事件
        {
            // A delegate with the same method and target is logged and ignored, so each listener
            // fires once per dispatch.
            if (m_DicEvent[eventName].Contains(callBack))
                UnityEngine.Debug.Log("请勿重复添加");
            else
                m_DicEvent[eventName].Add(callBack);
        }
        else
        {
            List<EventCallBack> call = new List<EventCallBack>
            {
                callBack
            };
            m_DicEvent.Add(eventName, call);
        }
    }

    /// <summary>
    /// 删除监听的事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="callBack"></param>
    public void RemoveEvent(EventName eventName, EventCallBack callBack)
    {
        if (m_DicEvent.ContainsKey(eventName))
        {
            if (m_DicEvent[eventName].Contains(callBack))
            {
                m_DicEvent[eventName].Remove(callBack);

                // Empty lists are dropped, so ContainsKey reflects whether anyone is listening.
                if (m_DicEvent[eventName].Count <= 0)
                {
                    m_DicEvent.Remove(eventName);
                }
            }
            else
            {
                UnityEngine.Debug.Log("未找到此事件-" + eventName);
            }
        }
        else
        {
            UnityEngine.Debug.Log("未找到此事件-" + eventName);
        }
    }


    /// <summary>
    /// 分发事件
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="param">参数</param>
    public void DisEvent(EventName eventName, object param)
    {
        if (m_DicEvent.ContainsKey(eventName))
        {
            // Walks a copy because a callback may remove listeners during dispatch; a listener
            // removed before its turn is skipped.
            List<EventCallBack> calls = new List<EventCallBack>(m_DicEvent[eventName]);
            for (int i = 0; i < calls.Count; i++)
                if (m_DicEvent.ContainsKey(eventName) && m_DicEvent[eventName].Contains(calls[i]))
                    calls[i]((int)eventName, param);
        }
    }
}
