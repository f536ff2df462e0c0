/*
 * Drives the two-page consent screen spawned under the canvas. Page 1 holds the privacy and data
 * toggles, a link to page 2 and the Play button; page 2 has a Back button that returns to page 1.
 * The toggle handlers enable Play only while both toggles are on. Pressing Play closes the view
 * and marks consent as given.
 */
using UnityEngine;
using UnityEngine.UI;

public class GdprView : ViewBase
{
    private GameObject m_GdprUI;

    private GameObject m_Page1;
    private Toggle toggle_ProvacyPolicy ;//隐私政策
    private Image spr_ProvacyPolicy;//选择框--隐私政策
    private Image spr_ProvacyPolicyBg;//选择框背景--隐私政策
    private Button btn_PrivacyPolicy;//按钮--隐私政策

    private Toggle toggle_Data; //数据
    private Image spr_Data;
    private Image spr_DataBg;
    private Button btn_Play;

    private GameObject m_Page2;
    private Button btn_Back;

    public override void Init() {
        m_GdprUI = Gutil.InstanceGameObject("UI/GdprUI",Singleton.Instance.m_UIMgr.GetCanvas().gameObject);

        //page1
        m_Page1 = Gutil.FindChildInParent("Page1",m_GdprUI.transform);

        toggle_ProvacyPolicy = Gutil.FindChildInParent("toggle_ProvacyPolicy",m_Page1.transform).GetComponent<Toggle>();
        toggle_ProvacyPolicy.onValueChanged.AddListener(OnProvacyPolicyChange);

        btn_PrivacyPolicy = Gutil.FindChildInParent("btn_PrivacyPolicy",m_Page1.transform).GetComponent<Button>();
        btn_PrivacyPolicy.onClick.AddListener(OnClickPrivacyPolicy);

        toggle_Data =  Gutil.FindChildInParent("toggle_Data",m_Page1.transform).GetComponent<Toggle>();
        toggle_Data.onValueChanged.AddListener(OnDataChange);

        btn_Play = Gutil.FindChildInParent("btn_Play",m_Page1.transform).GetComponent<Button>();
        btn_Play.onClick.AddListener(OnClickPlay);
        
        //page2
        m_Page2 = Gutil.FindChildInParent("Page2",m_GdprUI.transform);
        // Back is looked up in the whole GDPR UI rather than only under Page2, so its name must be
        // unique there.
        btn_Back = Gutil.FindChildInParent("btn_Back",m_GdprUI.transform).GetComponent<Button>();
        btn_Back.onClick.AddListener(OnClickBack);
    }


    public override void Exit() {
        GameObject.Destroy(m_GdprUI);
    }

    private void OnProvacyPolicyChange(bool state) {
        // Both toggles are read instead of the passed state, so a change in either one updates
        // Play. With one toggle off, Play is disabled and greyed.
        if (toggle_ProvacyPolicy.isOn && toggle_Data.isOn) {
            btn_Play.interactable = true;
            // A null material returns the image to its default, undoing the grey set in the else
            // branch.
            btn_Play.GetComponent<Image>().material = null;
        }else {
            btn_Play.interactable = false;
            Gutil.SetColorGrey(btn_Play.GetComponent<Image>());
        }
    }

    private void OnDataChange(bool state) {
        // Same rule as OnProvacyPolicyChange, so the two handlers must stay in step.
        if (toggle_ProvacyPolicy.isOn && toggle_Data.isOn) {
            btn_Play.interactable = true;
            btn_Play.GetComponent<Image>().material = null;
        }else {
            btn_Play.interactable = false;
            Gutil.SetColorGrey(btn_Play.GetComponent<Image>());
        }
    }

    private void OnClickBack() {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        m_Page2.SetActive(false);
        m_Page1.SetActive(true);

    }

    private void OnClickPlay() {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        // The view closes first. InitLaunch runs only the first time, because the flag is read
        // before it is set true below.
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Gdpr);
        if (!Singleton.Instance.m_GameDataMgr.m_IsGdpr) {
            Singleton.Instance.InitLaunch();
        }
        Singleton.Instance.m_GameDataMgr.m_IsGdpr = true;
    }

    private void OnClickPrivacyPolicy() {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        m_Page2.SetActive(true);
        m_Page1.SetActive(false);
    }
}
