/*
 * Keeps the save data with no copy in memory: each getter reads PlayerPrefs and each setter writes
 * it straight away, so a value set here is seen at once by any other reader of the same key. A key
 * that was never written gives the default passed in the getter. The defaults are 0 games played,
 * level 1 for both level counters, no-ads and consent off, and sound, music and vibration on.
 */
using UnityEngine;

/// <summary>
/// 游戏存档数据：每个属性直接读写 PlayerPrefs，键名为 PrefsKey 的枚举名。bool 存为 1/0。
/// </summary>
public class GameDataMgr
{
    //游戏次数
    public int m_GameTimes
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsKey.GameTimes.ToString(), 0);
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.GameTimes.ToString(), value);
        }
    }

    //显示的关卡数
    public int m_CurActionLevel
    {
        get
        {
            // The shown level and the created table level both start at 1 on a fresh save, but
            // they sit under separate keys and nothing here keeps them in step.
            return PlayerPrefs.GetInt(PrefsKey.PlayAction.ToString(), 1);
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.PlayAction.ToString(), value);
        }
    }

    //实际创建的表格关卡
    public int m_ActionLevel
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsKey.ActionLevel.ToString(), 1);
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.ActionLevel.ToString(), value);
        }
    }

    //去除广告
    public bool m_IsNoAds
    {
        get
        {
            // Reads false until a setter has stored true.
            return GetBool(PrefsKey.IsNoAds, false);
        }
        set
        {
            SetBool(PrefsKey.IsNoAds, value);
        }
    }

    //是否同意隐私协议
    public bool m_IsGdpr
    {
        get
        {
            return GetBool(PrefsKey.IsGdpr, false);
        }
        set
        {
            SetBool(PrefsKey.IsGdpr, value);
        }
    }

    //音效开关
    public bool m_SoundOpen
    {
        get
        {
            // Sound, music and vibration read true until the player turns them off.
            return GetBool(PrefsKey.Sound, true);
        }
        set
        {
            SetBool(PrefsKey.Sound, value);
        }
    }

    //音乐开关
    public bool m_MusicOpen
    {
        get
        {
            return GetBool(PrefsKey.Music, true);
        }
        set
        {
            SetBool(PrefsKey.Music, value);
        }
    }

    //震动开关
    public bool m_MobleOpen
    {
        get
        {
            return GetBool(PrefsKey.MobelShake, true);
        }
        set
        {
            SetBool(PrefsKey.MobelShake, value);
        }
    }

    // bool 存为 1/0
    private static bool GetBool(PrefsKey key, bool defaultValue)
    {
        // Any stored number other than 1 reads as false, so a stored 2 gives false. With no key,
        // the default is mapped to 1 or 0 first, so the comparison just returns defaultValue.
        return PlayerPrefs.GetInt(key.ToString(), defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(PrefsKey key, bool value)
    {
        // Writes only 1 or 0, so a value written here always reads back as the same bool.
        PlayerPrefs.SetInt(key.ToString(), value ? 1 : 0);
    }
}
