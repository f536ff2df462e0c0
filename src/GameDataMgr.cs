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
            return PlayerPrefs.GetInt(PrefsKey.IsNoAds.ToString(), 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.IsNoAds.ToString(), value ? 1 : 0);
        }
    }

    //是否同意隐私协议
    public bool m_IsGdpr
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsKey.IsGdpr.ToString(), 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.IsGdpr.ToString(), value ? 1 : 0);
        }
    }

    //音效开关
    public bool m_SoundOpen
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsKey.Sound.ToString(), 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.Sound.ToString(), value ? 1 : 0);
        }
    }

    //音乐开关
    public bool m_MusicOpen
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsKey.Music.ToString(), 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.Music.ToString(), value ? 1 : 0);
        }
    }

    //震动开关
    public bool m_MobleOpen
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsKey.MobelShake.ToString(), 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(PrefsKey.MobelShake.ToString(), value ? 1 : 0);
        }
    }
}
