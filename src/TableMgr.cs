/*
 * Lazily created singleton that loads the language and action tables from Resources and indexes
 * their first sheets by key and by action level. Init has to run before any lookup; GetLanguage
 * and GetAction return null for unknown keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableMgr
{
    private static TableMgr instance;

    private Td_Language m_Language;
    Dictionary<int, Td_Language.Param> dicLanguage = new Dictionary<int, Td_Language.Param>();
    private Td_Action m_Action;
    Dictionary<int, Td_Action.Param> dicAction = new Dictionary<int, Td_Action.Param>();

    public static TableMgr Instance
    {
        get
        {
            if (instance == null)
                instance = new TableMgr();
            return instance;
        }
    }

    /// <summary>
    /// The dictionaries are not cleared, so calling Init again keeps the existing entries.
    /// </summary>
    public void Init()
    {
        Debug.Log("Init Table...............");
        m_Language = GetTable<Td_Language>("Language");

        // Only the first sheet is indexed, and a repeated key keeps its first row.
        for (int i = 0; i < m_Language.sheets[0].list.Count; i++)
        {
            if(!dicLanguage.ContainsKey(m_Language.sheets[0].list[i].Key))
            {
                dicLanguage.Add(m_Language.sheets[0].list[i].Key, m_Language.sheets[0].list[i]);
            }
        }

        m_Action = GetTable<Td_Action>("Action");

        for (int i = 0; i < m_Action.sheets[0].list.Count; i++)
        {
            if (!dicAction.ContainsKey(m_Action.sheets[0].list[i].ActionLevel))
            {
                dicAction.Add(m_Action.sheets[0].list[i].ActionLevel, m_Action.sheets[0].list[i]);
            }
        }
    }

    public Td_Language.Param GetLanguage(int key)
    {
        if (dicLanguage.ContainsKey(key))
        {
            return dicLanguage[key];
        }
        else
            return null;
    }

    public Td_Action.Param GetAction(int level)
    {
        if (dicAction.ContainsKey(level))
        {
            return dicAction[level];
        }
        else
            return null;
    }

    public List<Td_Action.Param> GetActionList()
    {
        // Returns the table's own list, so changes made by callers alter the loaded asset data.
        return m_Action.sheets[0].list;
    }

    //获得表对象
    public T GetTable<T>(string path) where T : ScriptableObject
    {
        // Loads from a Table folder under Resources; a missing asset is logged and null is
        // returned.
        T table = Resources.Load<T>("Table/" + path);

        if (table == null)
        {
            Debug.Log("Table Error---------" + path);
            return null;
        }
        return table;
    }
}
