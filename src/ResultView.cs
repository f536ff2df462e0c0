/*
 * Builds the end-of-level screen from the UI/ResultUI prefab under the UI canvas, shows the
 * current level with a completion effect and a small ad, and may open the rate prompt at levels 30
 * or 60. Both buttons advance the level counter, pick the next m_ActionLevel (random once the
 * action table is exhausted), clear and rebuild the scene, then swap this view for gameplay or the
 * main menu. Every third game, an interstitial ad is shown if one is available. Exit destroys the
 * whole screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResultView : ViewBase
{
    GameObject m_ResultUI;
    Text lbl_ActionLevel;
    Button btn_Next;
    Button btn_Main;
    GameObject m_SmallAdsPos;
    //链接组件
    RawImage m_ComplateEffect;
    public override void Init()
    {
        //初始化页面
        m_ResultUI = Gutil.InstanceGameObject("UI/ResultUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);

        btn_Next = Gutil.FindChildInParent("btn_Next", m_ResultUI.transform).GetComponent<Button>();
        btn_Next.onClick.AddListener(OnClickNext);

        btn_Main = Gutil.FindChildInParent("btn_Main", m_ResultUI.transform).GetComponent<Button>();
        btn_Main.onClick.AddListener(OnClickMain);

        lbl_ActionLevel = Gutil.FindChildInParent("lbl_ActionLevel", m_ResultUI.transform).GetComponent<Text>();

        // The text is the localized string for id 10002, a space, then the current level; for
        // level 7 it ends in " 7".
        lbl_ActionLevel.text = Singleton.Instance.m_GameLanguage.GetInfo(10002, lbl_ActionLevel) + " " + Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
        m_ComplateEffect = Gutil.FindChildInParent("ComplateEffect", m_ResultUI.transform).GetComponent<RawImage>();
        m_SmallAdsPos = Gutil.FindChildInParent("SmallAdsPos", m_ResultUI.transform);

        InitEffect();
        SmallInitAds();
        // PlayerPrefs.GetInt returns 0 for a missing key, so the prompt is offered at levels 30
        // and 60 until RateUs holds a nonzero value.
        if(PlayerPrefs.GetInt("RateUs")==0)
        {
            if(Singleton.Instance.m_GameDataMgr.m_CurActionLevel ==30||Singleton.Instance.m_GameDataMgr.m_CurActionLevel ==60)
            {
                InitRateUs();
            }
        }
        Singleton.Instance.m_GSdk.AdAvailable(Adsit.GameEnd);
        Singleton.Instance.m_MusicMgr.PlayerSound(MusicMgr.victory);
    }

    void InitRateUs()
    {
        Singleton.Instance.m_UIMgr.Show(ViewName.RateUs, new RateUsView());
    }
    public override void OnRegister()
    {
    }
    public override void OnUnRegister()
    {
    }

    void InitEffect()
    {
        // The effect is created with the result UI as its parent, its render texture is shown
        // through the RawImage, and the UI effect prefab goes under the object from GetPos.
        var effect = Gutil.InstanceGameObject("UI/EffectComplate", m_ResultUI.gameObject);
        var effectCom = effect.AddComponent<EffectComplate>();
        m_ComplateEffect.texture = effectCom.GetRenderTex();
        Gutil.InstanceGameObject(PathMgr.pathEffectUI, effectCom.GetPos());
    }
    void SmallInitAds()
    {
        Singleton.Instance.m_SmallAdMgr.CreateSmallAd(m_SmallAdsPos);
    }
    void OnClickNext()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // The counter is advanced before the bound check; once it reaches the action table count,
        // the next level is chosen at random.
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel++;

        if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= TableMgr.Instance.GetActionList().Count)
        {
            // Unity's integer Random.Range excludes the upper bound, so with 50 entries this
            // yields 1 to 49; with one entry it returns 1, which the next check lowers to 0.
            var randomIndex = Random.Range(1, TableMgr.Instance.GetActionList().Count);
            if (randomIndex == TableMgr.Instance.GetActionList().Count)
                randomIndex--;
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = randomIndex;
        }
        else
        {
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
        }
        // The old scene is cleared, the state set to Ready, and the scene rebuilt for the new
        // m_ActionLevel before the gameplay view replaces this one.
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
        //重新加载场景
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Result);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());
        //展示插屏广告幅度
        if (!Singleton.Instance.m_GameDataMgr.m_IsNoAds && Singleton.Instance.m_GameDataMgr.m_GameTimes != 0 &&
            Singleton.Instance.m_GameDataMgr.m_GameTimes % 3 == 0 && Singleton.Instance.m_GSdk.AdAvailable(Adsit.GameEnd))
        {
            Singleton.Instance.m_GSdk.DisplayAd(Adsit.GameEnd);
        }
    }
    void OnClickMain()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // This repeats OnClickNext's level advance and random fallback, but the state becomes
        // Begin and the main menu opens instead of gameplay.
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel++;
        if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= TableMgr.Instance.GetActionList().Count)
        {
            var randomIndex = Random.Range(1, TableMgr.Instance.GetActionList().Count);
            if (randomIndex == TableMgr.Instance.GetActionList().Count)
            randomIndex--;
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = randomIndex;
        }
        else
        {
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
        }
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Begin;
        //重新加载场景
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Result);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());
        //展示插屏广告幅度
        if (!Singleton.Instance.m_GameDataMgr.m_IsNoAds && Singleton.Instance.m_GameDataMgr.m_GameTimes != 0 &&
            Singleton.Instance.m_GameDataMgr.m_GameTimes % 3 == 0 && Singleton.Instance.m_GSdk.AdAvailable(Adsit.GameEnd))
        {
            Singleton.Instance.m_GSdk.DisplayAd(Adsit.GameEnd);
        }
    }

    public override void Exit()
    {
        // Destroying the root also removes everything parented under it.
        GameObject.Destroy(m_ResultUI.gameObject);
    }
}
