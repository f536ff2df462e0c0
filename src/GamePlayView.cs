/*
 * Runs the in-game view: Init spawns the GamePlayUI prefab under the canvas, labels the current
 * level and wires the skip button. Pressing skip plays a skip-level ad. The ad events, subscribed
 * in OnRegister and removed in OnUnRegister, then drive the button and the level: a finished ad
 * advances the level and rebuilds the scene, a closed ad hides the button, and a loaded ad
 * re-enables it. Exit destroys the spawned UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayView : ViewBase
{
    private Text lbl_ActionLevel ;

    private GamePlayUI m_GamePlayUI;

    private Button btn_SkipLevel;

    /// <summary>
    /// Compared with the request time carried by ad request events.
    /// </summary>
    private long skipLevelTimer = -1;

    public override void Init() {
        m_GamePlayUI = Gutil.InstanceGameObject("UI/GamePlayUI",Singleton.Instance.m_UIMgr.GetCanvas().gameObject)
                                    .AddComponent<GamePlayUI>();

        lbl_ActionLevel = Gutil.FindChildInParent("lbl_ActionLevel",m_GamePlayUI.transform).GetComponent<Text>();
        lbl_ActionLevel.text = Singleton.Instance.m_GameLanguage.GetInfo(10002,lbl_ActionLevel)+" "+Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();
        
        btn_SkipLevel = Gutil.FindChildInParent("btn_SkipLevel",m_GamePlayUI.transform).GetComponent<Button>();
        btn_SkipLevel.onClick.AddListener(OnClickSkipLevel);

        Singleton.Instance.m_GSdk.AdAvailable(Adsit.SkipLevel);
    }

    public override void OnRegister() {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdRequestCallBack,AdRequestCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMovieEnd,AdMovieEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose, AdCloseCallBack);
    }
    public override void OnUnRegister() {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdRequestCallBack,AdRequestCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMovieEnd,AdMovieEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose, AdCloseCallBack);
    }


    private void AdMovieEndCallBack(int id ,object param) {
        // The param must be a JSON string of AdsitData, or the cast throws; events for other ad
        // sites are ignored.
        string adSiteJson = (string) param;
        AdsitData data = JsonUtility.FromJson<AdsitData>(adSiteJson);
        if (data != null && data.adSite == Adsit.SkipLevel) {
            btn_SkipLevel.interactable = true;
            Singleton.Instance.m_GameDataMgr.m_CurActionLevel++;
            //进入下一关
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel>=TableMgr.Instance.GetActionList().Count) {

                // Past the last table entry, the level to play is drawn at random. Int
                // Random.Range excludes its upper bound, so with 10 entries index falls in 1..9
                // while the label keeps counting up.
                int index = Random.Range(1,TableMgr.Instance.GetActionList().Count);
                if (index==TableMgr.Instance.GetActionList().Count) {
                    index--;
                }
                Singleton.Instance.m_GameDataMgr.m_ActionLevel = index;
            }else {
                // Within the table, the played level and the shown level are the same.
                Singleton.Instance.m_GameDataMgr.m_ActionLevel = Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
            }
            lbl_ActionLevel.text = Singleton.Instance.m_GameLanguage.GetInfo(10002,lbl_ActionLevel)+" "+Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();

            // State is Begin while the scene is reset and rebuilt, then Ready.
            Singleton.Instance.m_GameMgr.m_GameState = GameState.Begin;
            Singleton.Instance.m_SceneBuild.Reset();
            Singleton.Instance.m_SceneBuild.Init();
            Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;

            // Restarts the 20 second wait and hides the button until that wait passes.
            m_GamePlayUI.ShowSkipInvoke();
            btn_SkipLevel.gameObject.SetActive(false);
        }
    }

    private void AdRequestCallBack(int id ,object param) {
        string adSiteJson = (string) param;
        AdsitData data = JsonUtility.FromJson<AdsitData>(adSiteJson);
        if (data != null ) {
            if (data.adSite == Adsit.SkipLevel) {
                btn_SkipLevel.interactable = true;
                // A null material drops any grey material and restores the default look.
                btn_SkipLevel.GetComponent<Image>().material = null;
            }
            // Displays the ad right away only when this request's time matches skipLevelTimer.
            if (data.adSite == Adsit.SkipLevel && data.adReqTime == skipLevelTimer) {
                Singleton.Instance.m_GSdk.DisplayAd(Adsit.SkipLevel,skipLevelTimer);
            }
        }
    }
    public void AdCloseCallBack(int id,object param) {
        string adSiteJson = (string) param;
        AdsitData data = JsonUtility.FromJson<AdsitData>(adSiteJson);
        if (data != null && data.adSite == Adsit.SkipLevel) {
            btn_SkipLevel.interactable = true;
            // A closed ad leaves the level unchanged and just hides the button.
            btn_SkipLevel.gameObject.SetActive(false);
        }
    }

    public override void Exit() {
        GameObject.Destroy(m_GamePlayUI.gameObject);
    }

    private void OnClickSkipLevel() {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        if (Singleton.Instance.m_GSdk.AdAvailable(Adsit.SkipLevel)) {
            // The button stays disabled until an ad event re-enables it, which blocks repeated
            // clicks while the ad plays.
            btn_SkipLevel.interactable = false;
            Singleton.Instance.m_GSdk.DisplayAd(Adsit.SkipLevel);
        }
    }
}
