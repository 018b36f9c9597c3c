using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

// The boss fight, the boss's bullets and the achievements, through the example's scenes.
public class BossTests
{
    static MainScript M { get { return Play.Main; } }

    // Taps until the boss dies; returns the sounds the killing hit played.
    static int Kill()
    {
        AudioSource effects = Play.Find("MainCamera").GetComponent<AudioSource>();
        int before = 0;
        // before is taken ahead of each tap, so the returned difference covers only the last tap,
        // the one that left isAliveBoss false.
        while (M.isAliveBoss) { before = effects.oneShots; Program.Tap("MainCamera", "helliIsDamaged"); }
        return effects.oneShots - before;
    }

    static List<GameObject> Bullets(bool ubh)
    {
        // ubh true keeps the active HelliBullet objects whose Rigidbody velocity is zero, and
        // false keeps the ones that move by velocity.
        return Host.Objects.Where(g => g.CompareTag("HelliBullet") && g.activeInHierarchy
            && (g.GetComponent<Rigidbody>().velocity == Vector3.zero) == ubh).ToList();
    }

    [Fact]
    public void ForwardLinesFireMissilesThatWearDownShakeAndKillTheBoss()
    {
        Play.Launch(1);
        Transform first = M.enemyHelliTransform;
        float pivot = first.localPosition.y, lowest = pivot;
        int flying = 0;
        Program.Tap("MainCamera", "moveRight");
        Host.Run(0.5f);
        // There are four moveUp taps, at iterations 0, 20, 40 and 60, with single frames between
        // them and 80 more frames after, while the loop tracks the most missiles in flight and the
        // boss's lowest point.
        for (int i = 0; i < 4 * 20 + 80; i++)
        {
            if (i < 4 * 20 && i % 20 == 0) Program.Tap("MainCamera", "moveUp");
            else Host.Frame();
            flying = System.Math.Max(flying, Play.Find("MissilePool").GetComponentsInChildren<GuidedMissle>().Count(g => g.gameObject.activeSelf));
            lowest = Mathf.Min(lowest, first.localPosition.y);
        }
        Assert.True(flying > 0);
        Assert.Equal(180, M.enemyHud.currentEnergy);
        Assert.Equal("180", Play.Text("Energy"));
        // The bar is energy over the level-1 maximum of 300, so 180 / 300 = 0.6.
        Assert.Equal(0.6f, M.enemyHud.energyBar.value, 3);
        Assert.Equal(0.04f, M.naviManager.slider.value, 3);
        // The boss dipped more than 0.1 below its start while being hit, and has settled back to
        // it.
        Assert.True(lowest < pivot - 0.1f);
        Assert.Equal(pivot, first.localPosition.y, 2);

        // Five assist missiles of 60 each: 300 against 180 left kills (five plain ones, 150, would not).
        Program.Tap("MainCamera", "callMissileAssist");
        Host.Run(0.9f);
        Assert.False(M.isAliveBoss);
        Assert.Equal(0, M.enemyHud.currentEnergy);
        Assert.Equal("1", Play.Text("ScoreLabel"));
        // One kill of the five needed for level 2 (see the next test) fills the bar to 0.2.
        Assert.Equal(0.2f, Play.Find("ExpSlider").GetComponent<UISlider>().value, 3);
        Assert.True(first.GetComponentInChildren<ParticleSystem>().isPlaying);
        Host.Run(1.2f);
        // The old boss has been destroyed, and Unity's equality makes the stale reference compare
        // equal to null.
        Assert.True(first == null);
        Assert.True(M.isAliveBoss);
        Assert.Equal("Boss2(Clone)", M.enemyHelliTransform.name);
        Assert.Equal("lv. 2", Play.Text("BossLevel"));
        Assert.Equal("/350", Play.Text("MaxEnergy"));

        // The shaker follows the respawned boss.
        Program.Tap("MainCamera", "helliIsDamaged");
        Host.Frame();
        Assert.True(M.enemyHelliTransform.localPosition.y < pivot - 0.1f);
    }

    [Fact]
    public void BossesRiseLevelUpAtTheExpThresholdAndTheThemeChangesOnTheSecondWrap()
    {
        Play.Launch(1);
        List<int> indexes = new List<int>();
        for (int kill = 1; kill <= 10; kill++)
        {
            // A pool bullet is taken before the fifth kill to check that the level-up leaves no
            // still bullets.
            if (kill == 5) Play.Find("BulletPool").GetComponent<EZObjectPools.EZObjectPool>().TryGetNextObject(Vector3.zero, Quaternion.identity, out _);
            int sounds = Kill();
            // The fifth kill (level up) and the ninth (boss warning) play two sounds on the
            // killing tap, and the other kills play one.
            Assert.Equal(kill == 5 || kill == 9 ? 2 : 1, sounds);
            Assert.Equal(kill >= 5 ? "lv. 2" : "lv. 1", Play.Text("PlayerLevel"));
            Assert.Equal(kill >= 5 ? 2 : 1, PlayerPrefs.GetInt("CharacterLevel"));
            if (kill == 5)
            {
                Assert.Empty(Bullets(true));
            }
            Assert.Equal(kill == 9, M.bossWarning.activeSelf);
            Host.Run(kill == 9 ? 3.1f : 1.1f);
            Assert.Equal(kill, M.levelManager.getBossLevel());
            Assert.Equal("/" + (300 + 50 * kill), Play.Text("MaxEnergy"));
            // Speed grows by 0.2 per kill from 2, so it is 2.2 after kill 1 and 4 after kill 10.
            Assert.Equal(2f + 0.2f * kill, M.levelManager.getBulletVelocity(), 3);
            Assert.Equal(kill == 9 ? "bossBgm" : "mainBgm", M.bgmSource.clip.name);
            if (kill < 10) Assert.Equal(GameTheme.Zombie, M.currentTheme);
            indexes.Add(M.getIndexOfBoss());
        }
        // The boss index stays 9 for the ninth kill, then wraps to 0 on the tenth, when the theme
        // leaves Zombie.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 9, 0 }, indexes);
        Assert.NotEqual(GameTheme.Zombie, M.currentTheme);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBossGunFiresAfterARespawnAndItsBulletsKillAndAreCleared()
    {
        Play.Launch(1);
        Program.Tap("MainCamera", "moveRight");
        Host.Run(4.7f);
        // The tutorial stopped the gun on the first move, and the first boss carries no Shooter.
        Assert.Empty(Bullets(true).Concat(Bullets(false)));
        Kill();
        Host.Run(1.1f);
        UbhSpreadNwayShot spread = Play.Find("ShotControl").GetComponent<UbhSpreadNwayShot>();
        GameObject destroyer = Play.Find("Destroyer");
        List<GameObject> seen = new List<GameObject>();
        // Climbs every 20 frames until the player dies, for at most 400 iterations, gathering
        // every still bullet seen along the way.
        for (int i = 0; i < 400 && M.isPlayerAlive; i++)
        {
            if (i % 20 == 0) Program.Tap("MainCamera", "moveUp");
            else Host.Frame();
            seen.AddRange(Bullets(true).Except(seen));
        }
        // After one kill the gun uses the level's bullet speed, 2 + 0.2 * 1 = 2.2.
        Assert.Equal(2.2f, spread.m_bulletSpeed, 3);
        Assert.NotEmpty(seen);
        Assert.False(M.isPlayerAlive);
        Host.Run(1.3f);
        Assert.NotNull(Play.Find("ContinueWindow"));
        // Bullets keep moving after the death; those that pass the Destroyer behind the camera hide.
        Host.Run(3f);
        Assert.Contains(seen, b => !b.activeSelf);
        Assert.DoesNotContain(Bullets(true), b => b.transform.position.z < destroyer.transform.position.z - 0.6f);
        Assert.NotEmpty(Bullets(true).Concat(Bullets(false)));
        Program.Tap("MainCamera", "deleteAllBullets");
        Assert.Empty(Bullets(true).Concat(Bullets(false)));
    }

    [Fact]
    public void JumpsBossKillsLevelsAndTheBestScoreReachTheSignInStandIn()
    {
        Play.Launch(1);
        SignInStandIn social = (SignInStandIn)Social.Active;
        List<string> output = new List<string>();
        // Printed lines go into output so the achievement UI text can be checked, and finally
        // restores the console for the other tests.
        Host.Output = output.Add;
        try
        {
            for (int i = 0; i < 5; i++) { Program.Tap("MainCamera", i % 2 == 0 ? "moveRight" : "moveLeft"); Host.Run(0.5f); }
            Assert.Equal(new[] { "achievement-jumper" }, social.achievements.Keys);
            Kill();
            Assert.Contains("achievement-boss-1", social.achievements.Keys);
            // Four more kills make five in all, which is enough for level 2.
            for (int k = 0; k < 4; k++) { Host.Run(1.1f); Kill(); }
            Assert.Contains("achievement-level-2", social.achievements.Keys);
            Program.Tap("StartGame", "ShowAchievements");
            Assert.Contains("  achievement-level-2: 100%", output);
            Assert.Contains("Achievements: 3", output);
            M.showResult();
            // Each kill adds 1 to the score, so five kills give a best of 5.
            Assert.Equal(5, social.scores["leaderboard-best-score"]);
        }
        finally { Host.Output = System.Console.WriteLine; }
    }
}
