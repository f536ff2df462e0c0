/*
 * Plays the start menu through Session command scripts. It covers the consent screen, the sound,
 * vibration and language settings, the sliding settings panel and the hidden level panel opened by
 * a tap code. Several tests change a setting, call Restart and check that the change was kept. The
 * hidden-panel test also checks the level numbers and action list sizes after each change.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ConsentNeedsBothBoxesShowsThePolicyAndReopensFromSettings()
    {
        // The German locale shows the consent screen. Play stays disabled until both the data box
        // and the privacy policy box are ticked.
        using (Session s = new Session("de_DE.UTF-8"))
        {
            s.Run("tap toggle_Data", "tap btn_Play");
            Assert.Contains("btn_Play [button, not interactable]", s.Show());

            // Opening the policy swaps the toggles for a Back button; going back shows the data
            // box still ticked.
            s.Run("tap btn_PrivacyPolicy");
            string screen = s.Show();
            Assert.Contains("btn_Back", screen);
            Assert.DoesNotContain("toggle_Data", screen);
            s.Run("tap btn_Back");
            Assert.Contains("toggle_Data [toggle on]", s.Show());

            // With both boxes ticked, Play closes the consent screen, records consent and ends the
            // splash ad screen.
            string log = s.Run("tap toggle_ProvacyPolicy", "tap btn_Play");
            Assert.DoesNotContain("GdprUI", s.Show());
            Assert.True(Singleton.Instance.m_GameDataMgr.m_IsGdpr);
            Assert.Contains("[ad] splash screen ended", log);

            // Consent reopened from the settings is closed by Play again, this time with no splash
            // screen.
            s.Run("tap btn_Setting", "tap btn_Gdpr");
            Assert.Contains("GdprUI", s.Show());
            log = s.Run("tap toggle_ProvacyPolicy", "tap toggle_Data", "tap btn_Play");
            Assert.DoesNotContain("GdprUI", s.Show());
            Assert.DoesNotContain("splash screen", log);
        }
        // The Korean locale skips the consent screen and marks consent as given straight away.
        using (Session s = new Session("ko_KR.UTF-8"))
        {
            Assert.DoesNotContain("GdprUI", s.Show());
            Assert.True(Singleton.Instance.m_GameDataMgr.m_IsGdpr);
        }
    }

    [Fact]
    public void SoundButtonFlipsSpriteLogsIsKeptAndSilencesClicks()
    {
        using (Session s = new Session())
        {
            string log = s.Run("tap btn_Setting", "tap btn_Sound");
            Assert.Contains("[event] Setting SoundOff", log);
            Assert.Contains("btn_Sound [button] sprite=home_page_icon_sound_off", s.Show());

            // After a restart the sound-off sprite is kept, and tapping Start plays no click
            // sound.
            s.Restart();
            s.Run("tap btn_Setting", "wait 2");
            Assert.Contains("btn_Sound [button] sprite=home_page_icon_sound_off", s.Show());
            s.Run("tap btn_Start");
            Assert.DoesNotContain("playing=\"click\"", s.Show());
        }
    }

    [Fact]
    public void VibrationButtonFlipsIsKeptAndStopsTheCutsVibrating()
    {
        using (Session s = new Session())
        {
            string log = s.Run("tap btn_Setting", "tap btn_MobleShake");
            Assert.Contains("[event] Setting shakeOff", log);
            Assert.Contains("btn_MobleShake [button] sprite=home_page_icon_vibration_off", s.Show());

            s.Restart();
            s.Run("tap btn_Setting");
            Assert.Contains("sprite=home_page_icon_vibration_off", s.Show());
            // With vibration off the player still moves on the swipe, but nothing vibrates.
            log = s.Run("tap btn_Start", "swipe up");
            Assert.True(Singleton.Instance.m_SceneBuild.m_Player.transform.localPosition.z > 0);
            Assert.DoesNotContain("vibrate", log);
        }
    }

    [Fact]
    public void SettingsPanelSlidesInAndOutThenHides()
    {
        using (Session s = new Session())
        {
            Assert.DoesNotContain("btn_Language", s.Show());
            // The panel slides in from x -701 to 0. It is part way after 0.15 s and fully in after
            // 0.4 s.
            s.Run("tap btn_Setting");
            GameObject setting = GameObject.Find("Setting");
            Assert.InRange(setting.transform.localPosition.x, -701f, -600f);
            s.Run("wait 0.15");
            Assert.InRange(setting.transform.localPosition.x, -450f, -250f);
            s.Run("wait 0.25");
            Assert.Equal(0f, setting.transform.localPosition.x);

            // Tapping Setting again slides the panel back out. It is still active at 0.2 s and
            // hidden by 0.4 s, parked at -701.
            s.Run("tap btn_Setting", "wait 0.2");
            Assert.True(setting.activeSelf);
            s.Run("wait 0.2");
            Assert.False(setting.activeSelf);
            Assert.Equal(-701f, setting.transform.localPosition.x);
        }
    }

    [Fact]
    public void LanguagePreviewsAppliesToGameplayAndIsKept()
    {
        using (Session s = new Session())
        {
            s.Run("tap btn_Setting", "tap btn_Language");
            Assert.Contains("toggle_En [toggle on]", s.Show());
            // Choosing French previews it at once in the dialog title and unticks English; Ok then
            // applies it to the gameplay label.
            s.Run("tap toggle_FR");
            string screen = s.Show();
            Assert.Contains("lbl_Title \"Langue\"", screen);
            Assert.Contains("toggle_En [toggle off]", screen);
            s.Run("tap btn_Ok", "tap btn_Start");
            Assert.Contains("lbl_ActionLevel \"Niveau 1\"", s.Show());

            s.Restart();
            s.Run("tap btn_Setting", "tap btn_Language");
            Assert.Contains("toggle_FR [toggle on]", s.Show());
            // After a restart French is still ticked. Picking Italian and leaving with Close still
            // applies Italian.
            s.Run("tap toggle_IT", "tap btn_Close", "tap btn_Start");
            Assert.Contains("lbl_ActionLevel \"Livello 1\"", s.Show());
        }
    }

    [Fact]
    public void HiddenPanelOpensOnlyOnItsCodeAndChangesClearsAndStepsLevels()
    {
        using (Session s = new Session())
        {
            // A tap sequence that is not the code leaves the panel closed.
            s.Run("tap btn_Left", "tap btn_Right", "tap btn_Left", "tap btn_Left", "tap btn_Left", "tap btn_Right", "tap btn_Right", "tap btn_Right", "tap btn_Left", "tap btn_Left", "tap btn_Left", "tap btn_Right");
            Assert.DoesNotContain("btn_Change", s.Show());
            s.Run("wait 2.1");
            // The code split by a 2.1 s pause does not open the panel either, so it has to be
            // tapped without such a pause.
            s.Run(Session.GmCode[0], Session.GmCode[1], Session.GmCode[2], Session.GmCode[3], Session.GmCode[4], Session.GmCode[5], "wait 2.1");
            s.Run(Session.GmCode[6], Session.GmCode[7], Session.GmCode[8], Session.GmCode[9], Session.GmCode[10], Session.GmCode[11]);
            Assert.DoesNotContain("btn_Change", s.Show());
            s.Run("wait 2.1");
            s.Run(Session.GmCode);
            Assert.Contains("btn_Change [button]", s.Show());

            // Changing to level 5 builds it with 8 actions.
            s.Run("type InputAction 5", "tap btn_Change");
            Assert.Equal(5, Singleton.Instance.m_GameDataMgr.m_ActionLevel);
            Assert.Equal(8, Singleton.Instance.m_SceneBuild.listAction.Count);

            // An empty entry logs a FormatException and leaves the level and the built list as
            // they were.
            string log = s.Run("type InputAction ", "tap btn_Change");
            Assert.Contains("FormatException", log);
            Assert.Equal(5, Singleton.Instance.m_GameDataMgr.m_CurActionLevel);
            Assert.Equal(8, Singleton.Instance.m_SceneBuild.listAction.Count);

            // Next moves to level 6, built with 12 actions.
            s.Run("tap btn_Next");
            Assert.Equal(6, Singleton.Instance.m_GameDataMgr.m_ActionLevel);
            Assert.Equal(12, Singleton.Instance.m_SceneBuild.listAction.Count);

            // Level 25 is kept as the current level, while the level actually built is one from 1
            // to 7.
            s.Run("type InputAction 25", "tap btn_Change");
            Assert.Equal(25, Singleton.Instance.m_GameDataMgr.m_CurActionLevel);
            Assert.InRange(Singleton.Instance.m_GameDataMgr.m_ActionLevel, 1, 7);

            // Clear, tapped after sound was turned off, turns sound back on and goes back to level
            // 1 with 6 actions.
            s.Run("tap btn_Setting", "tap btn_Sound", "tap btn_Clear", "wait 0.2");
            Assert.True(Singleton.Instance.m_GameDataMgr.m_SoundOpen);
            Assert.Equal(1, Singleton.Instance.m_GameDataMgr.m_ActionLevel);
            Assert.Equal(6, Singleton.Instance.m_SceneBuild.listAction.Count);
        }
    }
}
