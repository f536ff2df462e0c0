using UnityEngine;

/// <summary>
/// 游戏入口：挂在场景 StartUp 的 Singleton 物体上，创建并持有所有管理器。
/// Only one instance lives across scene loads; a copy from a reloaded StartUp destroys itself.
/// </summary>
public class Singleton : MonoBehaviour
{
    public static Singleton Instance;

    public GameMgr m_GameMgr;
    public InputMgr m_InputMgr;
    public MusicMgr m_MusicMgr;
    public GSdk m_GSdk;
    public TimeUtil m_TimeUtil;
    public SceneBuild m_SceneBuild;
    public SmallAdMgr m_SmallAdMgr;

    public UIManager m_UIMgr;
    public EventMgr m_EventMgr;
    public GameDataMgr m_GameDataMgr;
    public GameLanguage m_GameLanguage;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        // 先创建普通管理器，MusicMgr、SceneBuild 的 Awake 会用到
        m_EventMgr = new EventMgr();
        m_GameDataMgr = new GameDataMgr();
        m_GameLanguage = new GameLanguage();
        m_UIMgr = new UIManager();

        m_GameMgr = gameObject.AddComponent<GameMgr>();
        m_InputMgr = gameObject.AddComponent<InputMgr>();
        m_MusicMgr = gameObject.AddComponent<MusicMgr>();
        m_GSdk = gameObject.AddComponent<GSdk>();
        m_TimeUtil = gameObject.AddComponent<TimeUtil>();
        m_SceneBuild = gameObject.AddComponent<SceneBuild>();
        m_SmallAdMgr = gameObject.AddComponent<SmallAdMgr>();
        gameObject.AddComponent<IAPManager>();
    }

    void Start()
    {
        // 被销毁的副本不再初始化
        if (Instance != this)
            return;

        TableMgr.Instance.Init();
        m_UIMgr.Init();
        m_GSdk.Init();
        m_SmallAdMgr.Init();
        // 创建存档中的关卡
        m_SceneBuild.Init();
        m_UIMgr.Show(ViewName.Main, new MainView());
        // 已同意隐私协议则直接启动
        if (m_GameDataMgr.m_IsGdpr)
        {
            InitLaunch();
        }
    }

    /// <summary>
    /// 同意隐私协议后启动：关闭开屏、播放背景音乐、拉取互推广告。
    /// The fetch goes last and runs on its own (Invoke), because it throws when no server answers;
    /// the error is logged and the caller (GdprView stores consent after this call) goes on.
    /// </summary>
    public void InitLaunch()
    {
        m_GSdk.EndSplashScreen();
        m_MusicMgr.PlayerBgMusic(MusicMgr.Bgm1);
        Invoke("FetchAD", 0f);
    }

    void FetchAD()
    {
        m_SmallAdMgr.m_WindowAD.FetchAD();
    }
}
