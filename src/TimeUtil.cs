using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器：每帧按 Time.deltaTime 倒计时，时间到执行一次回调后移除。
/// </summary>
public class TimeUtil : MonoBehaviour
{
    private List<TimerData> m_TimerList = new List<TimerData>();

    /// <summary>
    /// 添加计时器
    /// </summary>
    public void AddTimer(TimerData timer)
    {
        m_TimerList.Add(timer);
    }

    /// <summary>
    /// 取消所有计时器
    /// </summary>
    public void CancelTimerAll()
    {
        m_TimerList.Clear();
    }

    private void Update()
    {
        if (m_TimerList.Count <= 0)
            return;
        // Walks a copy, so a callback may add timers (they start next frame) or cancel all.
        List<TimerData> list = new List<TimerData>(m_TimerList);
        for (int i = 0; i < list.Count; i++)
        {
            TimerData timer = list[i];
            //已被取消
            if (!m_TimerList.Contains(timer))
                continue;
            timer.m_Time -= Time.deltaTime;
            if (timer.m_Time <= 0)
            {
                // Removed before the callback, so it runs only once even if it throws.
                m_TimerList.Remove(timer);
                if (timer.m_Action != null)
                {
                    timer.m_Action();
                }
            }
        }
    }

    /// <summary>
    /// 当前时间戳（毫秒，从1970年起）
    /// </summary>
    public static long GetNowTimeFrom1970()
    {
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }
}

/// <summary>
/// 计时器数据：剩余时间（秒）和回调
/// </summary>
public class TimerData
{
    public float m_Time;
    public Action m_Action;

    public TimerData(float time, Action action)
    {
        m_Time = time;
        m_Action = action;
    }
}
