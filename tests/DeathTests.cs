/*
 * Each test starts a fresh game through Play.Launch, drives it with Program.Tap calls on named
 * scene objects and moves game time forward with Host.Run or Host.Frame. It then checks the active
 * objects, label texts, prefs and the scores and achievements held by the sign-in service. A run
 * begins only with the first move. The first death opens the continue window after the death
 * animation, and a later death or goToResultWindow leads to the results screen. Coins and the best
 * score are read back from prefs, which start empty on every launch.
 */
using System.Collections.Generic;
using System.Linq;
using EZObjectPools;
using UnityEngine;
using UnityStandIn;
using Xunit;

// Death, continue and the results screen, played through the example's scenes.
public class DeathTests
{
    /// <summary>
    /// The leaderboard id under which Service records the best score; the results tests expect it
    /// to hold 12.
    /// </summary>
    const string Board = "leaderboard-best-score";

    // A fresh game whose run has started (the first move starts the camera rig).
    static void StartRun()
    {
        Play.Launch();
        Program.Tap("MainCamera", "moveUp");
        // Half a second of game time lets the move take effect before the caller acts on the
        // player.
        Host.Run(0.5f);
    }

    // A boss bullet from the bullet pool lands on the player.
    static void ShootPlayer()
    {
        GameObject bullet;
        // The pooled bullet is placed exactly at the player's position; the bool TryGetNextObject
        // returns is not checked.
        GameObject.FindGameObjectWithTag("BulletPool").GetComponent<EZObjectPool>()
            .TryGetNextObject(Play.Main.GetPlayerTransform().position, Quaternion.identity, out bullet);
        // One frame is run so the bullet's contact with the player is processed before the caller
        // asserts.
        Host.Frame();
    }

    /// <summary>
    /// Adds score straight to the ScoreHandler, without any pickups, so the results screen has a
    /// known value to roll up to.
    /// </summary>
    static void AddScore(int n) { GameObject.FindGameObjectWithTag("Score").GetComponent<ScoreHandler>().IncreaseScore(n); }

    /// <summary>
    /// The cast throws InvalidCastException if Social.Active holds any other implementation.
    /// </summary>
    static SignInStandIn Service { get { return (SignInStandIn)Social.Active; } }

    /// <summary>
    /// Only errors that mention Result or Score count, so errors logged elsewhere in the scene do
    /// not fail the results checks.
    /// </summary>
    static string[] ResultErrors() { return Host.Errors.Where(e => e.Contains("Result") || e.Contains("Score")).ToArray(); }

    [Fact]
    public void FirstDeathShowsContinueAndTheRewardVideoBringsBackAnInvinciblePlayer()
    {
        Play.Launch();
        // The rig's z ahead of the player's line, taken before the run starts; after the continue
        // the rig must sit the same distance ahead of the new player.
        float rigOffset = Play.Find("CameraRig").transform.position.z - Play.Main.cellYPlayerPosition;
        Program.Tap("MainCamera", "moveUp");
        Host.Run(0.5f);
        // The first body is kept so the test can show that the continue creates a new player and
        // leaves this body in the scene.
        Transform body = Play.Main.GetPlayerTransform();
        ShootPlayer();
        Assert.True(Play.Main.GetStopGame());
        Assert.False(Play.Main.isPlayerAlive);
        GameObject hud = GameObject.FindGameObjectWithTag("DeadAnim");
        Assert.True(hud.GetComponentInChildren<TweenPosition>().enabled);
        Assert.True(hud.GetComponentInChildren<TweenScale>().enabled);
        Assert.True(body.GetComponentInChildren<ParticleSystem>().isPlaying);
        // Right after the hit only the death animation and particles play; the continue window
        // comes later.
        Assert.Null(Play.Find("ContinueWindow"));

        // Three seconds later the continue window is up and the results window is not.
        Host.Run(3f);
        Assert.Equal("Continue?", Play.Text("ContinueTitle"));
        Assert.Null(Play.Find("ResultWindow"));

        Assert.True(Program.Tap("ContinueWindow", "showOneMoreChanceAd"));
        Transform player = Play.Main.GetPlayerTransform();
        Assert.NotEqual(body, player);
        Assert.Null(Play.Find("ContinueWindow"));
        Assert.True(Play.Main.isPlayerAlive);
        Assert.False(Play.Main.GetStopGame());
        // The last argument is the number of decimal places compared, so the new player stands on
        // the same line it died on.
        Assert.Equal(Play.Main.cellYPlayerPosition, player.position.z, 1);
        Assert.Equal(player.position.z + rigOffset, Play.Find("CameraRig").transform.position.z, 1);
        Assert.True(Play.Main.bgmSource.isPlaying);
        Assert.NotNull(GameObject.FindGameObjectWithTag("playerHud"));

        // Within the invincible time a bullet on the cell (touching the old body too) kills no one.
        Host.Run(1f);
        ShootPlayer();
        Assert.True(Play.Main.isPlayerAlive);
        Assert.False(Play.Main.GetStopGame());
        // Neither the hit on the new player nor the hit on the old body may log an error from
        // MainScript or a Logistic component.
        Assert.DoesNotContain(Host.Errors, e => e.Contains("MainScript") || e.Contains("Logistic"));

        // The border passing the old body sends no UFO for the player a line ahead.
        Program.Tap("MainCamera", "moveUp");
        // (Bullets are cleared meanwhile: one that touches a portal would carry the body away.)
        while (Play.Find("CameraRig").transform.position.z < 4.6f) { Play.Main.deleteAllBullets(); Host.Frame(); }
        Assert.Null(Play.Find("UFO(Clone)"));

        // The portal on line 4 carries the new player ahead, not the old body.
        float bodyZ = body.position.z;
        Program.Tap("MainCamera", "moveUp");
        Host.Run(0.6f);
        Assert.True(Play.Main.cellYPlayerPosition > 4);
        Assert.Equal(Play.Main.cellYPlayerPosition, player.position.z, 1);
        Assert.Equal(bodyZ, body.position.z, 1);
    }

    [Fact]
    public void SecondDeathShowsTheResultsEvenForAFirstGameScoringZero()
    {
        StartRun();
        ShootPlayer();
        // 1.3 seconds are enough for the continue window to open after the death animation.
        Host.Run(1.3f);
        Program.Tap("ContinueWindow", "showOneMoreChanceAd");
        // After 3.5 seconds the continued player can be killed again, so the next bullet ends the
        // run.
        Host.Run(3.5f);
        ShootPlayer();
        Host.Run(1.3f);

        Assert.Null(Play.Find("ContinueWindow"));
        Assert.NotNull(Play.Find("ResultWindow"));
        // Even with a score of 0 on a first game, the results show a best of 0 rather than an
        // empty label.
        Assert.Equal("[FFFD00]BEST [FFFFFF]0", Play.Text("BestScore"));
        Assert.Equal("0", Play.Text("ResultCoin"));
        // The second death reports achievement-destructor to the service at 100.
        Assert.Equal(100, Service.achievements["achievement-destructor"]);
        Assert.Empty(ResultErrors());
    }

    [Fact]
    public void UfoTakesAPlayerLeftBehindAndTheContinueRespawnsFiveLinesAhead()
    {
        Play.Launch();
        // The player steps back a line and then stands still, so the advancing run leaves them
        // behind.
        Program.Tap("MainCamera", "moveDown");
        int line = Play.Main.cellYPlayerPosition;
        Host.Run(5f);
        Assert.NotNull(Play.Find("UFO(Clone)"));
        Host.Run(3f);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see.
        Assert.True(Play.Main.GetPlayerTransform() == null);
        Assert.Equal("Continue?", Play.Text("ContinueTitle"));

        Program.Tap("ContinueWindow", "showOneMoreChanceAd");
        Assert.Equal(line + 5, Play.Main.cellYPlayerPosition);
        Assert.Equal(line + 5, Play.Main.GetPlayerTransform().position.z, 1);
        // The border's ufoInstantiate flag has been cleared by the continue.
        Assert.False(GameObject.FindGameObjectWithTag("Border").GetComponent<BorderScript>().ufoInstantiate);
        Assert.False(Play.Main.GetStopGame());
    }

    [Fact]
    public void ResultsRollTheScoreReportItAndOfferVideoShareBoardsCreditsAndHome()
    {
        StartRun();
        AddScore(12);
        ShootPlayer();
        Host.Run(1.3f);
        // Choosing the results from the continue window skips the reward video, and the window
        // closes at once.
        Program.Tap("ContinueWindow", "goToResultWindow");
        Assert.Null(Play.Find("ContinueWindow"));
        // The score label rolls up from 0 and reaches the full 12 within one second.
        Assert.Equal("0", Play.Text("ResultScore"));
        Host.Run(1f);
        Assert.Equal("12", Play.Text("ResultScore"));
        Assert.Equal("[FFFD00]BEST [FFFFFF]12", Play.Text("BestScore"));
        Assert.Equal(12, Service.scores[Board]);

        Program.Tap("ResultWindow", "playRewardAd");
        int coins = PlayerPrefs.GetInt("Parm1");
        // Fresh prefs start the coin total in Parm1 at 0, so the total now equals the video
        // reward, which falls between 80 and 110.
        Assert.InRange(coins, 80, 110);
        Assert.Equal(coins.ToString(), Play.Text("ResultCoin"));
        Assert.Equal("+" + coins, Play.Text("AddCoinLabel"));

        List<string> log = new List<string>();
        // Console output is captured into log; the finally block puts Console.WriteLine back even
        // if a tap throws.
        Host.Output = log.Add;
        try
        {
            Program.Tap("ResultWindow", "shareResult");
            Program.Tap("ResultWindow", "showLeaderBoard");
            Program.Tap("ResultWindow", "showAcheivement");
        }
        finally { Host.Output = System.Console.WriteLine; }
        Assert.Contains("UniShare: screenshot shared", log);
        // The board listing prints each entry as two spaces, the board id, a colon and the score.
        Assert.Contains("  " + Board + ": 12", log);
        Assert.Contains(log, l => l.StartsWith("Achievements: "));

        Program.Tap("ResultWindow", "showCredit");
        Assert.Null(Play.Find("ResultWindow"));
        Assert.NotNull(Play.Find("CreditWindow"));
        Program.Tap("CreditWindow", "backToResultWindow");
        Assert.Null(Play.Find("CreditWindow"));
        // Back from the credits, the results keep the rolled score instead of starting again from
        // 0.
        Assert.Equal("12", Play.Text("ResultScore"));

        // timeScale is forced to 0 first to show that goHome sets it back to 1.
        Time.timeScale = 0;
        Program.Tap("ResultWindow", "goHome");
        Host.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("ResultWindow"));
        // The lobby's money label shows the coins paid by the video.
        Assert.Equal(coins.ToString(), Play.Text("Money"));
        Assert.Equal("Top: 12", Play.Text("TopScoreLabel"));
        Assert.Empty(ResultErrors());
    }

    [Fact]
    public void BestScoreIsKeptUnlessBeatenAndTheVideoPaysOncePerResultsScreen()
    {
        StartRun();
        AddScore(12);
        ShootPlayer();
        Host.Run(1.3f);
        Program.Tap("ContinueWindow", "goToResultWindow");
        Program.Tap("ResultWindow", "playRewardAd");
        int first = PlayerPrefs.GetInt("Parm1");
        // A second tap on the same results screen pays nothing: the total and the coin label stay
        // the same.
        Program.Tap("ResultWindow", "playRewardAd");
        Assert.Equal(first, PlayerPrefs.GetInt("Parm1"));
        Assert.Equal(first.ToString(), Play.Text("ResultCoin"));

        Program.Tap("ResultWindow", "goHome");
        Host.Run(0.5f);
        // A new run is started from the lobby with the earlier prefs still in place.
        Program.Tap("MainCamera", "moveUp");
        Host.Run(0.5f);
        AddScore(4);
        ShootPlayer();
        Host.Run(1.3f);
        Program.Tap("ContinueWindow", "goToResultWindow");
        Host.Run(1f);
        Assert.Equal("4", Play.Text("ResultScore"));
        Assert.Equal("[FFFD00]BEST [FFFFFF]12", Play.Text("BestScore"));
        // The lower score of 4 leaves the best of 12 in Parm2, kept as a string, and on the board.
        Assert.Equal("12", PlayerPrefs.GetString("Parm2"));
        Assert.Equal(12, Service.scores[Board]);

        Program.Tap("ResultWindow", "playRewardAd");
        // A new results screen pays the video once more, adding another 80 to 110 coins.
        Assert.InRange(PlayerPrefs.GetInt("Parm1") - first, 80, 110);
    }
}
