/*
 * Checks the first launch under en_US: the main menu appears with Play disabled, consent is
 * collected through GdprUI, background music starts, and a restart keeps the consent.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsMenuUnderConsentThenConsentIsKeptAndMusicPlays()
    {
        using (Session s = new Session("en_US.UTF-8"))
        {
            string screen = s.Show();
            Assert.Contains("btn_Start [button]", screen);
            Assert.Contains("btn_NoAds [button]", screen);
            Assert.Contains("btn_Play [button, not interactable]", screen);

            // Tapping Play still opens the consent screen, and both toggles must be ticked before
            // Play closes it.
            s.Run("tap btn_Play");
            Assert.Contains("GdprUI", s.Show());
            s.Run("tap toggle_ProvacyPolicy", "tap toggle_Data", "tap btn_Play");
            screen = s.Show();
            Assert.DoesNotContain("GdprUI", screen);
            Assert.Contains("playing=\"20 bgm\" loop", screen);

            // Restart reuses the session's data folder, so the stored consent skips GdprUI.
            s.Restart();
            screen = s.Show();
            Assert.DoesNotContain("GdprUI", screen);
            Assert.Contains("btn_Start [button]", screen);
            Assert.Contains("playing=\"20 bgm\" loop", screen);
        }
    }
}
