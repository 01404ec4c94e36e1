/*
 * Tests the gameplay session: pausing and resuming, paid and ad-paid revives, the revive
 * countdown, and the game-over screen with its rating prompt. Each test starts a run through Run,
 * drives it with Play.Do scripts, and checks the lines Play.Do returns along with UI state,
 * Time.timeScale and the static Data, MenuManager and GameController values. Die causes a death by
 * emptying the health bar, and NoRevivesLeft makes that death end the game. AdThrough routes the
 * game's connection check through either a closed port or LocalProxy, which decides whether the
 * rewarded ad plays. Statics such as GoogleAdsControl.isCheckAds and HttpClient.DefaultProxy are
 * restored in finally blocks so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Gameplay, session side: pause, revive, ad revive and game over, with the rules beneath them.</summary>
public class SessionTests
{
    /// <summary>The game with that hero, nothing spawned but what the test puts there.</summary>
    static void Run(int hero = 0, string prefs = "")
    {
        // Play.Quiet runs after the game starts, for the same hero, so the test begins with
        // nothing spawned.
        Play.Game(hero, prefs);
        Play.Quiet(hero);
    }

    /// <summary>Empties the health bar, as a fatal hit does, and lets the frames run.</summary>
    static List<string> Die(string then = "wait 0.1")
    {
        // Zero fill is what the game treats as a death, so no enemy or hit is needed.
        HearBar.heartBar.vitalityBar.fillAmount = 0;
        return Play.Do(then);
    }

    /// <summary>Marks the revives as used up, so the next death ends the game at once.</summary>
    static void NoRevivesLeft() =>
        typeof(GameController).GetField("numberRevival", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameController.gCtr, 3);

    /// <summary>
    /// Play.Find returns the Button itself, so this reads its current interactable flag rather than
    /// whether the object is active.
    /// </summary>
    static bool Interactable(string button) => Play.Find<Button>(button).interactable;

    /// <summary>A port on this machine that nothing listens on.</summary>
    static int ClosedPort()
    {
        // Port 0 asks the OS for a free port; stopping the listener straight away leaves a port
        // where connections are refused.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// A proxy on 127.0.0.1 that answers every request 200 and records its request line. (An
    /// HttpListener bound to 127.0.0.1 answers 404 itself to a proxied "GET http://google.com/",
    /// since its prefix host does not match, and a wildcard prefix binds every interface.)
    /// </summary>
    sealed class LocalProxy : IDisposable
    {
        /// <summary>
        /// Binds to loopback port 0, so the proxy gets its own free port and is reachable only from
        /// this machine.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> Requests = new List<string>();

        public LocalProxy()
        {
            listener.Start();
            // Serve runs on the thread pool and accepts one client at a time until Dispose stops
            // the listener.
            Task.Run(Serve);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        async Task Serve()
        {
            try
            {
                while (true)
                {
                    using TcpClient client = await listener.AcceptTcpClientAsync();
                    NetworkStream stream = client.GetStream();
                    var head = new StringBuilder();
                    var buffer = new byte[4096];
                    // Keeps reading until the header block's blank line arrives. A zero-byte read
                    // means the peer closed, and the loop stops there.
                    while (!head.ToString().Contains("\r\n\r\n"))
                    {
                        int n = await stream.ReadAsync(buffer, 0, buffer.Length);
                        if (n == 0) break;
                        head.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    }
                    // Only the request line is kept; headers and any body are dropped.
                    lock (Requests) Requests.Add(head.ToString().Split("\r\n")[0]);
                    // The same fixed 200 with body "ok" answers every request. Connection: close,
                    // together with the using on client, ends each connection after one reply.
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    await stream.WriteAsync(answer, 0, answer.Length);
                }
            }
            catch (Exception) { }   // stopped
        }

        /// <summary>
        /// Stopping the listener makes the pending AcceptTcpClientAsync throw, and the catch in
        /// Serve ends the loop.
        /// </summary>
        public void Dispose() => listener.Stop();
    }

    /// <summary>Presses ShowRewardedAd with WWW's requests sent to that port, and plays 2 s on (frames at real pace while it waits).</summary>
    static List<string> AdThrough(int port)
    {
        // The default proxy is process-wide, so it is saved here and restored in finally. Without
        // that, later tests would keep sending requests to a closed or disposed port.
        IWebProxy saved = HttpClient.DefaultProxy;
        try
        {
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            // Two seconds gives the connection check time to fail or succeed before the test
            // inspects the panels.
            return Play.Do("click ShowRewardedAd\nwait 2");
        }
        finally
        {
            HttpClient.DefaultProxy = saved;
        }
    }

    // Pause
    [Fact]
    public void PauseByButtonEscapeHomeMenuKeyOrLeavingTheAppThenResumePlaysOn()
    {
        Run();
        // The last entry, "pause", stands for the app losing focus. Each way of pausing must show
        // the banner ad and the pause panel.
        foreach (string how in new[] { "click ButtonPause", "key escape", "key home", "key menu", "pause" })
        {
            Assert.Contains("ads: banner shown", Play.Do(how));
            Assert.True(Play.Active("panelPause"), how);
            float score = Data.score;
            // At timeScale 0 the score must not move during this half second.
            Play.Do("wait 0.5");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(score, Data.score);
            // Two seconds covers the 1.5 s resume countdown plus play time, so the score must have
            // grown.
            Play.Do("click ButtonResume\nwait 2");
            Assert.False(Play.Active("panelPause"));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Data.score > score, how);
        }
    }

    [Theory]
    [InlineData(5)]    // playing: pauses
    [InlineData(6)]    // paused: resumes
    [InlineData(7)]    // game over: back to the menu
    [InlineData(10)]   // revive offer: nothing
    public void EscapeDoesWhatStatusGameSays(int status)
    {
        Run();
        // Only statusGame is forced, so each case tests Escape's branch for that state and nothing
        // else.
        MenuManager.statusGame = status;
        List<string> said = Play.Do("key escape");
        Assert.Equal(status == 5, Play.Active("panelPause"));
        Assert.Equal(status == 6, Play.Find<Text>("txtTimerResume")?.enabled == true);
        Assert.Equal(status == 7, said.Contains("scene: LoadingScene"));
        // Status 6 starts the resume countdown, which runs at 0.001. Statuses 7 and 10 leave time
        // at 1.
        Assert.Equal(status == 5 ? 0f : status == 6 ? 0.001f : 1f, Time.timeScale);
    }

    [Fact]
    public void ResumeCountsThreeTwoOneAlmostFrozenThenPlaysOn()
    {
        Run();
        // The resume countdown starts at once, and the pause panel is already gone.
        Play.Do("click ButtonPause\nclick ButtonResume");
        Text timer = Play.Find<Text>("txtTimerResume");
        Assert.False(Play.Active("panelPause"));
        Assert.Equal(0.001f, Time.timeScale);
        float score = Data.score;
        var seen = new List<string>();
        // Waits of 0.25, 0.5 and 0.5 sample the timer in the middle of each half-second step.
        foreach (string wait in new[] { "wait 0.25", "wait 0.5", "wait 0.5" })
        {
            Play.Do(wait);
            Assert.True(timer.enabled);
            seen.Add(timer.text);
        }
        Assert.Equal(new[] { "3", "2", "1" }, seen);   // 0.0005 s scaled at 0.001: half a second each
        Assert.Equal(score, Data.score);
        // At 1.75 + 0.5 = 2.25 s the countdown has finished.
        Assert.Contains("analytics: Resume Game", Play.Do("wait 0.5"));
        Assert.False(timer.enabled);
        Assert.Equal(1f, Time.timeScale);
        score = Data.score;
        Play.Do("wait 0.5");
        // After resuming, the score grows about 3 per half second, checked to one decimal place.
        Assert.Equal(3, Data.score - score, 1);
    }

    [Theory]
    [InlineData("ButtonMenu", "LoadingScene")]
    [InlineData("ButtonRetry", Scenes.Gameplay)]
    public void FromPauseMenuAndRetryLoadTheirScene(string button, string scene)
    {
        Run();
        // Setting this stands in for an item bought before the run; leaving the run must clear it.
        PanelItem.isItem3 = true;
        GameController game = GameController.gCtr;
        List<string> said = Play.Do("wait 1\nclick ButtonPause\nclick " + button + "\nwait 0.1");
        Assert.Contains("scene: " + scene, said);
        Assert.False(PanelItem.isItem3);   // bought items last one run
        Assert.False(Play.Active("panelPause"));
        if (scene == "LoadingScene")
            Assert.Contains("scene: MainMenu", Play.Do("wait 3.1"));
        else
        {
            // Retry reloads Gameplay, so a new GameController replaces the old one.
            Assert.NotSame(game, GameController.gCtr);
            Assert.Equal(1f, Time.timeScale);
            // A score of 0.1 to 0.6 shows the new run started from zero rather than carrying on
            // from the old run's second of play.
            Assert.InRange(Data.score, 0.1f, 0.6f);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LeavingTheAppPausesUnlessAnAdIsShowing(bool adShowing)
    {
        Run();
        try
        {
            // isCheckAds stands for an ad being on screen. It is static, so finally resets it for
            // other tests.
            GoogleAdsControl.isCheckAds = adShowing;
            Play.Do("pause\nwait 0.1");
            Assert.Equal(!adShowing, Play.Active("panelPause"));
            Assert.Equal(adShowing ? 1f : 0f, Time.timeScale);
        }
        finally
        {
            GoogleAdsControl.isCheckAds = false;
        }
    }

    // Revive
    [Fact]
    public void EmptyBarOffersARevivePayingRevivesAndPlayGoesOn()
    {
        // Starts the run with 1000 coins in the wallet.
        Run(0, "AllCoin=1000");
        Die();
        string screen = Play.Do("show").Single();
        Assert.Contains("text txtCoinSaveMe: 50", screen);
        Assert.Contains("text txtAllCoinSvM: 1000", screen);
        // 400 minus 6 frames in the 0.1 s wait gives 394, so frames run at 60 a second.
        Assert.Contains("slider slideSaveMe: 394", screen);   // 6 frames of the countdown
        Play.Do("click ButtonSaveMe\nwait 3");
        Assert.False(Play.Active("panelSaveMe"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Data.isGameOver);
        // The first revive costs 50, so 1000 - 50 = 950.
        Assert.Equal(950, Data.allCoin);
        float score = Data.score;
        Play.Do("wait 0.5");
        Assert.True(Data.score > score);
    }

    [Fact]
    public void EachReviveCostsMoreAndTheFourthDeathEndsTheGame()
    {
        Run(0, "AllCoin=2000");
        // Prices rise 50, 300, 500, so the three revives take 850 of the 2000 coins.
        foreach (string price in new[] { "50", "300", "500" })
        {
            Die();
            Assert.True(Play.Active("panelSaveMe"));
            Assert.Equal(10, MenuManager.statusGame);
            Assert.Equal(price, Play.Text("txtCoinSaveMe"));
            int wallet = Data.allCoin - int.Parse(price);   // the price shown
            Play.Do("click ButtonSaveMe");
            Assert.Equal(wallet, Data.allCoin);
            Assert.Equal(wallet, PlayerPrefs.GetInt("AllCoin"));
            Assert.Equal(wallet.ToString(), GameController.gCtr.txtAllCoinSvM.text);
            Assert.False(Play.Active("panelSaveMe"));
            // Hero 0 comes back with 0.59 health.
            Assert.Equal(0.59f, HearBar.heartBar.vitalityBar.fillAmount);
            // Three seconds lets the revive sequence finish before the next death.
            Play.Do("wait 3");
        }
        // The fourth death skips the offer and sets statusGame 7, game over.
        Die();
        Assert.False(Play.Active("panelSaveMe"));
        Assert.True(Play.Active("panelGameOver"));
        Assert.Equal(7, MenuManager.statusGame);
    }

    [Fact]
    public void EscapeDoesNothingWhileTheHeroRevivesThenPausesAgain()
    {
        Run(0, "AllCoin=1000");
        // The Escape press lands 0.2 s into the revive and must not pause.
        Die("wait 0.1\nclick ButtonSaveMe\nwait 0.2\nkey escape");
        Assert.False(Play.Active("panelPause"));
        Play.Do("wait 3\nkey escape");
        Assert.True(Play.Active("panelPause"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TooFewCoinsSaysNotEnoughAndKeepsTheOffer()
    {
        Run(0, "AllCoin=49");
        // 49 coins is one short of the first price of 50.
        Die("wait 0.1\nclick ButtonSaveMe\nwait 0.1");
        Assert.True(Play.Active("txtNotEnough"));
        Assert.Equal("Not Enough", Play.Text("txtCheckIE"));
        Assert.Equal(49, Data.allCoin);
        Assert.True(Play.Active("panelSaveMe"));
        // The offer stays open with time frozen, so the player can still pay by ad or let the
        // countdown run out.
        Assert.Equal(0f, Time.timeScale);
    }

    [Theory]
    [InlineData(0, "Hero1", 0.59f, "DieBoss")]
    [InlineData(1, "Hero2", 0.89f, "explosion")]
    [InlineData(2, "Hero3", 0.79f, "DieBoss")]
    public void PaidReviveSlowsTimeJumpsKillsAllAndGivesTheButtonsBack(int hero, string name, float health, string sound)
    {
        Run(hero, "AllCoin=1000");
        // Keeps the hero's Transform so its height can be compared during the jump.
        Transform body = Play.Find<Transform>(name);
        Die();
        Assert.False(Interactable("Slash"));
        Play.Do("click ButtonSaveMe");
        // Revived health depends on the hero: 0.59, 0.89 or 0.79.
        Assert.Equal(health, HearBar.heartBar.vitalityBar.fillAmount);
        Play.Do("wait 0.55");   // Revival plays 0.5 s, then AfferSVMe
        // The post-revive slow motion runs at 0.3.
        Assert.Equal(0.3f, Time.timeScale);
        float y = body.position.y;
        Play.Do("wait 0.3");
        Assert.True(body.position.y > y + 0.3f, "jumps");
        Assert.True(Play.Active("SpecialKillAll(Clone)"));
        // An enemy placed while the kill-all wave is active must be killed, which shows up as the
        // one kill below.
        Play.Put(Play.Spawnable.First(p => p.GetComponent<EnemySP1>() != null), 0);
        Assert.False(Interactable("Throw"));
        // After 1.5 s the wave is over: the hero's sound plays, time is back to 1, and every skill
        // button works again.
        List<string> said = Play.Do("wait 1.5");
        Assert.Contains("sound: " + sound, said);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(new[] { "Slash", "Throw", "Special", "Transfigure" }.All(Interactable));
        Assert.Equal(1, Data.killNumber);   // the wave took the enemy
    }

    [Fact]
    public void ReviveCountdownOf400FramesRunsOutIntoGameOver()
    {
        Run();
        Die("wait 1");
        // One second at 60 frames a second takes 60 from 400, leaving 340.
        Assert.Equal(340f, Play.Find<Slider>("slideSaveMe").value);   // 1 a frame
        // At 6.6 s, 396 frames have passed and the offer is still up. The next 0.1 s passes 400
        // and ends the game with an interstitial ad.
        Play.Do("wait 5.6");
        Assert.True(Play.Active("panelSaveMe"));
        Assert.Contains("ads: interstitial", Play.Do("wait 0.1"));
        Assert.False(Play.Active("panelSaveMe"));
        Assert.True(Play.Active("panelGameOver"));
    }

    // Ad revive
    [Fact]
    public void AdReviveSaysSoWithoutAConnectionAndWithOnePlaysTheAdAndRevives()
    {
        Run();
        Die();
        // Through a closed port the connection check fails, so no rewarded video plays and the
        // error text is shown instead.
        Assert.DoesNotContain("ads: rewardedVideo", AdThrough(ClosedPort()));
        Assert.Equal("Internet connection not found", Play.Text("txtCheckIE"));
        Assert.True(Play.Active("txtNotEnough"));
        Assert.True(Play.Active("panelSaveMe"));

        using var proxy = new LocalProxy();
        Assert.Contains("ads: rewardedVideo", AdThrough(proxy.Port));
        // The single recorded request shows the check went through LocalProxy. Its 200 answer is
        // what lets the ad play.
        Assert.Equal(new[] { "GET http://google.com/ HTTP/1.1" }, proxy.Requests);   // it went to this machine
        Assert.False(Play.Active("panelSaveMe"));
        Play.Do("wait 3");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Data.isGameOver);
    }

    [Fact]
    public void AdReviveIsFreeButUsesUpARevive()
    {
        Run(0, "AllCoin=1000");
        Die();
        using var proxy = new LocalProxy();
        AdThrough(proxy.Port);
        // The ad having ended is seen as isCheckAds back to false.
        Assert.False(GoogleAdsControl.isCheckAds);   // the ad is over: leaving the app pauses again
        // Paying by ad leaves the wallet and the saved AllCoin untouched.
        Assert.Equal(1000, Data.allCoin);
        Assert.Equal(1000, PlayerPrefs.GetInt("AllCoin"));
        Assert.Equal(0.59f, HearBar.heartBar.vitalityBar.fillAmount);
        Play.Do("wait 3");
        Die();
        // The ad revive still counts as one of the three revives, so the next offer asks for the
        // second price of 300.
        Assert.Equal("300", Play.Text("txtCoinSaveMe"));   // the second revive's price
    }

    // Game over
    [Fact]
    public void GameOverShowsTheRunEachTimeWithAnAdAndAsksForARatingOnTheFifth()
    {
        Run();
        for (int round = 1; round <= 5; round++)
        {
            // Set again before each death, since Retry builds a new GameController.
            NoRevivesLeft();
            List<string> said = Die();
            // Each game over sends exactly one interstitial.
            Assert.Single(said, "ads: interstitial");
            Assert.True(Play.Active("panelGameOver"));
            Assert.Equal(round == 5, Play.Active("panelRate"));
            if (round == 5) break;
            Assert.Contains("scene: " + Scenes.Gameplay, Play.Do("click ButtonRetry\nwait 0.5"));
            Assert.False(Play.Active("panelGameOver"));
        }
        // Yes on the rating prompt opens an https link.
        Assert.Contains(Play.Do("click ButtonYesRateGame"), l => l.StartsWith("url: https://"));
        Assert.Contains("scene: LoadingScene", Play.Do("click ButtonMenu\nwait 0.1"));
    }

    [Theory]
    [InlineData(5, "123")]     // beaten: saved
    [InlineData(200, "200")]   // not beaten: kept
    public void GameOverShowsKillsCoinsScoreWalletBestAndSavesTotals(int best, string shownBest)
    {
        Run(0, "AllCoin=700\nBestScore=" + best);
        // Sets the run's figures directly so the game-over texts and saved totals can be checked
        // exactly.
        Data.score = 123;
        Data.coin = 7;
        Data.killNumber = 3;
        Data.allKillNumber = 42;
        Data.allKillKiemsy = 11;
        Data.allKillCungthu = 5;
        NoRevivesLeft();
        Die();
        // The wallet still reads 700 after a run that collected 7 coins.
        Assert.Equal(new[] { "3", "7", "123", "700", shownBest },
            new[] { "txtKillOver", "txtCoinOver", "txtScoreOver", "txtAllCoin", "txtBestScore" }.Select(Play.Text));
        // A best score of 5 is beaten by 123 and saved; a best of 200 is kept.
        Assert.Equal(int.Parse(shownBest), PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(700, PlayerPrefs.GetInt("AllCoin"));
        Assert.Equal(42, PlayerPrefs.GetInt("AllKillNumber"));
        Assert.Equal(11, PlayerPrefs.GetInt("AllKillKiemsy"));
        Assert.Equal(5, PlayerPrefs.GetInt("AllKillCungthu"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Theory]
    [InlineData("ButtonYesRateGame", true)]
    [InlineData("ButtonNoRateGame", false)]
    public void RatePromptYesOpensTheStoreNoClosesAndItComesOnlyOnce(string button, bool opens)
    {
        Run();
        // Four earlier game overs, so this death is the fifth and brings the prompt.
        PanelGameOver.nuberRate = 4;   // four game overs already
        NoRevivesLeft();
        Die();
        Assert.True(Play.Active("panelRate"));
        Assert.Equal(opens, Play.Do("click " + button).Any(l => l.StartsWith("url: ")));
        Assert.False(Play.Active("panelRate"));
        // After either answer, the next game over must not show the prompt again.
        Play.Do("click ButtonRetry\nwait 0.5");
        NoRevivesLeft();
        Die();
        Assert.True(Play.Active("panelGameOver"));
        Assert.False(Play.Active("panelRate"));
    }
}
