using System;
using UnityEngine;

/// <summary>
/// 位移动画：在 costTime 秒内把 localPosition 从 begin 移到 end（reverse 时从 end 回到 begin），
/// 到达后调用 onFinished。
/// </summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 begin;
    public Vector3 end;
    public float costTime;

    private Vector3 m_From;
    private Vector3 m_To;
    private float m_Time;
    private bool m_IsPlaying;
    private Action m_OnFinished;

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="reverse">true 时从 end 到 begin</param>
    /// <param name="onFinished">结束回调，可为 null</param>
    public void Play(bool reverse, Action onFinished)
    {
        m_From = reverse ? end : begin;
        m_To = reverse ? begin : end;
        m_Time = 0;
        m_OnFinished = onFinished;
        m_IsPlaying = true;
        transform.localPosition = m_From;
    }

    private void Update()
    {
        if (!m_IsPlaying)
            return;
        m_Time += Time.deltaTime;
        if (m_Time < costTime)
        {
            transform.localPosition = Vector3.Lerp(m_From, m_To, m_Time / costTime);
            return;
        }
        // 准确落在终点
        transform.localPosition = m_To;
        m_IsPlaying = false;
        // Cleared first, so the callback may start another Play.
        Action onFinished = m_OnFinished;
        m_OnFinished = null;
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
