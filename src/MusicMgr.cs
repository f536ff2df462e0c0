/*
 * Plays looping background music on one AudioSource added to this object and short sound effects
 * on temporary objects, loading every clip by name from Resources/Music. Background volume follows
 * the saved music switch, 0.7 when on and 0 when off, and is reapplied whenever MusicUpdate is
 * raised; effects play only while the sound switch is on. The MusicUpdate listener is added in
 * Awake and removed in OnDestroy, so the two must stay paired.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicMgr : MonoBehaviour
{

    // 背景音乐
    public const string Bgm1 = "20 bgm";
    // 切割图形
    public const string cutting = "cutting";
    public const string Cut2 = "Cut2";
    // 胜利
    public const string victory = "victory";
    // 按钮点击
    public const string ClickNormal = "click";
    public AudioSource m_AudioSource;
    /// <summary>
    /// Volume used for background music when music is on; effects use their own soundValue.
    /// </summary>
    float maxValue = 0.7f;//最大值 
    //音効文件列表
    List<AudioClip> listClip = new List<AudioClip>();
    private void Awake()
    {
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.loop = true;
        Singleton.Instance.m_EventMgr.AddEvent(EventName.MusicUpdate, MusicUpdateCallBack);
    }
    public void Init()
    {
    }
    private void OnDestroy()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.MusicUpdate, MusicUpdateCallBack);
    }
    private void MusicUpdateCallBack(int id, object param)
    {
        m_AudioSource.volume = Singleton.Instance.m_GameDataMgr.m_MusicOpen ? maxValue : 0;
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="sound"> 音频文件名称</param>
    public void PlayerBgMusic(string sound)
    {
        // Stops a fade started by PlayerMusicEnd, so the volume set next is not lowered further.
        CancelInvoke();
        ResourceRequest result = Resources.LoadAsync("Music/" + sound);
        AudioClip Bgclip = result.asset as AudioClip;
        if (Singleton.Instance.m_GameDataMgr.m_MusicOpen)
        {
            m_AudioSource.volume = maxValue;
        }
        else
        {

            m_AudioSource.volume = 0f;
        }
        // Asking for the clip already assigned keeps it playing from its current position instead
        // of restarting it; only the volume is refreshed.
        if (m_AudioSource.clip == Bgclip)
        {
            return;
        }
        m_AudioSource.Stop();
        m_AudioSource.clip = Bgclip;
        m_AudioSource.Play();
    }

    public void PlayerMusicEnd()
    {
        // Calls BgMusicEnd by name every 0.1 s after a 0.1 s delay until CancelInvoke, so renaming
        // that method breaks this. Starting from 0.7, 21 steps of 0.033 bring the volume to about
        // 0.007, roughly 2.1 s.
        InvokeRepeating("BgMusicEnd",0.1f, 0.1f);
    }

    public void BgMusicEnd()
    {
        m_AudioSource.volume -= 0.033f;
    }
    /// <summary>
    /// 播放音效
    /// sound:音频文件名称
    /// soundValue：音效大小
    /// </summary>
    public void PlayerSound(string sound, float soundValue = 1f)
    {
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen)
            return;
        GameObject gameObject = new GameObject("AudioSource");
        AudioSource source = gameObject.AddComponent<AudioSource>();
        AudioClip myClip = Resources.Load("Music/" + sound) as AudioClip;
        if (myClip == null)
        {
            Debug.Log("<color=#0037FF>Clip</color>" + sound + " Not found");
            Object.Destroy(gameObject);
            return;
        }
        source.volume = soundValue;
        source.clip = myClip;
        source.Play();
        // The extra second keeps the object alive slightly past the clip's end before it is
        // destroyed.
        Object.Destroy(gameObject, myClip.length + 1);
    }
    /// <summary>
    /// 播放音效
    /// sound:音频文件名称
    /// soundValue：音效大小
    /// </summary>
    public AudioSource PlaySound(string sound,bool isLoop = false, float soundValue = 1f)
    {
        // Returns the source so the caller can stop a looping sound. Returns null when sounds are
        // off or the clip is missing (the temporary object is then destroyed); otherwise nothing
        // here destroys the object.
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen)
            return null;
        GameObject gameObject = new GameObject("AudioSource");
        AudioSource source = gameObject.AddComponent<AudioSource>();
        AudioClip myClip = Resources.Load("Music/" + sound) as AudioClip;
        if (myClip == null)
        {
            Debug.Log("<color=#0037FF>Clip</color>" + sound + " Not found");
            Object.Destroy(gameObject);
            return null;
        }
        source.volume = soundValue;
        source.clip = myClip;
        source.loop = isLoop;
        source.Play();
        return source;
    }
    public void PlayerSoundNormal()
    {
        PlayerSound(ClickNormal);
    }
}
