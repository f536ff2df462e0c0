/* 
 * UI管理器：负责生成、销毁UI界面
 * 功能：页面切换
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面数据类:当前界面 父界面 上一个界面
/// </summary>
public class ViewData
{
    /* 当前界面名 */
    public ViewName m_ViewName;
    public ViewBase m_ViewBase;
    /* 上层界面名 */
    public ViewName m_PreView;
    public ViewData() { }
}
/// <summary>
/// UI管理器类：管理界面的“打开”，“关闭”，“获取”
/// </summary>
public class UIManager
{
    /* 界面名栈 */
    private Stack<ViewData> m_StackView = new Stack<ViewData>();
    /// <summary>
    /// Open views keyed by name; a name in here counts as open, and Show and CloseView add and
    /// remove it.
    /// </summary>
    private Dictionary<ViewName, ViewBase> m_DicView = new Dictionary<ViewName, ViewBase>();

    private ViewName m_CurView; /* 当前界面名 */
    private ViewName m_Preview; /* 上一个界面名 */
 

    private GameObject m_EventSystem; /* EventSystem */
    private Canvas m_Canvas;

    /* 构造函数 */
    public UIManager() {}

    /* 初始化 */
    public void Init() {
        // Canvas and EventSystem must exist in the scene under these exact names.
        m_Canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        m_EventSystem = GameObject.Find("EventSystem");
        // Both are reparented under the Singleton object's transform, making them part of its
        // hierarchy.
        m_Canvas.transform.parent = Singleton.Instance.transform;
        m_EventSystem.transform.parent = Singleton.Instance.transform;
    }

    /*  打开界面：
     *  界面已打开则忽略，否则初始化、注册并记录该界面
     */
    public void Show(ViewName viewName, ViewBase viewBase)
    {
        // Showing a view that is already open does nothing, so its Init is not run twice.
        if (m_DicView.ContainsKey(viewName)) return;
        // Main is never recorded as the previous view: going from Main to A to B leaves m_Preview
        // at A.
        if (m_CurView != ViewName.Main) m_Preview = m_CurView;
        m_CurView = viewName;
        // Init builds the UI before OnRegister subscribes the events whose handlers use it.
        viewBase.Init();
        viewBase.OnRegister();
        if (!m_DicView.ContainsKey(viewName))
        {
            m_DicView.Add(viewName, viewBase);
        }
    }

    public void BackView(ViewName viewName)
    {
    }

    /* 关闭界面 */
    public void CloseView(ViewName viewName)
    {
        if(m_DicView.ContainsKey(viewName))
        {
            ViewBase viewBase = m_DicView[viewName];
            // Unsubscribing before Exit destroys the UI keeps events from reaching a torn-down
            // view.
            viewBase.OnUnRegister();
            viewBase.Exit();
            m_DicView.Remove(viewName);
            // After removal, it collects garbage, unloads unused assets and cancels all timers in
            // the time utility.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            Singleton.Instance.m_TimeUtil.CancelTimerAll();
        }
    }

    /*  获取指定界面
     *  返回界面viewBase，未打开时返回null
     */
    public ViewBase GetView(ViewName viewName)
    {
        if(m_DicView.ContainsKey(viewName))
        {
            return m_DicView[viewName];
        }
        return null;
    }
    public Canvas GetCanvas() {
        // Looked up again when Init has not run or when the canvas has been destroyed, since Unity
        // treats a destroyed object as null.
        if (m_Canvas==null) {
            m_Canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        }
        return m_Canvas;
    }
}
