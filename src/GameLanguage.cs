/*
 * Turns a Language table key into text in one language. The player's language is kept in
 * PlayerPrefs as the enum's int value, with English when nothing is stored. The overload without a
 * language reads the stored language on every call and passes it to the other overload. That
 * overload looks up the row through TableMgr and picks the column.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 多语言：当前语言存在 PlayerPrefs，文本从 Language 表按语言取列。
/// NL and ML have no column in the table and read EN.
/// </summary>
public class GameLanguage
{
    //当前语言
    public Language m_Language
    {
        get
        {
            // The stored int is cast back with no range check, so a number that matches no listed
            // case falls to the default branch and gets English.
            return (Language)PlayerPrefs.GetInt(PrefsKey.Language.ToString(), (int)Language.En);
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.Language.ToString(), (int)value);
        }
    }

    /// <summary>
    /// 获得当前语言的文本
    /// </summary>
    public string GetInfo(int key, Text text)
    {
        return GetInfo(key, text, m_Language);
    }

    /// <summary>
    /// 获得指定语言的文本，找不到时返回空字符串
    /// </summary>
    public string GetInfo(int key, Text text, Language language)
    {
        Td_Language.Param param = TableMgr.Instance.GetLanguage(key);
        // A key with no row yields an empty string, not null, whatever language is asked for.
        if (param == null)
        {
            return string.Empty;
        }
        switch (language)
        {
            case Language.Cn:
                return param.CN;
            case Language.TW:
                return param.TW;
            case Language.FR:
                return param.FR;
            case Language.DE:
                return param.DE;
            case Language.IT:
                return param.IT;
            case Language.PT:
                return param.PT;
            case Language.XB:
                return param.XB;
            case Language.HY:
                return param.HY;
            case Language.JP:
                return param.JP;
            //En、NL、ML 读英文
            default:
                return param.EN;
        }
    }
}
