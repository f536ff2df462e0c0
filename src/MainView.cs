/*
 * Builds the main menu from a prefab, attaches a MainUI component to it, and connects buttons for
 * starting play, purchases, sound and vibration, the consent and language screens, and level
 * controls. The settings are read from and written back to the shared game data object. Each sound
 * or vibration toggle also logs an event and swaps its icon. The level buttons set the current and
 * playable level, then rebuild the scene through Reset followed by Init. OnRegister and
 * OnUnRegister add and remove the no-ads handler, and Exit destroys the prefab instance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainView : ViewBase
{
    private MainUI m_MainUI;
    private UnityEngine.UI.Button btn_Start;
    private UnityEngine.UI.Button btn_NoAds;
    private UnityEngine.UI.Button btn_Restore;
    private UnityEngine.UI.Button btn_Sound;
    private UnityEngine.UI.Image spr_Sound;
    private UnityEngine.UI.Button btn_MobleShake;
    private UnityEngine.UI.Image spr_MobleShake;
    private GameObject m_Setting;
    private TweenPosition setTween;

    Button btn_Gdpr;
    Button btn_Language;
    Button btn_Setting;
    Image spr_Bg;
     UnityEngine.UI.Button btn_Change;
     UnityEngine.UI.Button btn_Clear;
     UnityEngine.UI.InputField InputAction;
     UnityEngine.UI.Button btn_Next;
    public override void Init()
    {
        // MainUI is added at runtime, so its Start runs later and performs its own lookups of
        // btn_Left, btn_Right and GM under the same prefab.
        m_MainUI = Gutil.InstanceGameObject("UI/MainUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject).AddComponent<MainUI>();
        btn_Start = Gutil.FindChildInParent("btn_Start", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_Start.onClick.AddListener(OnClickStart);
        btn_NoAds = Gutil.FindChildInParent("btn_NoAds", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_NoAds.onClick.AddListener(OnClickNoAds);
        btn_Restore = Gutil.FindChildInParent("btn_Restore", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_Restore.onClick.AddListener(OnClickRestore);
        btn_Sound = Gutil.FindChildInParent("btn_Sound", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_Sound.onClick.AddListener(OnClickSound);
        spr_Sound = btn_Sound.GetComponent<Image>();
        btn_MobleShake = Gutil.FindChildInParent("btn_MobleShake", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_MobleShake.onClick.AddListener(OnClickMobleShake);
        spr_MobleShake = btn_MobleShake.GetComponent<Image>();
        btn_Change = Gutil.FindChildInParent("btn_Change", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_Change.onClick.AddListener(OnClickChange);
        btn_Clear = Gutil.FindChildInParent("btn_Clear", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_Clear.onClick.AddListener(OnClickClear);
        btn_Next = Gutil.FindChildInParent("btn_Next", m_MainUI.transform).GetComponent<UnityEngine.UI.Button>();
        btn_Next.onClick.AddListener(OnClickNext);
        // The settings panel starts hidden. Its tween moves it from x = -701 to x = 0 over 0.4
        // seconds.
        m_Setting = Gutil.FindChildInParent("Setting",m_MainUI.transform);
        m_Setting.SetActive(false);
        setTween = m_Setting.AddComponent<TweenPosition>();
        setTween.begin = new Vector3(-701,0,0);
        setTween.end = new Vector3(0, 0, 0);
        setTween.costTime = 0.4f;
        btn_Gdpr = Gutil.FindChildInParent("btn_Gdpr",m_MainUI.transform).GetComponent<Button>();
        btn_Gdpr.onClick.AddListener(OnClickGdpr);
        btn_Language = Gutil.FindChildInParent("btn_Language",m_MainUI.transform).GetComponent<Button>();
        btn_Language.onClick.AddListener(OnClickLanguage);
        btn_Setting = Gutil.FindChildInParent("btn_Setting",m_MainUI.transform).GetComponent<Button>();
        btn_Setting.onClick.AddListener(OnClickSetting);
        InputAction = Gutil.FindChildInParent("InputAction", m_MainUI.transform).GetComponent<UnityEngine.UI.InputField>();
        spr_Bg = Gutil.FindChildInParent("Bg",m_MainUI.transform).GetComponent<Image>();
        if (Singleton.Instance.m_GameDataMgr.m_IsNoAds)
        {
            btn_NoAds.gameObject.SetActive(false);
        }
        // InitSetting depends on spr_Sound and spr_MobleShake, which are assigned above. InitGdpr
        // may open another view over this one.
        InitGdpr();
        InitSetting();
        btn_Restore.gameObject.SetActive(false);
        spr_Bg.GetComponent<RectTransform>().sizeDelta = new Vector2(402, 160);
    }

    private void InitGdpr()
    {
        // The consent view appears only when consent is not yet recorded and the system language
        // is outside the listed four. For those four languages, the flag is set to true without
        // any prompt.
        if (!Singleton.Instance.m_GameDataMgr.m_IsGdpr)
        {
            //当前系统的默认显示语言
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    Singleton.Instance.m_GameDataMgr.m_IsGdpr = true;
                    break;
                default:
                    Singleton.Instance.m_UIMgr.Show(ViewName.Gdpr, new GdprView());
                    break;
            }
        }
    }

    public override void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.NoAds,NoAdsCallBack);
    }

    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.NoAds,NoAdsCallBack);
    }
    public override void Exit()
    {
        GameObject.Destroy(m_MainUI.gameObject);
    }
    /// <summary>
    /// Runs when the NoAds event fires; id and param are not used. It records the purchase, hides
    /// the buy button and hides the banner.
    /// </summary>
    private void NoAdsCallBack(int id,object param)
    {
        Singleton.Instance.m_GameDataMgr.m_IsNoAds = true;
        btn_NoAds.gameObject.SetActive(false);
        Singleton.Instance.m_GSdk.setAdsiteVisible(Adsit.Banner,false);
    }

    private void OnClickStart()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Main);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay,new GamePlayView());
        // The game state is set only after the gameplay view has been shown.
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
    }

    private void OnClickSound()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // The flag flips first, and both the log event and the icon follow the new value. For
        // example, sound on becomes off, which logs SoundOff and shows the sound_off sprite.
        Singleton.Instance.m_GameDataMgr.m_SoundOpen = !Singleton.Instance.m_GameDataMgr.m_SoundOpen;
        if (Singleton.Instance.m_GameDataMgr.m_SoundOpen)
        {
            Singleton.Instance.m_GSdk.MyEvent(LogEventName.setting, LogEventType.SoundOn);
        }
        else
        {
            Singleton.Instance.m_GSdk.MyEvent(LogEventName.setting, LogEventType.SoundOff);
        }
        spr_Sound.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_SoundOpen ? "Sprite/home_page_icon_sound_on" : "Sprite/home_page_icon_sound_off");
    }

    private void OnClickRestore()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.GetComponent<IAPManager>().RestorePurchases();
    }

    private void OnClickNoAds()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.GetComponent<IAPManager>().BuyProductID("mm_noads");
    }

    private void OnClickMobleShake()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GameDataMgr.m_MobleOpen = !Singleton.Instance.m_GameDataMgr.m_MobleOpen;
        if (Singleton.Instance.m_GameDataMgr.m_MobleOpen )
        {
             Singleton.Instance.m_GSdk.MyEvent(LogEventName.setting, LogEventType.shakeOn);
        }else
        {
            Singleton.Instance.m_GSdk.MyEvent(LogEventName.setting, LogEventType.shakeOff);
        }
        spr_MobleShake.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_MobleOpen ? "Sprite/home_page_icon_vibration_on" : "Sprite/home_page_icon_vibration_off");
    }

    private void InitSetting()
    {
        spr_Sound.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_SoundOpen ? "Sprite/home_page_icon_sound_on" : "Sprite/home_page_icon_sound_off");
        spr_MobleShake.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_MobleOpen ? "Sprite/home_page_icon_vibration_on" : "Sprite/home_page_icon_vibration_off");
    }
    private void OnClickGdpr()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.Show(ViewName.Gdpr,new GdprView());
    }

    private void OnClickSetting()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // activeSelf decides the direction. A visible panel is played with true and deactivated
        // only in the completion callback, so the slide stays visible. A hidden panel is activated
        // first and then played with false.
        if (m_Setting.activeSelf)
        {
            setTween.Play(true, () =>
            {
                m_Setting.SetActive(false);
            });        
        }
        else
        {
            m_Setting.SetActive(true);
            setTween.Play(false, null);
        }
    }
    private void OnClickLanguage()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Main);
        Singleton.Instance.m_UIMgr.Show(ViewName.Language, new LanguageView());
    }

    private void OnClickChange()
    {
        // The parsed text always becomes the current level. The playable level equals it only when
        // it is below the action list count; otherwise it is a random integer from 1 to count - 1.
        // For example, with count 20 and input 25, the current level is 25 and the playable level
        // is random between 1 and 19.
        int i = int.Parse(InputAction.text);
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel = i;
        if (i >=  TableMgr.Instance.GetActionList().Count)
        {
            int t = UnityEngine.Random.Range(1, TableMgr.Instance.GetActionList().Count);
            if (t == TableMgr.Instance.GetActionList().Count)
            {
                t--;
            }         
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = t;
        }else
        {
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = i;
        }
        // Reset runs before Init so the scene is rebuilt from scratch for the new level.
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
    }
    private void OnClickClear()
    {
        // Wipes every saved preference, then sets both levels back to 1 in memory before the
        // rebuild.
        PlayerPrefs.DeleteAll();
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel = 1;
        Singleton.Instance.m_GameDataMgr.m_ActionLevel = 1;
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
    }
    private void OnClickNext()
    {
        // Advances the current level and applies the same rule as OnClickChange. For example, with
        // count 20 and a current level of 19, the level becomes 20, which is 20 or more, so the
        // playable level is random from 1 to 19.
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel++;
        if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= TableMgr.Instance.GetActionList().Count)
        {
            int t = UnityEngine.Random.Range(1, TableMgr.Instance.GetActionList().Count);
            if (t == TableMgr.Instance.GetActionList().Count)
            {
                t--;
            }    
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = t;
        }
        else
        {
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
        }
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
    }
}
