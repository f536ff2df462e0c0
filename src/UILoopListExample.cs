/*
 * On Start, fills the UILoopList assigned in the inspector with the integers 0 to 999, and logs
 * the data of any item that is selected.
 */
using UnityEngine;
using System.Collections.Generic;
public class UILoopListExample : MonoBehaviour
{
    public UILoopList uiList;
   
    void Start()
    {
        uiList.onSelectedEvent = OnSelectedEventHandler;
        List<int> list = new List<int>();
        for (int i = 0; i < 1000; i++)
        {
            list.Add(i);
        }
        uiList.Data(list);
    }
    /// <summary>
    /// 单元被点击
    /// </summary>
    /// <param name="item"></param>
    void OnSelectedEventHandler(UILoopItem item)
    {
        // Logged at error level.
        Debug.LogError("选择的单元数据为:" + item.GetData().ToString());
    }
    void Update()
    {

    }
}
