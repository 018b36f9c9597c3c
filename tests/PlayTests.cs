/*
 * The helpers tap MainCamera's move methods, advance game time and read the grid, a SortedList
 * keyed by line whose values are PositionParameters arrays indexed by column. Pooled places chosen
 * pickups, platforms or roads in front of the player. The tests then check the player's cell and
 * transform, labels, pool sizes and logged errors. The endless-map theory keeps the player
 * invincible and uses RunAhead's breadth-first search for 150 steps in each theme. It then checks
 * that the map is always built ahead, released behind, themed and free of overlapping buildings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EZObjectPools;
using UnityEngine;
using UnityStandIn;
using Xunit;

// Movement, endless map, pickups, pause and Back, portal, platforms and effects.
public class PlayTests
{
    static MainScript M { get { return Play.Main; } }
    static Transform Player { get { return M.GetPlayerTransform(); } }
    /// <summary>
    /// The camera rig is the main camera's parent transform.
    /// </summary>
    static Transform Rig { get { return Camera.main.transform.parent; } }
    static void Move(string dir, float wait = 0.4f) { Program.Tap("MainCamera", "move" + dir); Host.Run(wait); }
    /// <summary>
    /// Throws if line y is not in the grid, and throws IndexOutOfRangeException if x is outside the
    /// line's array.
    /// </summary>
    static bool Busy(int x, int y) { return ((PositionParameters[])M.GetGrid()[y])[x].busy; }
    static GameObject Pooled(string holder, Vector3 at)
    {
        GameObject go;
        Play.Find(holder).GetComponent<EZObjectPool>().TryGetNextObject(at, Quaternion.identity, out go);
        return go;
    }

    [Fact]
    public void FirstMoveStartsTheRunAndThePlayerJumpsTurnsAndIsFollowed()
    {
        Play.Launch();
        // Before any move the rig stays at z 0 for a whole second and FirstShot has not appeared.
        Host.Run(1);
        Assert.Equal(0f, Rig.position.z);
        Assert.Null(Play.Find("FirstShot"));
        Program.Tap("MainCamera", "moveRight");
        Host.Run(0.06f);
        // 0.06 seconds into the move the player is already above the ground, so the move is a
        // jump.
        Assert.True(Player.position.y > 0.1f);
        Host.Run(1);
        Assert.Equal(new[] { 4, 1 }, new[] { M.cellXPlayerPosition, M.cellYPlayerPosition });
        Assert.InRange(Player.position.x, 3.9f, 4.1f);
        Assert.Equal(90f, Player.rotation.eulerAngles.y, 0);
        Assert.InRange(Camera.main.transform.position.x, 5f, 5.2f);
        Assert.True(Rig.position.z > 0.4f);
        Assert.NotNull(Play.Find("FirstShot"));
        Program.Tap("MainCamera", "moveButtonDown");
        Host.Run(0.5f);
        // Holding the move button squashes the player, wider and lower, and fingerUp restores a y
        // scale of 1.
        Assert.True(Player.localScale.x > 1.1f && Player.localScale.y < 0.9f);
        Program.Tap("MainCamera", "fingerUp");
        Host.Run(0.5f);
        Assert.Equal(1f, Player.localScale.y, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MovesBelowLineZeroOffTheGridOrOntoABuildingAreRefused()
    {
        Play.Launch();
        Move("Down");
        Move("Down");
        Assert.Equal(0, M.cellYPlayerPosition);
        for (int i = 0; i < 4; i++) Move("Left");
        // From column 3 three moves left reach column 0 and the fourth is refused.
        Assert.Equal(0, M.cellXPlayerPosition);
        Assert.InRange(Player.position.x + Player.position.z, 0f, 0.2f);
        int x = Enumerable.Range(0, 9).First(c => c != 3 && Busy(c, 6) && !Busy(c, 5));
        for (int i = 0; i < x; i++) Move("Right");
        for (int i = 0; i < 6; i++) Move("Up");
        Assert.Equal(new[] { x, 5 }, new[] { M.cellXPlayerPosition, M.cellYPlayerPosition });
        Assert.InRange(Player.position.z, 4.9f, 5.1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALineFiresOneMissileOnlyTheFirstTimeItIsReached()
    {
        Play.Launch();
        Move("Up", 2);
        // The first new line drops energy from 300 to 270; returning to that line costs nothing,
        // and the next new line drops it to 240.
        Assert.Equal("270", Play.Text("Energy"));
        Move("Down");
        Move("Up", 2);
        Assert.Equal("270", Play.Text("Energy"));
        Move("Up", 2);
        Assert.Equal("240", Play.Text("Energy"));
    }

    [Fact]
    public void ACoinAddsItsValueAndAMissileAssistItemLaunchesFiveMissiles()
    {
        Play.Launch();
        Pooled("MoneyPool", new Vector3(3, 0, 2)).GetComponent<MoneyPrefScript>().currentMoneyVal = 5;
        GameObject item = Pooled("MissileAssistItemPool", new Vector3(3, 0.25f, 3));
        Move("Up");
        Assert.Equal("5", Play.Text("Money"));
        Assert.Equal(5, PlayerPrefs.GetInt("Parm1"));
        Move("Up", 0.1f);
        Assert.False(item.activeSelf);
        // The assist item is used up and exactly five AssistMissile copies are active.
        Assert.Equal(5, Host.Objects.Count(o => o.name == "AssistMissile(Clone)" && o.activeInHierarchy));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnEnemyRoadWithNoFreeVehicleTakesOneWhenOneIsFree()
    {
        Play.Launch();
        EZObjectPool[] vehicles = Play.Find("MovingObjPool").GetComponents<EZObjectPool>();
        List<GameObject> taken = new List<GameObject>();
        foreach (EZObjectPool pool in vehicles)
        {
            // With AutoResize off and every vehicle taken, the new road at z 200 finds no free
            // vehicle and must not log an error.
            pool.AutoResize = false;
            GameObject go;
            while (pool.TryGetNextObject(new Vector3(0, 0, 500), Quaternion.identity, out go)) taken.Add(go);
        }
        GameObject road = Pooled("ZombieEnemyRoadPool", new Vector3(2, 0, 200));
        Host.Run(0.5f);
        Assert.Empty(Host.Errors);
        GameObject tank = taken.First(v => v.name.StartsWith("TankCar"));
        tank.SetActive(false);
        Host.Run(0.5f);
        // Freeing the tank lets the road take it on a later frame as a grandchild of the road's
        // transform.
        Assert.True(tank.activeSelf);
        Assert.Same(road.transform, tank.transform.parent.parent);
    }

    [Fact]
    public void PauseStopsTimeAndShowsThePauseWindowAndBackOpensTheQuitWindow()
    {
        Play.Launch();
        // Escape in the lobby opens the quit window.
        Host.PressKey(KeyCode.Escape);
        Assert.NotNull(Play.Find("QuitWindow"));
        Program.Tap("MainCamera", "moveUp");
        Program.Tap("MainCamera", "pauseGame");
        Vector3 player = Player.position, rig = Rig.position;
        // With the game paused, two seconds pass without moving the player or rig and without any
        // energy loss.
        Host.Run(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Play.Find("PauseWindow"));
        Assert.Equal(player, Player.position);
        Assert.Equal(rig, Rig.position);
        Assert.Equal("300", Play.Text("Energy"));
    }

    [Fact]
    public void APortalMovesThePlayerToTheFirstFreeCellAheadAndScoresTheRows()
    {
        Play.Launch();
        // With maxTeleport at 1, a single portal reports achievement-teleportator at 100.
        GameObject.FindGameObjectWithTag("StartGame").GetComponent<AchivementScript>().maxTeleport = 1;
        ((PositionParameters[])M.GetGrid()[6])[3].busy = true;
        int rows = 3;
        while (Busy(3, 4 + rows)) rows++;
        Move("Up");
        Move("Up");
        Move("Up", 1);
        Assert.Equal(4 + rows, M.cellYPlayerPosition);
        Assert.Equal(4f + rows, Player.position.z, 1);
        Assert.Equal(rows.ToString(), Play.Text("ScoreLabel"));
        Assert.Equal(100, ((SignInStandIn)Social.Active).achievements["achievement-teleportator"]);

        // The next portal, with its target cell free, skips maxCellTeleport rows again.
        ((PositionParameters[])M.GetGrid()[6 + rows])[3].busy = false;
        Program.Tap("MainCamera", "StartPortal");
        Assert.Equal(6 + rows, M.cellYPlayerPosition);
        Assert.Equal((rows + 2).ToString(), Play.Text("ScoreLabel"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Returns the first descendant with that name; First throws if none exists.
    /// </summary>
    static Transform Child(GameObject root, string name) { return root.GetComponentsInChildren<Transform>().First(t => t.name == name); }

    [Fact]
    public void PlatformsCarryHoverAndCollapse()
    {
        Play.Launch();
        // An inactive copy is chosen so that its components can be changed before the pool hands
        // it out.
        GameObject copy = Play.Find("SeaMapOnePool").GetComponent<EZObjectPool>().ObjectList.First(o => !o.activeSelf);
        // Unity does not order Start between objects: this marker is started after the jump platform.
        GroundWithPlatform marker = copy.GetComponentsInChildren<GroundWithPlatform>(true)[0];
        GroundWithPlatform lateMarker = marker.gameObject.AddComponent<GroundWithPlatform>();
        lateMarker.platformMaterials = marker.platformMaterials;
        lateMarker.hoveringChance = -1;
        // Destroy takes effect at the end of the frame, so one frame is run before the copy is
        // used.
        Object.Destroy(marker);
        Host.Frame();
        copy.GetComponentsInChildren<JumpPlatformEffect>(true)[0].dyingChance = -1;
        copy.GetComponentsInChildren<HoveringEffect>(true)[0].dyingChance = 100;
        GameObject sea = Pooled("SeaMapOnePool", new Vector3(2, -0.2f, 60));
        // The pool hands out exactly the copy that was prepared.
        Assert.Same(copy, sea);
        Transform moving = Child(sea, "MovingPlatform"), hover = Child(sea, "HoveringPlatform"), jump = Child(sea, "JumpPlatform");
        float high = 0, low = 9;
        // Over 100 frames the hovering platform rises to between 1.2 and 1.6, and after passing 1
        // it sinks back to between 0 and 0.3.
        for (int i = 0; i < 100; i++)
        {
            Host.Frame();
            high = Mathf.Max(high, hover.position.y);
            if (high > 1) low = Mathf.Min(low, hover.position.y);
        }
        Assert.InRange(high, 1.2f, 1.6f);
        Assert.InRange(low, 0f, 0.3f);
        // Only the first contact hangs the hovering platform on a spring.
        for (int i = 0; i < 2; i++)
        {
            Player.position = hover.position + Vector3.up;
            Host.Run(0.5f);
        }
        Assert.Single(hover.GetComponents<SpringJoint>());
        Player.position = moving.position + Vector3.up;
        Host.Run(0.5f);
        // Standing on the moving platform parents the player to it, and two seconds carry the
        // player one unit along x.
        Assert.Same(moving, Player.parent);
        float x = Player.position.x;
        Host.Run(2);
        Assert.Equal(x + 1, Player.position.x, 1);
        Player.position = jump.position + Vector3.up;
        Host.Run(0.5f);
        // Landing on the jump platform stops the game, turns on the platform's gravity, and its
        // material is Wood or Stone.
        Assert.True(M.GetStopGame());
        Assert.True(jump.GetComponent<Rigidbody>().useGravity);
        Assert.Matches("Wood|Stone", jump.GetComponentInChildren<Renderer>().material.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EffectsSpinOpenDisableAndDestroyThemselves()
    {
        Play.Launch();
        // The speed of every GuidedMissle present is set to 0.1 before the effects are started.
        foreach (GuidedMissle missile in Host.Objects.SelectMany(o => o.GetComponents<GuidedMissle>())) missile.speed = 0.1f;
        Pooled("FarmMapOnePool", new Vector3(2, -0.2f, 80));
        Transform coin = Pooled("MoneyPool", new Vector3(3, 0, 70)).transform;
        Program.Tap("Shop", "ActivateShop", "true");
        Transform preview = Host.Objects.First(o => o.activeInHierarchy && o.GetComponent<RotationScript>() != null && o.GetComponent<RotationScript>().rotate).transform;
        Quaternion coinTurn = coin.rotation, previewTurn = preview.rotation;
        Program.Tap("Gate", "OpenCloseGate");
        Program.Tap("MainCamera", "moveUp");
        Program.Tap("MainCamera", "callMissileAssist");
        Program.Tap("MainCamera", "erasePlayerTimerStart");
        Host.Run(2.5f);
        Assert.NotEqual(coinTurn, coin.rotation);
        Assert.NotEqual(previewTurn, preview.rotation);
        Assert.False(Play.Find("Gate").GetComponent<Renderer>().enabled);
        // After 2.5 seconds six guided missiles are active; one second later none are, and
        // LevelUpParticle has gone as well.
        Assert.Equal(6, Host.Objects.Count(o => o.activeInHierarchy && o.GetComponent<GuidedMissle>() != null));
        Host.Run(1);
        Assert.Equal(0, Host.Objects.Count(o => o.activeInHierarchy && o.GetComponent<GuidedMissle>() != null));
        Assert.Null(Play.Find("LevelUpParticle"));
        Assert.Empty(Host.Errors);
    }

    // A player who runs ahead without waiting for the camera rig, going round buildings.
    static void RunAhead(ref int best)
    {
        // best keeps the highest line the player has reached so far and is updated before the
        // search.
        int x0 = M.cellXPlayerPosition, y0 = M.cellYPlayerPosition;
        best = System.Math.Max(best, y0);
        SortedList grid = M.GetGrid();
        // from maps each reached cell to the cell it was reached from; the start maps to itself
        // and ends the walk back.
        Dictionary<(int, int), (int, int)> from = new Dictionary<(int, int), (int, int)> { [(x0, y0)] = (x0, y0) };
        Queue<(int, int)> open = new Queue<(int, int)>(from.Keys);
        while (open.Count > 0)
        {
            (int x, int y) c = open.Dequeue();
            // The first dequeued cell past best is the nearest one by step count, because the
            // queue is breadth-first.
            if (c.y > best)
            {
                while (from[c] != (x0, y0)) c = from[c];
                Program.Tap("MainCamera", c.y > y0 ? "moveUp" : c.y < y0 ? "moveDown" : c.x > x0 ? "moveRight" : "moveLeft");
                return;
            }
            // Neighbours are tried up, right, left, down, so among equal paths the search prefers
            // moving up.
            foreach ((int x, int y) n in new[] { (c.x, c.y + 1), (c.x + 1, c.y), (c.x - 1, c.y), (c.x, c.y - 1) })
                if (n.x >= 0 && n.x < 9 && n.y >= 0 && n.y > best - 8 && grid.ContainsKey(n.y) && !from.ContainsKey(n) && !Busy(n.x, n.y))
                {
                    from[n] = c;
                    open.Enqueue(n);
                }
        }
    }

    // Cells taken by the active buildings: a two-cell building takes the cell on its right too.
    static List<(int, int)> BuildingCells()
    {
        List<(int, int)> cells = new List<(int, int)>();
        foreach (GameObject b in Host.Objects.Where(o => o.activeInHierarchy && o.CompareTag("Building")))
        {
            (int x, int z) cell = (Mathf.RoundToInt(b.transform.position.x), Mathf.RoundToInt(b.transform.position.z));
            cells.Add(cell);
            // Buildings with these names take their own cell and the next cell in x.
            if (new[] { "Fish", "FishBoat", "GreenCar", "RedCar", "Tires" }.Contains(b.name)) cells.Add((cell.x + 1, cell.z));
        }
        return cells;
    }

    [Theory]
    [InlineData(GameTheme.Zombie)]
    [InlineData(GameTheme.Infinite)]
    [InlineData(GameTheme.Farm)]
    [InlineData(GameTheme.Sea)]
    public void TheMapIsReleasedBehindAndBuiltAheadInEveryTheme(GameTheme theme)
    {
        Play.Launch();
        M.currentTheme = theme;
        CharacterLogistic hits = Player.GetComponent<CharacterLogistic>();
        // A huge invincible time keeps hits from ending the run while the map is walked.
        hits.invincibleTime = 1e6f;
        hits.startInvincibleMode();
        int best = 1;
        for (int i = 0; i < 150; i++)
        {
            RunAhead(ref best);
            Host.Run(0.4f);
            // After every step the map has been built more than eight lines past the player.
            Assert.True(M.GetLastGridLine() > M.cellYPlayerPosition + 8);
        }
        Assert.True(best > 120);
        List<(int, int)> cells = BuildingCells();
        // A cell counted twice would mean two buildings overlap.
        Assert.Equal(cells.Count, cells.Distinct().Count());
        float destroyer = Play.Find("Destroyer").transform.position.z;
        List<GameObject> pieces = Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<GroundScript>() != null).ToList();
        // Every active ground piece belongs to the chosen theme by name prefix, ignoring case, and
        // none lies behind the Destroyer.
        Assert.All(pieces, p => Assert.StartsWith(theme.ToString(), p.name, System.StringComparison.OrdinalIgnoreCase));
        Assert.DoesNotContain(pieces, p => p.transform.position.z < destroyer);
        // Up to four pieces lie between the Destroyer and the end of the map, and one more is built before one leaves.
        Assert.All(Host.Objects.Where(o => o.name.EndsWith("Pool") && o.name.Contains("Map")), o => Assert.InRange(o.GetComponent<EZObjectPool>().ObjectList.Count, 3, 5));
        // The StartSign has been released with the map behind the player.
        Assert.Null(Play.Find("StartSign"));
        Assert.Empty(Host.Errors);
    }
}
