/*
 * Plays whole levels through Session command scripts and checks scenes, result screens and level
 * progress. GoToLevel types the hidden-panel code and changes the level, then waits 0.2 s for the
 * rebuild. Several tests then open the result screen directly with a new ResultView. Count counts
 * literal matches of a text, with regular-expression characters escaped.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    static void GoToLevel(Session s, int level)
    {
        s.Run(Session.GmCode);
        s.Run("type InputAction " + level, "tap btn_Change", "wait 0.2");
    }

    [Fact]
    public void SwipesCutLevelOneToTheResultWithTheLocalAd()
    {
        using (Session s = new Session())
        {
            s.Run("tap btn_Start");
            Assert.Contains("lbl_ActionLevel \"Level 1\"", s.Show());
            Vector3 start = Singleton.Instance.m_SceneBuild.m_Player.transform.localPosition;

            // Left is blocked at the start, so the player stays put. Up moves the player more than
            // 2.8 forward and vibrates the device.
            s.Run("swipe left");
            Assert.Equal(start, Singleton.Instance.m_SceneBuild.m_Player.transform.localPosition);

            string log = s.Run("swipe up");
            Assert.Contains("[device] vibrate", log);
            Assert.True(Singleton.Instance.m_SceneBuild.m_Player.transform.localPosition.z > start.z + 2.8f);
            // Right and down leave the level unfinished; the last left cut finishes it.
            log = s.Run("swipe right", "swipe down");
            Assert.DoesNotContain("ResultUI", s.Show());
            log = s.Run("swipe left");

            // The result screen shows the local video with the built-in ad's product name, and the
            // output holds a WebException from the server request.
            string screen = s.Show();
            Assert.DoesNotContain("grass_0", screen);
            Assert.Contains("ResultUI", screen);
            Assert.Contains("lbl_ActionLevel \"Level 1\"", screen);
            Assert.Contains("LocalVideo [video playing]", screen);
            Assert.Contains("ComplateEffect texture=2048x2048", screen);
            Assert.Contains("lbl_PackageName \"Mr.Cannon\"", screen);
            Assert.Contains("playing=\"victory\"", screen);
            // The win is reported exactly once.
            Assert.Equal(1, Count(log, "[event] WinAction 1"));
            Assert.DoesNotContain("GamePlayUI", screen);
            Assert.Contains("WebException", s.Output);
        }
    }

    [Fact]
    public void NextPlaysLevelTwoAndMainReturnsWithTheFollowingLevelBuilt()
    {
        using (Session s = new Session())
        {
            s.Run("tap btn_Start", "swipe up", "swipe right", "swipe down", "swipe left");
            // The result effect's texture is kept so the test can check that Next destroys it.
            Texture effectTexture = GameObject.Find("ComplateEffect").GetComponent<UnityEngine.UI.RawImage>().texture;
            s.Run("tap btn_Next");
            Assert.True(effectTexture == null);
            Assert.Contains("lbl_ActionLevel \"Level 2\"", s.Show());
            Assert.Equal(7, Singleton.Instance.m_SceneBuild.listAction.Count);

            s.Run("swipe up", "swipe right", "swipe down", "swipe left", "swipe down", "swipe right");
            Assert.Contains("ResultUI", s.Show());
            // Main returns to the start screen with level 3 already built, with 15 actions, and
            // the game state back at Begin.
            s.Run("tap btn_Main");
            string screen = s.Show();
            Assert.Contains("btn_Start [button]", screen);
            Assert.DoesNotContain("ResultUI", screen);
            Assert.Equal(3, Singleton.Instance.m_GameDataMgr.m_CurActionLevel);
            Assert.Equal(15, Singleton.Instance.m_SceneBuild.listAction.Count);
            Assert.Equal(GameState.Begin, Singleton.Instance.m_GameMgr.m_GameState);
        }
    }

    [Fact]
    public void NextPastTheTableBuildsARandomTableLevel()
    {
        using (Session s = new Session())
        {
            GoToLevel(s, 7);
            s.Run("tap btn_Start");
            Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
            Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
            // Next from level 7 labels the new level 8 but builds a table level from 1 to 7.
            s.Run("tap btn_Next");
            Assert.Contains("lbl_ActionLevel \"Level 8\"", s.Show());
            int built = Singleton.Instance.m_GameDataMgr.m_ActionLevel;
            Assert.InRange(built, 1, 7);
        }
    }

    [Fact]
    public void TallLevelPlaysInTheSecondSceneFasterAndTheNextSmallLevelReturns()
    {
        using (Session s = new Session())
        {
            Vector3 near = GameObject.Find("Main Camera").transform.position;
            GoToLevel(s, 4);
            // Level 4 is built in the StartUp_02 scene with player speed 5 and the camera raised
            // more than 10 units. The next level goes back to StartUp at speed 3.
            Assert.Equal("StartUp_02", SceneManager.GetActiveScene().name);
            Assert.Equal(5f, Singleton.Instance.m_SceneBuild.m_Player.totalSpeed);
            Assert.True(GameObject.Find("Main Camera").transform.position.y > near.y + 10);

            s.Run("tap btn_Next", "wait 0.2");
            Assert.Equal("StartUp", SceneManager.GetActiveScene().name);
            Assert.Equal(3f, Singleton.Instance.m_SceneBuild.m_Player.totalSpeed);

            // Returning to level 4 from there still lets a single swipe carry the player past z
            // 10.
            s.Run("type InputAction 4", "tap btn_Change", "wait 0.2", "tap btn_Start", "swipe up");
            Assert.True(Singleton.Instance.m_SceneBuild.m_Player.transform.localPosition.z > 10);
        }
    }

    [Fact]
    public void HittingAWallSidePlaysItsAnimationDustAndTheMowerHitBack()
    {
        // This seed leaves the wall cell above the start a plain wall, not a barrel or a box.
        Random.InitState(1);
        using (Session s = new Session())
        {
            // Left is blocked at the start. The queued upward swipe then gets 40 frames to run
            // into the wall above.
            s.Run("tap btn_Start", "swipe left");
            Assert.DoesNotContain("[animator", s.Show());
            Input.QueueSwipe(new Vector2(0, 1));
            Engine.RunFrames(40);
            string screen = s.Show();
            // Only the top side of the wall animates, and the dust effect and the mower's hit-back
            // animation both play.
            Assert.Contains("[animator AniWall_top]", screen);
            Assert.DoesNotContain("AniWall_left", screen);
            Assert.Contains("E_zhuangjiyanchen(Clone)", screen);
            Assert.Contains("Lawn mower_02(Clone) [animation aniHitBack]", screen);
        }
    }

    [Fact]
    public void LevelsThirtyAndSixtyOpenTheRatingPrompt()
    {
        using (Session s = new Session())
        {
            // The result screen of level 30 opens the rating prompt, which closes when its mask is
            // tapped.
            GoToLevel(s, 30);
            Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
            Assert.Contains("RateUsUI", s.Show());
            s.Run("tap mask");
            Assert.DoesNotContain("RateUsUI", s.Show());

            s.Run("tap btn_Main");
            GoToLevel(s, 60);
            Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
            // At level 60 the prompt's button opens the game's own store page and closes the
            // prompt.
            string log = s.Run("tap btn_Click");
            Assert.DoesNotContain("RateUsUI", s.Show());
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.mazegame", log);

            s.Run("tap btn_Main");
            // Level 31 shows no prompt.
            GoToLevel(s, 31);
            Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
            Assert.DoesNotContain("RateUsUI", s.Show());
        }
    }
}
