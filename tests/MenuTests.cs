/*
 * Covers the loading scene and main menu: the loading slider and the switch after three seconds,
 * the first-run defaults written to saved prefs, saved values overriding them, panels closing with
 * their buttons and Escape, the exit prompt and rate link, and the two-second delayed start of
 * play. Each test begins with Play.Start or Play.Menu, which reset static script state and write a
 * fresh prefs file, so nothing carries over between tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingFillsTheSliderThenOpensTheMenuAfterThreeSeconds()
    {
        Play.Start();
        Play.Do("wait 1.5");
        // At 1.5 s the slider reads about 1.5, so it grows by one unit a second until the switch.
        Assert.InRange(Play.Find<Slider>("slLoading").value, 1.4f, 1.6f);
        Assert.Equal("LoadingScene", Application.loadedLevelName);
        Assert.Contains("scene: MainMenu", Play.Do("wait 1.6"));
    }

    [Fact]
    public void FirstRunSeedsTheSavedValuesAndTheCoinTextFollowsTheWallet()
    {
        Play.Menu();
        // With an empty prefs file, AllCoin is seeded with 1000 and AllKillBoss3 is created.
        Assert.Equal(1000, PlayerPrefs.GetInt("AllCoin"));
        Assert.True(PlayerPrefs.HasKey("AllKillBoss3"));
        Assert.Equal("1000", Play.Text("txtCoinMenu"));
        Assert.Contains("ads: banner shown", Play.Lines);
        // The menu coin text follows Data.allCoin, and a change shows within 0.1 s.
        Data.allCoin = 7;
        Play.Do("wait 0.1");
        Assert.Equal("7", Play.Text("txtCoinMenu"));
    }

    [Fact]
    public void SavedValuesWinOverTheDefaults()
    {
        // The prefs text holds one key=value pair per line.
        Play.Menu("AllCoin=4321\nAllKillNumber=12\nAllKillBoss2=3\nselectChar=2\n");
        Assert.Equal(4321, Data.allCoin);
        Assert.Equal(12, Data.allKillNumber);
        Assert.Equal(3, Data.allKillBoss2);
        Assert.Equal(2, Panelshop.selectChar);
    }

    [Fact]
    public void PanelsOpenAndCloseWithTheirButtonsAndEscape()
    {
        Play.Menu();
        foreach (var (open, back, panel) in new[] { ("ButtonSetting", "ButtonBackSetting", "panelSetting"), ("ButtonAchievement", "ButtonBackAchievement", "panelAchievement"), ("ButtonShop", "ButtonBackShop", "panelShop"), ("ButtonTouchToScreen", "ButtonBackItem", "panelItem") })
        {
            Play.Do("click " + open);
            Assert.True(Play.Active(panel));
            Play.Do("key escape");
            Assert.False(Play.Active(panel));
            // Escape closes the panel and leaves statusGame at 0.
            Assert.Equal(0, MenuManager.statusGame);
            Play.Do("click " + open + "\nclick " + back);
            Assert.False(Play.Active(panel));
        }
        // Escape over the IAP panel opens the exit prompt and leaves the IAP panel up; after the
        // IAP back button and another Escape, neither remains.
        Play.Do("click ButtonIAP\nkey escape");
        Assert.True(Play.Active("panelIAP"));
        Assert.True(Play.Active("panelExit"));
        Play.Do("click ButtonBackIAP\nkey escape");
        Assert.False(Play.Active("panelIAP"));
        Assert.False(Play.Active("panelExit"));
    }

    [Fact]
    public void ExitPromptNoClosesYesQuitsAndRateOpensTheStorePage()
    {
        Play.Menu();
        Play.Do("key escape\nclick NoExit");
        Assert.False(Play.Active("panelExit"));
        // The rate button prints a url line with an https address.
        Assert.Contains(Play.Do("click ButtonRate"), l => l.StartsWith("url: https://"));
        Assert.Contains("quit", Play.Do("key escape\nclick YesExit"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlayShowsTheDelayPanelAndLoadsTheGameTwoSecondsLater()
    {
        Play.Menu();
        // Play from the item panel replaces it with the delay panel and hides the particles; the
        // scene is still MainMenu at 1.9 s and has changed by 2.1 s.
        Play.Do("click ButtonTouchToScreen\nclick ButtonPlay\nwait 0.1");
        Assert.True(Play.Active("panelDelayStart"));
        Assert.False(Play.Active("particles"));
        Assert.False(Play.Active("panelItem"));
        Play.Do("wait 1.8");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Play.Do("wait 0.2");
        Assert.NotEqual("MainMenu", Application.loadedLevelName);
    }
}
