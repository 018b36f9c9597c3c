/*
 * These tests launch the lobby on fresh prefs and tap the Menu, MainCamera and Shop objects. They
 * check which menus are active, the label texts, the toggle sprites and the prefs read through
 * ObscuredPrefs. Relaunch saves the prefs and starts the program again on the same data. This
 * shows that coins, the free-coins stamp, sound, shadows and language survive a restart, and that
 * ClearPrefs brings back the defaults. Tests that change the culture or the console output always
 * restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

// The lobby: menus, free coins, settings, language, clear progress.
public class LobbyTests
{
    /// <summary>
    /// Every menu the Menu object can switch between; the tests check exactly which of them are
    /// active.
    /// </summary>
    static readonly string[] Menus = { "MainMenu", "SettingsMenu", "LanguageMenu", "ShopMenu", "AboutMenu" };

    static void Tap(string obj, string method, string arg = null)
    {
        // A tap that Program.Tap reports as failed fails the test at once.
        Assert.True(Program.Tap(obj, method, arg));
    }

    // The player starts again on the same prefs folder.
    static void Relaunch()
    {
        // Saving before Host.Reset makes sure this run's values are in the folder that the next
        // Program.Start reads.
        PlayerPrefs.Save();
        Host.Reset();
        Program.Start();
        Host.Run(0.5f);
    }

    /// <summary>
    /// The sprite's name shows the state of a settings toggle, for example soundOn or soundOff.
    /// </summary>
    static Sprite Sprite(string image) { return Play.Find(image).GetComponent<Image>().sprite; }

    [Fact]
    public void MenusSwitchHideTheScoreInTheShopAndLeadToTheCharacterScreen()
    {
        Play.Launch();
        Tap("Menu", "MenuActivate", "SettingsMenu");
        // FindAll keeps the order of Menus, so the test requires exactly one active menu.
        Assert.Equal(new[] { "SettingsMenu" }, Array.FindAll(Menus, m => Play.Find(m) != null));
        Assert.Equal("Sound", Play.Text("Sound"));
        Tap("Menu", "MenuActivate", "ShopMenu");
        Assert.Equal(new[] { "ShopMenu" }, Array.FindAll(Menus, m => Play.Find(m) != null));
        // Opening the shop disables the ScoreTitle text.
        Assert.False(Play.Find("ScoreTitle").GetComponent<Text>().enabled);

        // A name no menu has: every menu hides, the score shows again, nothing breaks.
        Tap("Menu", "MenuActivate", "NoSuchMenu");
        Assert.Empty(Array.FindAll(Menus, m => Play.Find(m) != null));
        Assert.True(Play.Find("ScoreTitle").GetComponent<Text>().enabled);
        Tap("Menu", "ShowMainMenu");
        Assert.Equal("Play", Play.Text("Play"));

        Tap("Menu", "ChangeFlight");
        Host.Run(0.5f);
        // ChangeFlight loads scene 2 within half a second.
        Assert.Equal(2, Host.scene);
        Assert.NotNull(Play.Find("ChangeCharacter"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FreeCoinsPayOnceThenTheButtonWaitsTwelveHoursAcrossLaunches()
    {
        Play.Launch();
        Assert.NotNull(Play.Find("FreeCoinsButton"));
        Assert.Null(Play.Find("RemainTimer"));

        Tap("Menu", "ShowBanner");
        Host.Run(0.1f);
        // ShowBanner in the lobby pays 20 free coins within 0.1 seconds of game time.
        Assert.Equal("20", Play.Text("Money"));
        Assert.Equal(20, ObscuredPrefs.GetInt("Parm1"));
        Assert.Null(Play.Find("FreeCoinsButton"));
        // The wait starts at the full twelve hours.
        Assert.Equal("Remain: 12:00:00", Play.Text("RemainTimer"));

        // The stamp keeps minutes only, so a relaunch reads at most a minute less.
        Relaunch();
        Assert.Equal("20", Play.Text("Money"));
        Assert.Null(Play.Find("FreeCoinsButton"));
        Assert.Matches(@"^Remain: (12:00:00|11:59:\d+)$", Play.Text("RemainTimer"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnOldStampShowsTheButtonAgainAndABadStampRestartsTheWait()
    {
        Play.Launch();
        Tap("Menu", "ShowBanner");
        // Writing a stamp twelve hours in the past, in the stamp's own invariant format, puts the
        // wait at its end.
        ObscuredPrefs.SetString("Parm5", DateTime.Now.AddHours(-12).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
        // Returning to the main menu reads the stamp again and brings back the free-coins button.
        Tap("Menu", "ShowMainMenu");
        Assert.NotNull(Play.Find("FreeCoinsButton"));
        Assert.Null(Play.Find("RemainTimer"));

        // A device whose time separator is "." still reads its own stamp back when the wait is over.
        CultureInfo culture = CultureInfo.CurrentCulture, dots = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        dots.DateTimeFormat.TimeSeparator = ".";
        CultureInfo.CurrentCulture = dots;
        try
        {
            Tap("Menu", "ShowBanner");
            // With hourToWait at 0 the wait is over at once, so the button shows again only if the
            // stamp written under the "." culture parses back.
            Play.Find("Menu").GetComponent<MenuScript>().hourToWait = 0;
            Tap("Menu", "ShowMainMenu");
        }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.NotNull(Play.Find("FreeCoinsButton"));

        // A stamp that cannot be parsed makes the relaunch hide the button, start a new
        // twelve-hour wait and write a fresh stamp in the invariant format.
        ObscuredPrefs.SetString("Parm5", "not a date");
        Relaunch();
        Assert.Null(Play.Find("FreeCoinsButton"));
        Assert.Equal("Remain: 12:00:00", Play.Text("RemainTimer"));
        Assert.True(DateTime.TryParseExact(ObscuredPrefs.GetString("Parm5"), "yyyy-MM-dd HH:mm",
            CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime _));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithNoAdUnitTheInterstitialFailsAndNoCoinsArePaid()
    {
        List<string> logs = new List<string>();
        Action<string> output = Host.Output;
        Host.Output = logs.Add;
        try
        {
            // These are the steps of Play.Launch done by hand, without a seed, so the ad unit id
            // can be emptied after scene 0 loads and before any frame runs.
            Host.Reset();
            Host.PrefsFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "grid-runner-tests", System.IO.Path.GetRandomFileName());
            Scenes.Register();
            Host.LoadScene(0);
            GameObject.FindGameObjectWithTag("StartGame").GetComponent<AdMobScript>().adUnitId = "";
            Host.Run(0.5f);
            Tap("Menu", "ShowBanner");
            Host.Run(0.1f);
        }
        finally { Host.Output = output; }
        // With no ad unit the interstitial reports its failure in the log, and the money stays at
        // 0.
        Assert.Contains("Interstitial failed to load: No ad unit id", logs);
        Assert.Equal("0", Play.Text("Money"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SoundAndShadowsToggleShowTheirSpritesAndPersistIntoTheGame()
    {
        Play.Launch();
        AudioSource bgm = Play.Main.bgmSource;
        Assert.False(AudioListener.pause);
        Assert.False(bgm.mute);
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);
        Assert.Equal(LightShadows.Hard, Play.Find("Sun").GetComponent<Light>().shadows);

        Tap("Menu", "MenuActivate", "SettingsMenu");
        Assert.Equal("soundOn", Sprite("SoundImage").name);
        Assert.Equal("shadowOn", Sprite("ShadowImage").name);
        // The call toggles whatever its argument: a second SetSound with "false" further down
        // turns the sound back on.
        Tap("MainCamera", "SetSound", "false");
        Tap("MainCamera", "SetShadows", "false");
        Assert.True(AudioListener.pause);
        Assert.Equal("soundOff", Sprite("SoundImage").name);
        Assert.Equal(LightShadows.None, Play.Find("Sun").GetComponent<Light>().shadows);
        Assert.Equal("shadowOff", Sprite("ShadowImage").name);

        // After the scene reloads, the stored settings pause the listener, mute the music and
        // camera audio, and turn the sun's shadows off.
        Tap("Menu", "RestartLevel");
        Host.Run(0.5f);
        Assert.True(AudioListener.pause);
        Assert.True(Play.Main.bgmSource.mute);
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.Equal(LightShadows.None, Play.Find("Sun").GetComponent<Light>().shadows);

        Tap("Menu", "MenuActivate", "SettingsMenu");
        Tap("MainCamera", "SetSound", "false");
        Assert.False(AudioListener.pause);
        Assert.Equal("soundOn", Sprite("SoundImage").name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LanguageSwitchReloadsAndTextsTimerAndShopNamesFollow()
    {
        Play.Launch();
        Tap("Menu", "ShowBanner");
        Tap("Menu", "MenuActivate", "SettingsMenu");
        // SetLanguage stores the choice under Language and reloads scene 1, after which the menu
        // label, timer prefix and shop names use the Russian texts.
        Tap("MainCamera", "SetLanguage", "Russian");
        Host.Run(0.5f);
        Assert.Equal(1, Host.scene);
        Assert.Equal("Russian", ObscuredPrefs.GetString("Language"));
        Assert.Equal("Играть", Play.Text("Play"));
        Assert.StartsWith("Осталось: ", Play.Text("RemainTimer"));
        Tap("Menu", "MenuActivate", "ShopMenu");
        // ActivateShop with "true" opens the character shop, so the CharacterName label is
        // present.
        Tap("Shop", "ActivateShop", "true");
        Assert.Equal("Робоморфер", Play.Text("CharacterName"));

        // A language with no file keeps the scene's own texts and the key "Remain".
        Tap("Menu", "MenuActivate", "SettingsMenu");
        Tap("MainCamera", "SetLanguage", "French");
        Host.Run(0.5f);
        Assert.Equal("Play", Play.Text("Play"));
        Assert.StartsWith("Remain: ", Play.Text("RemainTimer"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClearProgressForgetsCoinsScoreOwnershipAndSettings()
    {
        Play.Launch();
        Tap("Menu", "ShowBanner");
        Host.Run(0.1f);
        // Progress of every kind is set up: best score 15, Character3 owned, shadows and sound
        // off, and Russian as the language.
        ObscuredPrefs.SetString("Parm2", "15");
        ObscuredPrefs.SetInt("Character3", 1);
        Tap("MainCamera", "SetShadows", "false");
        Tap("MainCamera", "SetSound", "false");
        Tap("MainCamera", "SetLanguage", "Russian");
        Host.Run(0.5f);

        // ClearPrefs reloads scene 1 with default coins, top score, ownership, texts, free-coins
        // button, sound and shadows.
        Tap("Menu", "ClearPrefs");
        Host.Run(0.5f);
        Assert.Equal(1, Host.scene);
        Assert.Equal("0", Play.Text("Money"));
        Assert.Equal("Top: 0", Play.Text("TopScoreLabel"));
        Assert.False(ObscuredPrefs.HasKey("Character3"));
        Assert.Equal("Play", Play.Text("Play"));
        Assert.NotNull(Play.Find("FreeCoinsButton"));
        Assert.Null(Play.Find("RemainTimer"));
        Assert.False(AudioListener.pause);
        Assert.Equal(LightShadows.Hard, Play.Find("Sun").GetComponent<Light>().shadows);
        Assert.Empty(Host.Errors);
    }
}
