/*
 * Drives the game's shop, character screen, prize draw and coin packs through UI taps, then checks
 * screen texts, saved prefs, spawned objects and logged errors. Each test starts with Play.Launch
 * and then sets its own coins and prefs. The helpers read shared scene state from Host.Objects,
 * and Host.Run or Host.Frame lets the game react before the asserts. Paid turns on successful
 * purchases only for the code passed to it, so every other tap models an unpaid purchase.
 */
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

// The shop, the character screen, the prize draw and the in-app coin packs.
public class ShopTests
{
    /// <summary>
    /// Adds coins through the MoneyHandler on the Money object, so the shown and saved totals
    /// change the same way they do in play.
    /// </summary>
    static void Coins(int n) { Play.Find("Money").GetComponent<MoneyHandler>().IncreaseMoney(n); }

    // The shop shows its preview at ShopCharactersRespawn (y 50); the player stands on the ground.
    static GameObject Clone(string tag, bool preview = true)
    {
        // Matches instantiated copies by their "(Clone)" name and by an exact y of 50, and returns
        // the first hit. Null means no such copy is at that height, which the Null asserts rely
        // on.
        foreach (GameObject go in Host.Objects)
            if (go.name == tag + "(Clone)" && (go.transform.position.y == 50) == preview) return go;
        return null;
    }

    static bool Silhouette(string tag)
    {
        // Throws if no preview clone exists, so call it only while a preview is expected; true
        // means the character is shown as unowned.
        Material m = Clone(tag).GetComponentInChildren<Renderer>().sharedMaterial;
        return m != null && m.name == "Silhouette";
    }

    static void Load(string scene)
    {
        // The 0.2 seconds of run time let the new scene's start code finish before any assert
        // reads it.
        Application.LoadLevel(scene);
        Host.Run(0.2f);
    }

    // The results window, as a game's end opens it (a best score already saved).
    static void Results(int coins)
    {
        // Saves a best score first, then adds the coins and opens the window, and runs one frame
        // so the window's enable code fills its labels.
        ObscuredPrefs.SetString("Parm2", "15");
        Coins(coins);
        Play.Main.resultWindow.SetActive(true);
        Host.Frame();
    }

    static void Paid(System.Action purchase)
    {
        // The finally resets the flag even if the tap throws, so later purchases in the test stay
        // unpaid.
        UnityPurchasing.StandInPays = true;
        try { purchase(); } finally { UnityPurchasing.StandInPays = false; }
    }

    [Fact]
    public void ShopPreviewsBuysAndStartsLevelWithTheShownCharacter()
    {
        Play.Launch();
        Coins(500);
        Program.Tap("Menu", "MenuActivate", "ShopMenu");
        Program.Tap("Shop", "ActivateShop", "true");
        Assert.Equal("Robomorpher", Play.Text("CharacterName"));
        Assert.NotNull(Play.Find("SelectButton"));
        Assert.Null(Play.Find("BuyButton"));
        Assert.False(Silhouette("Robomorpher"));
        // Opening the shop turns off the main camera and pauses audio; the next test checks that
        // closing undoes both.
        Assert.False(Camera.main.enabled);
        Assert.NotNull(Play.Find("ShopCamera"));
        Assert.True(AudioListener.pause);

        Program.Tap("Shop", "SelectCharacter", "Tank");
        Assert.Null(Clone("Robomorpher"));
        Assert.Equal("Tank", Play.Text("CharacterName"));
        Assert.Equal("200", Play.Text("CharacterPrice"));
        Assert.True(Silhouette("Tank"));
        Assert.NotNull(Play.Find("BuyButton"));

        // 500 coins minus the 200 price leaves 300, shown and saved as Parm1, and the owned record
        // in Parm3 turns the preview from a silhouette to full colour.
        Program.Tap("Shop", "ByCharacter");
        Assert.Equal("300", Play.Text("Money"));
        Assert.Equal(300, ObscuredPrefs.GetInt("Parm1"));
        Assert.Contains("&Tank?.----&", ObscuredPrefs.GetString("Parm3"));
        Assert.NotNull(Play.Find("SelectButton"));
        Assert.False(Silhouette("Tank"));
        Assert.Equal(100, ((SignInStandIn)Social.Active).achievements["achievement-collector"]);

        // Starting keeps the 300 coins and spawns only the shown Tank on the ground, not the
        // default Robomorpher.
        Program.Tap("Shop", "StartLevel");
        Host.Run(0.2f);
        Assert.Equal("Tank", ObscuredPrefs.GetString("Parm4"));
        Assert.Equal("300", Play.Text("Money"));
        Assert.NotNull(Clone("Tank", false));
        Assert.Null(Clone("Robomorpher", false));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShopWithTooFewCoinsBuysNothingAndClosingRestoresCameraAndSound()
    {
        Play.Launch();
        Coins(150);
        Program.Tap("Menu", "MenuActivate", "ShopMenu");
        Program.Tap("Shop", "ActivateShop", "true");
        Program.Tap("Shop", "SelectCharacter", "Tank");
        // 150 is below the 200 price, so the coins, the owned record, the buy button and the
        // achievements all stay unchanged.
        Program.Tap("Shop", "ByCharacter");
        Assert.Equal("150", Play.Text("Money"));
        Assert.DoesNotContain("Tank?.----", ObscuredPrefs.GetString("Parm3"));
        Assert.NotNull(Play.Find("BuyButton"));
        Assert.Empty(((SignInStandIn)Social.Active).achievements);

        // Closing removes the preview clone along with the shop camera.
        Program.Tap("Shop", "ActivateShop", "false");
        Assert.Null(Clone("Tank"));
        Assert.True(Camera.main.enabled);
        Assert.Null(Play.Find("ShopCamera"));
        Assert.False(AudioListener.pause);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CharacterScreenShowsLabelsAndSelectReturnsToTheLobbyWithIt()
    {
        Play.Launch();
        // At level 2, owned character 3 shows its bonus with no requirement, while owned character
        // 9 still needs level 3 and gets no select button. Unowned 1 and 10 carry the [363636FF]
        // prefix.
        ObscuredPrefs.SetInt("CharacterLevel", 2);
        ObscuredPrefs.SetInt("Character3", 1);
        ObscuredPrefs.SetInt("Character9", 1);
        Load("ChangeFlight");
        Assert.Equal("2", Play.Text("CurrentLevel"));
        Assert.Equal("POWER +10%", Play.Text("Option3"));
        Assert.Equal("", Play.Text("NeedLevel3"));
        Assert.Equal("LEVEL 3 REQUIRED", Play.Text("NeedLevel9"));
        Assert.Equal("[363636FF]??? ", Play.Text("Option1"));
        Assert.Equal("[363636FF]??? ", Play.Text("Name1"));
        Assert.Equal("[363636FF]LEVEL 3 REQUIRED", Play.Text("NeedLevel10"));

        Program.Tap("ChangeCharacter", "selectItem_9");
        Assert.Null(Play.Find("SelectButton"));
        Program.Tap("ChangeCharacter", "selectItem_3");
        Assert.NotNull(Play.Find("SelectButton"));
        Program.Tap("ChangeCharacter", "select");
        Host.Run(0.2f);
        // Select saves the chosen character as Parm4 and loads scene 1, where it spawns on the
        // ground.
        Assert.Equal(1, Host.scene);
        Assert.Equal("Tank", ObscuredPrefs.GetString("Parm4"));
        Assert.NotNull(Clone("Tank", false));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CharacterScreenRestoresFlagsAndBuysOnlyWhenPaid()
    {
        Play.Launch();
        // A CharacterR flag in plain PlayerPrefs is what restore copies back into the
        // ObscuredPrefs Character flag.
        PlayerPrefs.SetInt("CharacterR5", 1);
        Load("ChangeFlight");
        Program.Tap("ChangeCharacter", "restore");
        Host.Run(0.2f);
        Assert.Equal(1, ObscuredPrefs.GetInt("Character5"));
        Assert.Equal("POWER +20%", Play.Text("Option5"));

        Program.Tap("ChangeCharacter", "selectItem_2");
        Assert.NotNull(Play.Find("InAppButton"));
        // The unpaid buy changes nothing; the paid one sets both the ObscuredPrefs flag and its
        // CharacterR copy.
        Program.Tap("ChangeCharacter", "buy");
        Host.Run(0.2f);
        Assert.Equal(0, ObscuredPrefs.GetInt("Character2"));
        Assert.Equal("[363636FF]??? ", Play.Text("Option2"));

        Paid(() => Program.Tap("ChangeCharacter", "buy"));
        Host.Run(0.2f);
        Assert.Equal(1, ObscuredPrefs.GetInt("Character2"));
        Assert.Equal(1, PlayerPrefs.GetInt("CharacterR2"));
        Assert.Equal("POWER +5%", Play.Text("Option2"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Handler names of the four coin packs, tapped in this order.
    /// </summary>
    static readonly string[] Packs = { "inAppPurchaseOne", "inAppPurchaseTwo", "inAppPurchaseThree", "inAppPurchaseFour" };

    [Fact]
    public void CoinPacksAddNothingUnpaidAndTheirAmountWhenPaid()
    {
        Play.Launch();
        Results(250);
        Assert.Equal("250", Play.Text("ResultCoin"));
        Program.Tap("ResultWindow", "changeToInAppPanel");
        foreach (string buy in Packs)
            Program.Tap("ResultWindow", buy);
        Program.Tap("ResultWindow", "backToResultPanel");
        Assert.Equal(250, ObscuredPrefs.GetInt("Parm1"));
        Assert.Equal("250", Play.Text("ResultCoin"));

        Paid(() =>
        {
            foreach (string buy in Packs)
                Program.Tap("ResultWindow", buy);
        });
        Program.Tap("ResultWindow", "backToResultPanel");
        // The paid packs add 18000 in total: 250 + 18000 = 18250, in prefs and on screen alike.
        Assert.Equal(18250, ObscuredPrefs.GetInt("Parm1"));
        Assert.Equal("18250", Play.Text("ResultCoin"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PrizeDrawTakes100CoinsGivesACharacterAndLocksTheDraw()
    {
        Play.Launch();
        Results(250);
        AudioSource effects = Camera.main.GetComponent<AudioSource>();
        // The draw window replaces the results window, and the two openEgg taps together take one
        // 100-coin draw (250 → 150) and play two sounds, the last one getGacha.
        Program.Tap("ResultWindow", "gachaFlight");
        Assert.Null(Play.Find("ResultWindow"));
        int shots = effects.oneShots;
        Program.Tap("GachaWindow", "openEgg");
        Program.Tap("GachaWindow", "openEgg");
        int won = PlayerPrefs.GetInt("isNewCharacterExist");
        // The won index runs from 1 to 42 and picks Scenes.Characters[won - 1].
        Assert.InRange(won, 1, 42);
        Assert.Equal(1, ObscuredPrefs.GetInt("Character" + won));
        Assert.Equal(150, ObscuredPrefs.GetInt("Parm1"));
        Assert.Equal(Scenes.Characters[won - 1], Play.Text("WonCharacter"));
        Assert.Equal(shots + 2, effects.oneShots);
        Assert.Equal("getGacha", effects.lastOneShot.name);

        Program.Tap("GachaWindow", "closeGacha");
        Assert.Null(Play.Find("GachaWindow"));
        Assert.Equal("150", Play.Text("ResultCoin"));
        Assert.NotNull(Play.Find("GachaSprite"));
        // After closing, the draw stays locked: the sprite shows and a second tap opens nothing.
        Program.Tap("ResultWindow", "gachaFlight");
        Assert.Null(Play.Find("GachaWindow"));

        Load("ChangeFlight");
        Assert.True(Play.Find("New" + won).GetComponent<UISprite>().enabled);
        Assert.StartsWith("POWER +", Play.Text("Option" + won));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PrizeDrawNeeds100CoinsAndShowsAnInterstitialEveryThirdTimeUnlessRetained()
    {
        Play.Launch();
        // 99 is one short of the 100-coin cost, so no window opens.
        Results(99);
        Program.Tap("ResultWindow", "gachaFlight");
        Assert.Null(Play.Find("GachaWindow"));
        Assert.NotNull(Play.Find("GachaSprite"));

        // A changed reference in the private interstitial field after the tap counts as a shown
        // ad, "A".
        FieldInfo ad = typeof(AdMobScript).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance);
        AdMobScript adMob = GameObject.FindGameObjectWithTag("StartGame").GetComponent<AdMobScript>();
        // 99 + 401 = 500 coins pay for exactly five draws, leaving 0.
        Coins(401);
        string shown = "";
        for (int draw = 0; draw < 5; draw++)
        {
            // Every later draw replays Level1 and reopens the results with no extra coins, since
            // the draw stays locked until a new game.
            if (draw > 0) { Load("Level1"); Results(0); }
            if (draw == 4) ObscuredPrefs.SetInt("ShowAfterRetension", 1);
            object before = ad.GetValue(adMob);
            Program.Tap("ResultWindow", "gachaFlight");
            Assert.NotNull(Play.Find("GachaWindow"));
            shown += before == ad.GetValue(adMob) ? "-" : "A";
            Program.Tap("GachaWindow", "openEgg");
        }
        // Ads appear at draws 0 and 3; draw 4, with ShowAfterRetension set, shows none.
        Assert.Equal("A--A-", shown);
        Assert.Equal(0, ObscuredPrefs.GetInt("Parm1"));
        Assert.Empty(Host.Errors);
    }
}
