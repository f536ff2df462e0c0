/*
 * Shows a rating prompt prefab. Its mask child acts as the close button, and the click button
 * closes the view and then opens an external store page.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsView : ViewBase
{
    private Button btn_ClickStar;
    private Button btn_Close;
    private GameObject RateUsUI;
    public override void Init()
    {
        RateUsUI = Gutil.InstanceGameObject("UI/RateUsUI",Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        // The full-screen mask child serves as the close button, so tapping outside the prompt
        // dismisses it.
        btn_Close = Gutil.FindChildInParent("mask",RateUsUI.transform).GetComponent<Button>();
        btn_Close.onClick.AddListener(OnClickClose);
        btn_ClickStar = Gutil.FindChildInParent("btn_Click",RateUsUI.transform).GetComponent<Button>();
        btn_ClickStar.onClick.AddListener(OnClickStar);
    }
    public override void Exit()
    {
        GameObject.Destroy(this.RateUsUI);
    }
    private void OnClickClose()
    {
         Singleton.Instance.m_UIMgr.CloseView(ViewName.RateUs);
    }

    private void OnClickStar()
    {
        // The view is closed before the page opens, so Exit has already destroyed the prefab.
        Singleton.Instance.m_UIMgr.CloseView(ViewName.RateUs);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.mazegame");
    }
}
