/*
 * Debug screen that lets a tester request, check and show ads through GSdk and close itself. Init
 * instantiates the screen under the UI canvas, looks up each button and the label by child name,
 * and wires the click handlers. Exit destroys the instance and unregisters the AdMovieEnd listener
 * added in Init.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Ad test screen built from the UI/SdkTest prefab. lbl_Ads shows ad availability and the
/// AdMovieEnd payload.
/// </summary>
public class SdkView : ViewBase
{
    GameObject m_SdkView;
    Button btn_GetAd;
    Button btn_ShowAd;
    Button btn_GetAdsbyJo;
    Button btn_Close;
    Button btn_IsHaveAds;
    Text lbl_Param;
    public override void Init()
    {
        m_SdkView = Gutil.InstanceGameObject("UI/SdkTest", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        btn_GetAd = Gutil.FindChildInParent("btn_GetAds", m_SdkView.transform).GetComponent<Button>();
        btn_GetAd.onClick.AddListener(OnClickGetAd);
        btn_GetAdsbyJo = Gutil.FindChildInParent("btn_GetAdsbyJo", m_SdkView.transform).GetComponent<Button>();
        btn_GetAdsbyJo.onClick.AddListener(OnClickGetAdByJo);
        btn_ShowAd = Gutil.FindChildInParent("btn_ShowAd", m_SdkView.transform).GetComponent<Button>();
        btn_ShowAd.onClick.AddListener(OnClickShowAd);
        btn_IsHaveAds = Gutil.FindChildInParent("btn_IsHaveAds", m_SdkView.transform).GetComponent<Button>();
        btn_IsHaveAds.onClick.AddListener(OnClickIsHaveAds);
        btn_Close = Gutil.FindChildInParent("btn_Close", m_SdkView.transform).GetComponent<Button>();
        btn_Close.onClick.AddListener(OnClickClose);
        lbl_Param = Gutil.FindChildInParent("lbl_Ads", m_SdkView.transform).GetComponent<Text>();
        // This listener is removed in Exit, however the view is closed.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMovieEnd, SdkCallBack);
    }

    private void OnClickGetAd()
    {
        // An empty string is passed as the ad site here and in the show and availability handlers.
        Singleton.Instance.m_GSdk.AdRequest(string.Empty);
    }

    private void OnClickGetAdByJo()
    {
    }
    private void OnClickShowAd()
    {
        Singleton.Instance.m_GSdk.DisplayAd(string.Empty);
    }
    private void OnClickClose()
    {
        // Closes the view registered under ViewName.GM through the UI manager.
        Singleton.Instance.m_UIMgr.CloseView(ViewName.GM);
    }

    private void OnClickIsHaveAds()
    {
        bool b = Singleton.Instance.m_GSdk.AdAvailable(string.Empty);
        lbl_Param.text = "Ads == " + b;
    }

    public override void Exit()
    {
        Object.Destroy(m_SdkView);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMovieEnd, SdkCallBack);
    }

    public void SdkCallBack(int id, object param)
    {
        // The payload must be a string; any other type throws InvalidCastException.
        string str = (string)param;
        lbl_Param.text = str;
    }
}
