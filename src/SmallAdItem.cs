/*
 * Drives one instantiated small ad card: it shows the local or the downloaded video, labels it
 * with the product name, and opens the ad's link on click. Init has to run before Start, because
 * Start reports a show and the click handler reports a click, both using the current ad that Init
 * selects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class SmallAdItem : MonoBehaviour
{
    Text lbl_Title;
    VideoPlayer m_LocalVideo;
    VideoPlayer m_NetVideo;
    Text lbl_PackageName;
    SAD_CB_Info m_Info;

    bool isInitRely;

    private void InitRely()
    {
        // Child lookups and the click listener happen only once, so calling Init again adds no
        // duplicate listener.
        if (isInitRely)
            return;

        isInitRely = true;
        lbl_Title = Gutil.FindChildInParent("lbl_Title", transform).GetComponent<Text>();
        m_LocalVideo = Gutil.FindChildInParent("LocalVideo", transform).GetComponent<VideoPlayer>();
        m_NetVideo = Gutil.FindChildInParent("NetVideo", transform).GetComponent<VideoPlayer>();
        lbl_PackageName = Gutil.FindChildInParent("lbl_PackageName", transform).GetComponent<Text>();

        Button btn_Frame = gameObject.GetComponent<Button>();
        btn_Frame.onClick.AddListener(OnClickAd);
    }

    public void Init()
    {
        InitRely();

        m_Info = null;
        // IsLocalAD fills m_Info and also sets the current ad that the reports use.
        if (Singleton.Instance.m_SmallAdMgr.m_WindowAD.IsLocalAD(ref m_Info))
        {
            m_LocalVideo.gameObject.SetActive(true);
            m_NetVideo.gameObject.SetActive(false);
            m_LocalVideo.Play();
        }
        else
        {
            m_LocalVideo.gameObject.SetActive(false);
            m_NetVideo.gameObject.SetActive(true);
            m_NetVideo.url = Singleton.Instance.m_SmallAdMgr.m_DownLoadLogic._filePath;
            m_NetVideo.Play();
        }
        lbl_PackageName.text = m_Info.productname;
    }

    // 展示上报在Start里，上报失败只记日志，不打断结算界面
    private void Start()
    {
        Singleton.Instance.m_SmallAdMgr.m_WindowAD.PlayAD();
    }

    private void OnClickAd()
    {
        Application.OpenURL(m_Info.clickurl);
        Singleton.Instance.m_SmallAdMgr.m_WindowAD.ClickUrl();
    }
}
