/*
 * Drives a fixed set of rows that already sit in the hierarchy. The first Data call gathers the
 * children that carry a UILoopItem. Each Data call then fills those rows from the list by index
 * and hides the rest. A tap marks only the tapped row as selected and then raises onSelectedEvent.
 * The row count never grows, so list entries beyond it are not shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 列表：子物体就是列表的单元，每个单元带 UILoopItem 和 Button。
/// Data binds items to the rows in order and hides rows with no item; tapping a row selects it.
/// </summary>
public class UILoopList : MonoBehaviour
{
    /// <summary>
    /// 单元被点击
    /// </summary>
    public System.Action<UILoopItem> onSelectedEvent;

    private List<UILoopItem> m_ItemList;

    //收集子物体单元，按钮事件只注册一次
    private void InitItems()
    {
        // Because of this guard, children added after the first Data call are never picked up.
        if (m_ItemList != null)
            return;
        m_ItemList = new List<UILoopItem>();
        for (int i = 0; i < transform.childCount; i++)
        {
            UILoopItem item = transform.GetChild(i).GetComponent<UILoopItem>();
            if (item == null)
                continue;
            m_ItemList.Add(item);
            Button btn = item.GetComponent<Button>();
            if (btn != null)
            {
                // The lambda captures the item declared inside this iteration, so each button
                // reports its own row.
                btn.onClick.AddListener(() => OnClickItem(item));
            }
        }
    }

    /// <summary>
    /// 设置列表数据
    /// </summary>
    public void Data(IList list)
    {
        InitItems();
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // For example, with 5 rows and a 3-entry list, rows 0 to 2 get entries 0 to 2 and rows
            // 3 and 4 are hidden. A null list hides every row.
            if (list != null && i < list.Count)
            {
                m_ItemList[i].UpdateItem(i, m_ItemList[i].gameObject);
                m_ItemList[i].Data(list[i]);
                m_ItemList[i].gameObject.SetActive(true);
            }
            else
            {
                m_ItemList[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnClickItem(UILoopItem item)
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // Data never calls SetSelected, so after new data the selection stays on the same row
            // index until the next tap.
            m_ItemList[i].SetSelected(m_ItemList[i] == item);
        }
        if (onSelectedEvent != null)
        {
            onSelectedEvent(item);
        }
    }
}
