/*
 * Builds the language selection screen from a prefab under the UI canvas, wires twelve toggles and
 * two buttons, and previews the title and confirm label in whichever language is ticked. Init
 * ticks the toggle that matches the game's current language and calls OnValueChange, so the labels
 * are localized at once. Each toggle change rescans every toggle into m_Language, a pending
 * choice. That choice is written to the shared game language only when Ok or Close is pressed,
 * after which this view closes and a new main view is shown. Exit destroys the prefab instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LanguageView : ViewBase
{
    /// <summary>
    /// Root instance created in Init and destroyed in Exit; every child lookup in Init searches
    /// under its transform.
    /// </summary>
    private GameObject m_LanguageUI;
    private Button btn_Close;
    private Button btn_Ok;
    private Toggle toggle_Cn;
    private Toggle toggle_En;
    private Toggle toggle_NL;
    private Toggle toggle_FR;
    private Toggle toggle_DE;
    private Toggle toggle_IT;
    private Toggle toggle_ML;
    private Toggle toggle_PT;
    private Toggle toggle_XB;
    private Toggle toggle_TW;
    private Toggle toggle_JP;
    private Toggle toggle_HY;
    private Text lbl_Title;
    private Text lbl_Ok;


    /// <summary>
    /// Pending selection that Ok or Close commits. It stays Cn if no toggle is on when
    /// OnValueChange runs.
    /// </summary>
    private Language m_Language = Language.Cn;
    public string GetUIPrefabPath
    {
        get
        {
            return "UI/LanguageUI";
        }
    }
    public override void Init()
    {
        // Init must run before any handler, because it is the only place the fields are assigned.
        m_LanguageUI = Gutil.InstanceGameObject(GetUIPrefabPath,Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        btn_Ok = Gutil.FindChildInParent("btn_Ok", m_LanguageUI.transform).GetComponent<Button>();
        btn_Ok.onClick.AddListener(OnClickOk);
        btn_Close = Gutil.FindChildInParent("btn_Close", m_LanguageUI.transform).GetComponent<Button>();
        btn_Close.onClick.AddListener(OnClickClose);
        toggle_Cn = Gutil.FindChildInParent("toggle_Cn", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_En = Gutil.FindChildInParent("toggle_En", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_NL = Gutil.FindChildInParent("toggle_NL", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_FR = Gutil.FindChildInParent("toggle_FR", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_DE = Gutil.FindChildInParent("toggle_DE", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_IT = Gutil.FindChildInParent("toggle_IT", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_ML = Gutil.FindChildInParent("toggle_ML", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_PT = Gutil.FindChildInParent("toggle_PT", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_XB = Gutil.FindChildInParent("toggle_XB", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_TW = Gutil.FindChildInParent("toggle_TW", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_JP = Gutil.FindChildInParent("toggle_JP", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_HY = Gutil.FindChildInParent("toggle_HY", m_LanguageUI.transform).GetComponent<Toggle>();
        // All twelve toggles share one handler, which ignores its bool and rescans them all. It
        // therefore gives the same result whether a toggle turned on or off.
        toggle_Cn.onValueChanged.AddListener(OnValueChange);
        toggle_En.onValueChanged.AddListener(OnValueChange);
        toggle_NL.onValueChanged.AddListener(OnValueChange);
        toggle_FR.onValueChanged.AddListener(OnValueChange);
        toggle_DE.onValueChanged.AddListener(OnValueChange);
        toggle_IT.onValueChanged.AddListener(OnValueChange);
        toggle_ML.onValueChanged.AddListener(OnValueChange);
        toggle_PT.onValueChanged.AddListener(OnValueChange);
        toggle_XB.onValueChanged.AddListener(OnValueChange);
        toggle_TW.onValueChanged.AddListener(OnValueChange);
        toggle_JP.onValueChanged.AddListener(OnValueChange);
        toggle_HY.onValueChanged.AddListener(OnValueChange);
        // The labels must be found before the switch below, because OnValueChange writes to both
        // of them.
        lbl_Title = Gutil.FindChildInParent("lbl_Title",m_LanguageUI.transform).GetComponent<Text>();
        lbl_Ok = Gutil.FindChildInParent("lbl_Ok",m_LanguageUI.transform).GetComponent<Text>();
        
        // Setting isOn raises onValueChanged only when the value actually changes. The explicit
        // OnValueChange call covers a toggle that was already on in the prefab, where no event
        // fires.
        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
            case Language.Cn:
                toggle_Cn.isOn = true;
                OnValueChange(true);
                break;
            case Language.En:
                toggle_En.isOn = true;
                OnValueChange(true);
                break;
            case Language.NL:
                toggle_NL.isOn = true;
                OnValueChange(true);
                break;
            case Language.FR:
                toggle_FR.isOn = true;
                OnValueChange(true);
                break;
            case Language.DE:
                toggle_DE.isOn = true;
                OnValueChange(true);
                break;
            case Language.IT:
                toggle_IT.isOn = true;
                OnValueChange(true);
                break;
            case Language.ML:
                toggle_ML.isOn = true;
                OnValueChange(true);
                break;
            case Language.PT:
                toggle_PT.isOn = true;
                OnValueChange(true);
                break;
            case Language.XB:
                toggle_XB.isOn = true;
                OnValueChange(true);
                break;
            case Language.TW:
                toggle_TW.isOn = true;
                OnValueChange(true);
                break;
            case Language.JP:
                toggle_JP.isOn = true;
                OnValueChange(true);
                break;
            case Language.HY:
                toggle_HY.isOn = true;
                OnValueChange(true);
                break;
            // An unlisted language ticks no toggle and skips OnValueChange, so the labels keep
            // their prefab text.
            default:
                break;
        }
    }
    public override void Exit()
    {
        UnityEngine.Object.Destroy(this.m_LanguageUI);
    }

    /// <summary>
    /// The checks run in a fixed order and later ones overwrite earlier ones. If several toggles
    /// are on, the last one in the list wins; for example, with Cn and JP both on, m_Language ends
    /// as JP.
    /// </summary>
    private void OnValueChange(bool state)
    {
        if (toggle_Cn.isOn)
        {
            m_Language = Language.Cn;
        }
        if (toggle_En.isOn)
        {
            m_Language = Language.En;
        }
        if (toggle_NL.isOn)
        {
            m_Language = Language.NL;
        }       
        if (toggle_FR.isOn)
        {
            m_Language = Language.FR;
        }
        if (toggle_DE.isOn)
        {
            m_Language = Language.DE;
        }
        if (toggle_IT.isOn)
        {
            m_Language = Language.IT;
        }
        if (toggle_ML.isOn)
        {
            m_Language = Language.ML;
        }
        if (toggle_PT.isOn)
        {
            m_Language = Language.PT;
        }
        if (toggle_XB.isOn)
        {
            m_Language = Language.XB;
        }
        if (toggle_TW.isOn)
        {
            m_Language = Language.TW;
        }
        if (toggle_JP.isOn)
        {
            m_Language = Language.JP;
        }
        if (toggle_HY.isOn)
        {
            m_Language = Language.HY;
        }
        // Both texts are looked up with the pending m_Language, not the committed game language,
        // so the labels preview the choice before it is confirmed.
        lbl_Ok.text = Singleton.Instance.m_GameLanguage.GetInfo(10012, lbl_Ok, m_Language);
        lbl_Title.text = Singleton.Instance.m_GameLanguage.GetInfo(10010,lbl_Title,m_Language);
    }

    private void OnClickOk()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // Apart from OnClickClose, this is the only place the shared game language changes. The
        // language view is closed before the main view is shown.
        Singleton.Instance.m_GameLanguage.m_Language = m_Language;
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Language);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());
    }
    /// <summary>
    /// Same steps as OnClickOk; Init registers it on btn_Close.
    /// </summary>
    private void OnClickClose()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GameLanguage.m_Language = m_Language;
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Language);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());
    }
}
