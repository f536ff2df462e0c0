/*
 * Watches the two buttons for a fixed twelve-press left/right sequence and activates the GM child
 * when that sequence is entered with no pause of two seconds or more between presses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MainUI : MonoBehaviour
{
    private List<int> listCode = new List<int>();
    /// <summary>
    /// 0 means a left press and 1 a right press, matching the values OnClickLeft and OnClickRight
    /// append.
    /// </summary>
    private List<int> listNeedCode = new List<int>() { 0, 0, 0, 1,1,1,0,0,0,1,1,1 };
    private float codeTimer;
    private bool IsCode;

    UnityEngine.UI.Button btn_Left;
    UnityEngine.UI.Button btn_Right;
    GameObject m_GM;
    // Use this for initialization
    void Start()
    {
        btn_Left = Gutil.FindChildInParent("btn_Left",transform).GetComponent<UnityEngine.UI.Button>();
        btn_Left.onClick.AddListener(OnClickLeft);
        btn_Right = Gutil.FindChildInParent("btn_Right",transform).GetComponent<UnityEngine.UI.Button>();
        btn_Right.onClick.AddListener(OnClickRight);
        m_GM = Gutil.FindChildInParent("GM", transform);
    }

    void Update()
    {
        if (IsCode)
        {
            // Each press resets codeTimer to 0, so the collected presses are cleared only after
            // two seconds pass without any press.
            codeTimer += Time.deltaTime;
            if (codeTimer >= 2f)
            {
                listCode.Clear();
                IsCode = false;
            }
        }
    }

    void OnClickLeft()
    {
        IsCode = true;
        codeTimer = 0;
        listCode.Add(0);
    }

    void OnClickRight()
    {
        IsCode = true;
        codeTimer = 0;
        listCode.Add(1);
        // The match is tested only on a right press, since the target sequence ends with 1. A
        // wrong or extra press leaves the list unequal or longer than twelve, and only the
        // two-second timeout clears it.
        if (listCode.Count == listNeedCode.Count)
        {
            bool flag = true;
            for (int i = 0; i < listNeedCode.Count; i++)
            {
                if (listNeedCode[i] != listCode[i])
                {
                    flag = false;
                }
            }
            if (flag)
            {
                m_GM.SetActive(true);
            }
        }
    }


}
