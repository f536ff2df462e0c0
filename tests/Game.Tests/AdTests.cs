/*
 * Drives the game through Session command scripts and checks its ad flows: the cross-promotion
 * video fetched from a game server, rewarded and interstitial placements, device calls and the ad
 * test screen. ServerTests shares one ServerFixture, which runs the server assembly in this
 * process and points the process-wide web proxies at it, so the game's HTTP requests reach that
 * server. The fixture's State call reads back what the server recorded. AdTests takes no fixture
 * and checks the built-in ad, the ad callbacks and screen changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game server stand-in, started in this process on a free loopback port, reached through a
/// proxy setting as the game reaches its server.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    public readonly string Url;
    /// <summary>
    /// Read when the object is created, before the constructor body replaces the default, so
    /// Dispose can put the earlier proxy back.
    /// </summary>
    readonly IWebProxy m_Proxy = WebRequest.DefaultWebProxy;

    public ServerFixture()
    {
        // Binding to port 0 makes the OS pick a free port; the listener is stopped at once so the
        // server can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        string[] args = { "--urls", Url, "--Logging:LogLevel:Default=Warning" };
        // The server's entry point runs on a background thread, so it does not keep the test
        // process alive; its arguments set the listen URL and cut logging down to warnings.
        new Thread(() => Assembly.Load("GameServer").EntryPoint.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
        // Polls for the server by opening a TCP connection every 100 ms, for at most 100 tries
        // (about ten seconds); after the last try the constructor carries on either way.
        for (int i = 0; i < 100; i++)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Dispose();
                break;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        // Both the WebRequest and the HttpClient defaults are routed to the server, so the game's
        // requests reach this process without any change to the URLs the game uses.
        WebRequest.DefaultWebProxy = new WebProxy(Url);
        HttpClient.DefaultProxy = new WebProxy(Url);
    }

    public string State()
    {
        // UseProxy = false sends this request straight to the server rather than through the proxy
        // that was just pointed at it.
        using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
        {
            // Blocks on Result; the tests search the returned state text for JSON fragments as
            // plain substrings.
            return client.GetStringAsync(Url + "/debug/state").Result;
        }
    }

    public void Dispose()
    {
        WebRequest.DefaultWebProxy = m_Proxy;
    }
}

/// <summary>
/// xUnit creates one ServerFixture for this class and passes it to every test instance.
/// </summary>
public class ServerTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture m_Server;

    public ServerTests(ServerFixture server)
    {
        m_Server = server;
    }

    [Fact]
    public void CrossPromotionDownloadsOnceShowsTheNetworkAdAndReports()
    {
        using (Session s = new Session())
        {
            string video = Path.Combine(s.DataPath, "SmallAd.mp4");
            // The first launch inside the Session has already saved the ad video into the data
            // path and logged this marker.
            Assert.Contains("~~~广告视频下载成功", s.Output);
            Assert.True(File.Exists(video));

            // Start and the four swipes finish level one and open the result screen, where the
            // downloaded network video replaces the local one.
            s.Run("tap btn_Start", "swipe up", "swipe right", "swipe down", "swipe left");
            string screen = s.Show();
            Assert.Contains("NetVideo [video playing " + video + "]", screen);
            Assert.DoesNotContain("LocalVideo", screen);
            Assert.Contains("lbl_PackageName \"Placeholder Ball Demo\"", screen);
            // Tapping the ad opens the store page of the ad's product. The server then holds two
            // records for this ad and app, with eventtype 1 and eventtype 2.
            string log = s.Run("tap SmallAd(Clone)");
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=normerio.ballblast.cannon.fireup", log);
            string state = m_Server.State();
            Assert.Contains("\"adid\":\"standin-ad-0001\",\"appid\":\"com.example.mazegame\",\"eventtype\":1", state);
            Assert.Contains("\"adid\":\"standin-ad-0001\",\"appid\":\"com.example.mazegame\",\"eventtype\":2", state);

            // After a restart the file already exists, so no second download is logged, yet the ad
            // list is still fetched and the network ad info is set.
            log = s.Restart();
            Assert.DoesNotContain("~~~广告视频下载成功", log);
            Assert.Contains("FetchAD", log);
            GL_WindowAD ad = Singleton.Instance.m_SmallAdMgr.m_WindowAD;
            Assert.NotNull(ad._networkADInfo);

            // A later ad still downloading: the downloaded one is shown meanwhile.
            ad.CB_FetchAD("{\"datas\":[{\"identifier\":\"later-ad\",\"productid\":\"normerio.bump.ball.thunder.color\",\"mediaurl\":\"http://game-server.example/media/later.mp4\"}]}");
            SAD_CB_Info info = null;
            // IsLocalAD returns false and fills info with the path of the downloaded file, not the
            // later ad's remote URL.
            Assert.False(ad.IsLocalAD(ref info));
            Assert.Equal(video, info.mediaurl);
        }
    }

    [Fact]
    public void UploadedScoreComesBackAndAnEmptyFetchSendsNothing()
    {
        // No Session here. The callbacks have already run by the time each call returns, because
        // the results are asserted right after the calls.
        GL_ServerCommunication server = new GL_ServerCommunication();
        server.UploadScore("player-7", 4200);
        SUserInfoList got = null;
        // Of the two ids only player-7 has a score, so the reply holds exactly one entry.
        server.FetchScores(new List<string> { "player-7", "nobody" }, list => got = list);
        Assert.Single(got.data);
        Assert.Equal(4200, got.data[0].score);

        bool called = false;
        // An empty id list never invokes the callback.
        server.FetchScores(new List<string>(), list => called = true);
        Assert.False(called);
    }
}

public class AdTests
{
    [Fact]
    public void SkipLevelAppearsAfterTwentySecondsAndTheRewardedAdBuildsTheNextLevel()
    {
        using (Session s = new Session())
        {
            // At 19 seconds into the level the skip button is still hidden; 1.1 seconds more
            // passes the 20-second mark and it appears.
            s.Run("tap btn_Start", "wait 19");
            Assert.DoesNotContain("btn_SkipLevel", s.Show());
            s.Run("wait 1.1");
            Assert.Contains("btn_SkipLevel [button]", s.Show());
            // Skipping logs the event and shows the SkipLevel rewarded ad. After its completion
            // callback, level 2 is built with 7 actions.
            string log = s.Run("tap btn_SkipLevel");
            Assert.Contains("[event] SkipLevel DisplayAd", log);
            Assert.Contains("[ad] show SkipLevel", log);
            Assert.Contains("onAdImpressed", log);
            Assert.Contains("onAdCompleted", log);
            string screen = s.Show();
            Assert.Contains("lbl_ActionLevel \"Level 2\"", screen);
            Assert.DoesNotContain("btn_SkipLevel", screen);
            Assert.Equal(7, Singleton.Instance.m_SceneBuild.listAction.Count);
        }
    }

    [Fact]
    public void InterstitialFollowsEveryThirdGame()
    {
        using (Session s = new Session())
        {
            // The played-games counter is preset to 2, so the game started next is the one whose
            // result shows the GameEnd interstitial on Next.
            Singleton.Instance.m_GameDataMgr.m_GameTimes = 2;
            s.Run("tap btn_Start");
            // Closing GamePlay and showing a new ResultView reaches the result screen without
            // playing the level.
            Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
            Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
            Assert.Contains("[ad] show GameEnd", s.Run("tap btn_Next"));

            Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
            Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
            // A second result with no new game started in between shows no interstitial on Main.
            Assert.DoesNotContain("[ad] show GameEnd", s.Run("tap btn_Main"));
        }
    }

    [Fact]
    public void ActivityShareAndShakeReachTheDevice()
    {
        using (Session s = new Session())
        {
            AndroidMoble moble = new GameObject("Moble").AddComponent<AndroidMoble>();
            moble.Share("hello");
            moble.Shake(40, 2);
            // The logged share carries a fixed title and content, not the text passed to Share.
            Assert.Contains("[device] share \"this is my title\": this is my content", s.Output);
            Assert.Contains("[device] shake 40 ms, power 2", s.Output);
        }
    }

    [Fact]
    public void AFetchedListWithoutTheGamesProductKeepsTheBuiltInAd()
    {
        using (Session s = new Session())
        {
            GL_WindowAD ad = Singleton.Instance.m_SmallAdMgr.m_WindowAD;
            // The fetched list names only another product, so IsLocalAD stays true and the
            // built-in ad's product name is kept.
            ad.CB_FetchAD("{\"datas\":[{\"identifier\":\"other-ad\",\"productid\":\"other.game\",\"mediaurl\":\"http://game-server.example/other.mp4\"}]}");
            SAD_CB_Info info = null;
            Assert.True(ad.IsLocalAD(ref info));
            Assert.Equal("Mr.Cannon", info.productname);
        }
    }

    [Fact]
    public void AdTestScreenShowsAvailabilityCompletionAndStopsListeningWhenClosed()
    {
        using (Session s = new Session())
        {
            Singleton.Instance.m_UIMgr.Show(ViewName.GM, new SdkView());
            s.Run("tap btn_IsHaveAds");
            Assert.Contains("lbl_Ads \"Ads == True\"", s.Show());
            s.Run("tap btn_ShowAd");
            // ShowAd writes the ad info into the label as JSON, with an empty site and a request
            // time of zero.
            Assert.Contains("lbl_Ads \"{\"adSite\":\"\",\"adReqTime\":0}\"", s.Show());
            string log = s.Run("tap btn_GetAds");
            Assert.Contains("onAdAvailable---{\"adSite\":\"\",\"adReqTime\":0}", log);

            // Sets the label to "Ads == True" and keeps a reference to it, then closes the view
            // and fires DisplayAd. The label keeps its text, so the closed view no longer handles
            // the ad callbacks.
            s.Run("tap btn_IsHaveAds");
            UnityEngine.UI.Text label = GameObject.Find("lbl_Ads").GetComponent<UnityEngine.UI.Text>();
            Singleton.Instance.m_UIMgr.CloseView(ViewName.GM);
            Singleton.Instance.m_GSdk.DisplayAd(string.Empty);
            s.Run("wait 0.1");
            Assert.Equal("Ads == True", label.text);
            Assert.DoesNotContain("lbl_Ads", s.Show());

            Singleton.Instance.m_UIMgr.Show(ViewName.GM, new SdkView());
            // The view's own Close button removes it as well.
            s.Run("tap btn_Close");
            Assert.DoesNotContain("lbl_Ads", s.Show());
        }
    }
}
