// The three scenes the code names, as the host's stand-in for Unity's scene files: the objects, tags,
// components and inspector values the scripts look up, with prefab templates and no art (placeholders).
using System.Collections.Generic;
using EZObjectPools;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// Builds the objects of each scene in code. Register pairs a scene name and index with a builder.
/// Each builder creates GameObjects, adds components and fills their public fields, so scripts can
/// reach one another by tag, by name or through the references set here.
/// </summary>
public static class Scenes
{
    // The 42 characters of the character screen, in its index order.
    public static readonly string[] Characters = {
        "Boing111", "Ambulance", "Tank", "Helli", "Cop", "Jet1Q", "Jet1B", "FireTruck", "Forklift", "Icecream",
        "JetU", "ClassicCar", "PropellorPlane", "Bed", "ArmyTruck", "BigMonster", "Buggy", "HelliB", "Plane09", "Plane11",
        "TruckS", "TroopCar", "FishingBoat", "FishingBoat9", "Tractor", "JetBB", "Skateboard", "JetDD", "Chair", "Computer",
        "TroopCarB", "HotRod", "SheriffCar", "TankCC", "FastBoat", "ContainerShip", "TractorR", "Fish", "Corn", "Burger",
        "Banana", "Jet111" };

    /// <summary>
    /// These are the 15 map piece prefab names. MapPiece reads the index to choose building sets
    /// (0–3, 4–8, 9–11, 12–14), and the same index picks the pool tag in MapPoolTags, so both
    /// arrays must keep the same length and order.
    /// </summary>
    static readonly string[] MapPieces = {
        "zombieMapOne", "zombieMapTwo", "zombieMapThree", "zombieMapFour",
        "infiniteMapOne", "infiniteMapTwo", "infiniteMapThree", "InfiniteMapFour", "InfiniteMapFive",
        "FarmMapOne", "FarmMapTwo", "FarmMapThree", "SeaMapOne", "SeaMapTwo", "SeaMapThree" };

    /// <summary>
    /// Each entry is both the name and the tag of the holder that pools the map piece at the same
    /// index.
    /// </summary>
    static readonly string[] MapPoolTags = {
        "ZombieMapOnePool", "ZombieMapTwoPool", "ZombieMapThreePool", "ZombieMapFourPool",
        "InfiniteMapOnePool", "InfiniteMapTwoPool", "InfiniteMapThreePool", "InfiniteMapFourPool", "InfiniteMapFivePool",
        "FarmMapOnePool", "FarmMapTwoPool", "FarmMapThreePool", "SeaMapOnePool", "SeaMapTwoPool", "SeaMapThreePool" };

    /// <summary>
    /// The scene names given here are the ones scripts load by name, such as ChangeFlight after a
    /// character purchase.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Start", 0, BuildStart);
        Host.RegisterScene("Level1", 1, BuildLevel);
        Host.RegisterScene("ChangeFlight", 2, BuildChangeFlight);
    }

    /// <summary>
    /// The tag is assigned only when one is given, and activation is set last, after parenting.
    /// Passing active false therefore leaves a fully built but hidden object, which is how every
    /// window here starts.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Sets the position relative to the parent and returns the same object, so calls nest as
    /// At(Obj(...), x, y, z).
    /// </summary>
    static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// The center defaults to the zero vector, the object's origin. Trigger true makes the box a
    /// trigger volume rather than a solid collider.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default(Vector3))
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Each label lives on its own new child of parent, with empty text unless given.
    /// </summary>
    static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
    {
        UILabel label = Add<UILabel>(Obj(name, parent, null, active));
        label.text = text;
        return label;
    }

    static Text UIText(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(Obj(name, parent, null, active));
        t.text = text;
        return t;
    }

    /// <summary>
    /// Creates a bare T that carries only the given name. Every audio clip and sprite in this file
    /// is made this way and holds no data.
    /// </summary>
    static T Named<T>(string name) where T : Object, new()
    {
        T o = new T();
        o.name = name;
        return o;
    }

    /// <summary>
    /// All materials use the Standard shader and differ only by name.
    /// </summary>
    static Material Mat(string name)
    {
        return new Material(Shader.Find("Standard")) { name = name };
    }

    /// <summary>
    /// The pool goes on holder, so the holder's name and tag locate it. With AutoResize on,
    /// TryGetNextObject adds a new copy instead of returning false when all copies are active, so
    /// size is only the starting count.
    /// </summary>
    static EZObjectPool Pool(GameObject holder, GameObject template, int size)
    {
        EZObjectPool pool = Add<EZObjectPool>(holder);
        pool.Template = template;
        pool.PoolSize = size;
        pool.AutoResize = true;
        return pool;
    }

    /// <summary>
    /// Adds a MeshRenderer on a child named Body and returns the parent, not the child, so it can
    /// wrap Host.Prefab and the caller keeps the root.
    /// </summary>
    static GameObject Model(GameObject parent)
    {
        Add<MeshRenderer>(Obj("Body", parent));
        return parent;
    }

    // ---------------------------------------------------------------- scene 0
    static void BuildStart()
    {
        // Every start-screen component is added to this one object, tagged StartGame, and the
        // references between them are set directly below.
        GameObject start = Obj("StartGame", null, "StartGame");
        StartScript startScript = Add<StartScript>(start);
        AdMobScript adMob = Add<AdMobScript>(start);
        adMob.enable = true;
        adMob.adUnitId = "interstitial-unit";
        GoogleServiceScript service = Add<GoogleServiceScript>(start);
        service.enable = true;
        service.leaderboard = "leaderboard-best-score";
        AchivementScript achievements = Add<AchivementScript>(start);
        // The achievement script reports through the same GoogleServiceScript instance that the
        // start script holds.
        achievements.googleServiceScript = service;
        achievements.destructor = "achievement-destructor";
        achievements.jumper = "achievement-jumper";
        achievements.collector = "achievement-collector";
        achievements.kidnapped = "achievement-kidnapped";
        achievements.teleportator = "achievement-teleportator";
        startScript.adMobScript = adMob;
        startScript.googleServiceScript = service;
        CharacterData data = Add<CharacterData>(start);
        data.charName = Characters;
        data.needLevel = new int[42];
        data.power = new int[42];
        // The category array is left at its default, so all 42 entries are Category.Normal, the
        // enum's zero value.
        data.category = new Category[42];
        for (int i = 0; i < 42; i++)
        {
            // needLevel rises by one every four characters: indices 0–3 need level 1, index 10
            // needs 1 + 10 / 4 = 3, and index 41 needs 11.
            data.needLevel[i] = 1 + i / 4;
            // power cycles 0, 5, 10, 15, 20 by index modulo 5; index 7 gets 5 * (7 % 5) = 10.
            data.power[i] = 5 * (i % 5);
        }
        SocialPlatformManager social = Add<SocialPlatformManager>(start);
        // Ids and thresholds are built as parallel arrays of equal length, each id beside its
        // count: 1 and 10 boss kills, and levels 2 and 5.
        social.killEnemyIds = new[] { "achievement-boss-1", "achievement-boss-10" };
        social.killEnemyThresholds = new[] { 1, 10 };
        social.levelIds = new[] { "achievement-level-2", "achievement-level-5" };
        social.levelThresholds = new[] { 2, 5 };
        Add<ADSManager>(start).rewardAdUnitId = "reward-unit";
        Add<IapManager>(start);
    }

    // ---------------------------------------------------------------- Level1
    static void BuildLevel()
    {
        // Pools and handlers first: MainScript.Awake builds the first ground from them.
        GameObject coin = Host.Prefab("Coin");
        // The coin template is a spinning trigger pickup tagged MoneyPref, pooled ten at a time
        // under MoneyPool.
        coin.tag = "MoneyPref";
        Add<MoneyPrefScript>(coin);
        Add<RotationAnim>(coin).velocity = 1f;
        Box(coin, new Vector3(0.5f, 0.5f, 0.5f), true);
        Pool(Obj("MoneyPool", null, "MoneyPool"), coin, 10);

        GameObject bullet = Host.Prefab("Bullet");
        bullet.tag = "HelliBullet";
        // Bullets move without gravity and touch things only as triggers; 40 copies start in
        // BulletPool.
        Add<Rigidbody>(bullet).useGravity = false;
        Box(bullet, new Vector3(0.3f, 0.3f, 0.3f), true);
        Add<UbhBullet>(bullet);
        Pool(Obj("BulletPool", null, "BulletPool"), bullet, 40);

        GameObject vehicles = Obj("MovingObjPool", null, "MovingObjPool");
        // Each of the eight vehicle templates adds its own EZObjectPool to the same MovingObjPool
        // holder, two copies apiece, so that holder ends up with eight pool components. Vehicle
        // boxes are solid, not triggers.
        foreach (string name in new[] { "TankCar", "TractorCar", "Chicken", "SailBoat", "FuelTruck", "RedTruck", "BunkBed", "ContainerBoat" })
        {
            GameObject vehicle = Model(Host.Prefab(name));
            MovingScript moving = Add<MovingScript>(vehicle);
            moving.move = true;
            Box(vehicle, new Vector3(0.8f, 0.8f, 0.8f));
            Pool(vehicles, vehicle, 2);
        }

        // MapPiece looks templates up by these keys, so every name it uses must be added here or
        // the lookup throws KeyNotFoundException.
        Dictionary<string, GameObject> buildings = new Dictionary<string, GameObject>();
        foreach (string name in new[] { "House", "Tree", "Crate", "Haystack", "Rock", "Fish", "FishBoat", "GreenCar", "RedCar", "Tires" })
        {
            buildings[name] = Model(Host.Prefab(name));
            buildings[name].tag = "Building";
        }
        // BuildingPool receives a plain array of all ten templates rather than an EZObjectPool;
        // its holder is tagged BuildingPool.
        Add<BuildingPool>(Obj("BuildingPool", null, "BuildingPool")).buildings = new List<GameObject>(buildings.Values).ToArray();

        // These materials are shared by every map piece, but only index 12 hands them on, to its
        // GroundWithPlatform.
        Material[] platformMaterials = { Mat("Wood"), Mat("Stone") };
        GameObject[] levelParts = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            // Each template goes both into levelParts, which LevelPartsScript receives further
            // down, and into its own pool of three copies.
            levelParts[i] = MapPiece(MapPieces[i], i, buildings, platformMaterials);
            Pool(Obj(MapPoolTags[i], null, MapPoolTags[i]), levelParts[i], 3);
        }

        GameObject road = Host.Prefab("EnemyRoad");
        // The road template's collider sits on a child tagged EnemyRoad. It is a solid 3 x 0.2 x 9
        // box offset to (2, 0, 2), so it spans x = 0.5 to 3.5 and z = -2.5 to 6.5.
        Box(Obj("Road", road, "EnemyRoad"), new Vector3(3, 0.2f, 9), false, new Vector3(0, 0, 0)).transform.localPosition = new Vector3(2, 0, 2);
        // There are two lanes: lane 1 at x = 3 and lane 2 at x = 1. Each gets a respawn point at z
        // = -4 facing forward and one at z = 8 turned 180 degrees. Each pass also adds a
        // MovingObjectsGround to the road root, so the road carries two, one per lane.
        for (int lane = 1; lane <= 2; lane++)
        {
            float x = lane == 1 ? 3 : 1;
            At(Obj("Respawn", road, "RespawnPoint"), x, 0.2f, -4);
            At(Obj("Respawn", road, "RespawnPoint"), x, 0.2f, 8).transform.localRotation = Quaternion.Euler(0, 180, 0);
            Add<MovingObjectsGround>(road).lane = lane;
        }
        // The one road template is pooled under four tags, two copies each.
        foreach (string tag in new[] { "ZombieEnemyRoadPool", "InfiniteEnemyRoadPool", "FarmEnemyRoadPool", "SeaEnemyRoadPool" })
            Pool(Obj(tag, null, tag), road, 2);

        GameObject assistItem = Host.Prefab("MissileAssist");
        assistItem.tag = "MissileAssistPref";
        Box(assistItem, new Vector3(0.5f, 0.5f, 0.5f), true);
        // This pool has no tag; ItemHandler gets it by reference further down.
        EZObjectPool assistItemPool = Pool(Obj("MissileAssistItemPool"), assistItem, 4);

        GameObject missile = Host.Prefab("Missile");
        Add<GuidedMissle>(missile);
        // The missile's ParticleSystemDisable is handed the particle system on its Trail child.
        // GetComponentInChildren finds that same system, since the root has none, and sets its
        // duration to 3 seconds.
        Add<ParticleSystemDisable>(missile).Particles = Add<ParticleSystem>(Obj("Trail", missile));
        missile.GetComponentInChildren<ParticleSystem>().duration = 3f;
        // Six missile pools share the one template, three copies each.
        foreach (string tag in new[] { "MissilePool", "MissileFishPool", "MissileCornPool", "MissileBurgerPool", "MissileBananaPool", "Missile111Pool" })
            Pool(Obj(tag, null, tag), missile, 3);
        GameObject assistMissile = Host.Prefab("AssistMissile");
        // The assist missile is flagged isAssist and given a TimedDisable of 3 seconds. Its
        // untagged pool goes to MainScript further down.
        Add<GuidedMissle>(assistMissile).isAssist = true;
        Add<TimedDisable>(assistMissile).DisableTime = 3f;
        EZObjectPool assistMissilePool = Pool(Obj("MissileAssistPool"), assistMissile, 5);

        GameObject moneyObject = Obj("Money", null, "Money");
        MoneyHandler money = Add<MoneyHandler>(moneyObject);
        // The coin label shares the Money object with MoneyHandler, and the result window later
        // reads it as srcCoin.
        UILabel moneyLabel = Add<UILabel>(moneyObject);
        GameObject scoreObject = Obj("Score", null, "Score");
        ScoreHandler score = Add<ScoreHandler>(scoreObject);
        // The score label starts at 0 and the top score label starts empty.
        score.scoreLabel = Label("ScoreLabel", scoreObject, "0");
        score.topScoreLabel = Label("TopScoreLabel", scoreObject);
        UIText("ScoreTitle", scoreObject, "Score");

        GameObject expObject = Obj("ExpBar", null, "ExpBar");
        ExpManager exp = Add<ExpManager>(expObject);
        exp.expBar = Add<UISlider>(Obj("ExpSlider", expObject));
        exp.levelText = Label("PlayerLevel", expObject);

        // The level-up effect does not play when it wakes.
        Add<ParticleSystem>(Obj("LevelUpParticle", null, "LevelUpParticle")).playOnAwake = false;
        Light sun = Add<Light>(Obj("Sun", null, "Sun"));
        At(Obj("ShopCharactersRespawn", null, "ShopCharactersRespawn"), 0, 50, 0);

        // The camera rig: it moves forward once the run starts; the camera, the border and the
        // Destroyer box behind the camera, and the boss and its gun ride on it.
        GameObject rig = Obj("CameraRig");
        CameraMovingScript rigMover = Add<CameraMovingScript>(rig);
        rigMover.movingSpeed = 0.5f;
        // The Destroyer box is 40 wide and sits at z = -8 on the rig, five units behind the Border
        // at z = -3.
        GameObject destroyer = At(Obj("Destroyer", rig), 4, 0, -8);
        Box(destroyer, new Vector3(40, 1.1f, 1), true);
        // Gravity is off so the box does not fall; Unity reports trigger contacts only when one of
        // the two colliders has a Rigidbody.
        Add<Rigidbody>(destroyer).useGravity = false;
        Add<Destroyer>(destroyer);
        GameObject border = At(Obj("Border", rig, "Border"), 4, 0, -3);
        Box(border, new Vector3(40, 4, 1), true);
        BorderScript borderScript = Add<BorderScript>(border);
        // The UFO template carries two boxes: a solid 1.5 x 0.5 x 1.5 body and a 4.2-tall trigger
        // column centered 2.6 below it, which spans y = -4.7 to -0.5.
        borderScript.ufoPrefab = Host.Prefab("UFO");
        Add<UFO>(borderScript.ufoPrefab);
        Box(borderScript.ufoPrefab, new Vector3(1.5f, 0.5f, 1.5f));
        Box(borderScript.ufoPrefab, new Vector3(0.6f, 4.2f, 0.6f), true, new Vector3(0, -2.6f, 0));
        At(Obj("JetBlue", rig, "JetBlue"), 3, 0, 1);
        // Zones ahead of the camera at the player's feet (below bullets and platforms): a player who
        // runs ahead speeds the rig up; once the rig has caught up, the nearer zone gives the speed back.
        MainCameraPositionScript ahead = Add<MainCameraPositionScript>(At(Obj("SpeedUpZone", rig), 4, -0.4f, 24));
        // Centered at z = 24 with depth 32, this zone covers z = 8 to 40 ahead of the rig and y =
        // -0.6 to -0.2. The return zone covers z = 2 to 6, so the two never overlap.
        Box(ahead.gameObject, new Vector3(40, 0.4f, 32), true);
        ahead.movingSpeed = 4;
        MainCameraPositionScript behind = Add<MainCameraPositionScript>(At(Obj("ReturnSpeedZone", rig), 4, -0.4f, 4));
        Box(behind.gameObject, new Vector3(40, 0.4f, 4), true);
        // Unlike the zone ahead, this one keeps the default movingSpeed and has forvard set to
        // false.
        behind.forvard = false;
        SelfDestroyer sign = Add<SelfDestroyer>(Model(Obj("StartSign")));
        // The StartSign is not on the rig; it is given the rig as target with a trigger distance
        // of 10.
        sign.target = rig;
        sign.triggerDistance = 10;

        GameObject enemies = At(Obj("EnemyManager", rig), 0, 3, 0);
        EnemyManager enemyManager = Add<EnemyManager>(enemies);
        // The gun sits at local y = -2.8 under an EnemyManager raised 3, so about 0.2 above the
        // rig origin and 11 units ahead.
        GameObject gun = At(Obj("ShotControl", enemies), 0, -2.8f, 11);
        Add<UbhSpreadNwayShot>(gun);
        enemyManager.shotCtrl = Add<ShotControl>(gun);
        enemyManager.EnemyBossExceptFirst = new GameObject[40];
        // Boss1 to Boss40 fill indices 0–39. Even indices aim and odd ones fire circles, so Boss1
        // aims and Boss2 fires a ring.
        for (int i = 0; i < 40; i++) enemyManager.EnemyBossExceptFirst[i] = Boss(Host.Prefab("Boss" + (i + 1)), i % 2 == 0 ? Shot.Aiming : Shot.Circular);
        // The first boss is a plain child of EnemyManager rather than a prefab. It gets no
        // Shooter, because its shot is null, and it is the target the enemy HUD follows.
        GameObject firstBoss = Boss(At(Obj("EnemyHelli", enemies), -2.8f, -2.88f, 11), null);

        // MainCamera rides the rig at (3.2, 8, -5), and its object also hosts most game scripts
        // alongside MainScript.
        GameObject cameraObject = At(Obj("MainCamera", rig, "MainCamera"), 3.2f, 8, -5);
        Camera camera = Add<Camera>(cameraObject);
        AudioSource effects = Add<AudioSource>(cameraObject);
        SettingsScript settings = Add<SettingsScript>(cameraObject);
        LanguageManager language = Add<LanguageManager>(cameraObject);
        MainScript main = Add<MainScript>(cameraObject);
        LevelPartsScript parts = Add<LevelPartsScript>(cameraObject);
        parts.levelParts = levelParts;
        parts.mainScript = main;
        CharactersScript characters = Add<CharactersScript>(cameraObject);
        // There are 43 slots: index 0 is Robomorpher at cost 0, and slot i + 1 holds
        // Characters[i], one ahead of CharacterData and the change screen. Cost cycles 100, 150,
        // 200, 250, so Characters[5] (Jet1Q) lands in slot 6 for 100 + 50 * (5 % 4) = 150.
        characters.characters = new GameObject[43];
        characters.characters[0] = Character("Robomorpher", 0);
        for (int i = 0; i < 42; i++) characters.characters[i + 1] = Character(Characters[i], 100 + 50 * (i % 4));
        SoundManager sound = Add<SoundManager>(cameraObject);
        sound.clipAudioSource = effects;
        // Every public AudioClip field, instance or static, gets a clip named after the field,
        // since GetFields without flags returns only public fields. Array fields do not match
        // typeof(AudioClip), so they are filled by hand next.
        foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, Named<AudioClip>(f.Name));
        sound.defaultJumps = new[] { Named<AudioClip>("jump1"), Named<AudioClip>("jump2") };
        sound.defaultHits = new[] { Named<AudioClip>("hit1") };
        LevelManager levels = Add<LevelManager>(cameraObject);
        // The item pool built earlier reaches ItemHandler only through this reference, since it
        // has no tag.
        Add<ItemHandler>(cameraObject).missileAssistPool = assistItemPool;
        PortalLogistic portals = Add<PortalLogistic>(cameraObject);
        // The portal template is built by the same Portal helper that places portals inside the
        // first four map pieces.
        portals.portalPref = Portal(Host.Prefab("Portal"));
        portals.mainScript = main;
        portals.scoreHandler = score;
        portals.soundManager = sound;
        Add<QuestionLogistic>(cameraObject).questionPref = Model(Host.Prefab("Question"));

        // Windows, HUD and menus.
        GameObject loading = Obj("LoadingWindow", null, null, false);
        // All windows start inactive, with no parent.
        GameObject resultWindow = Obj("ResultWindow", null, null, false);
        GameObject continueWindow = Obj("ContinueWindow", null, null, false);
        // Both the continue and the credit handlers reference the result window, and the continue
        // handler also holds MainScript.
        ContinueEventHandler continueHandler = Add<ContinueEventHandler>(continueWindow);
        continueHandler.resultWindow = resultWindow;
        continueHandler.mainScript = main;
        Label("ContinueTitle", continueWindow, "Continue?");
        GameObject creditWindow = Obj("CreditWindow", null, null, false);
        Add<CreditEventHandler>(creditWindow).resultWindow = resultWindow;
        GameObject gachaWindow = Obj("GachaWindow", null, null, false);
        GachaEventHandler gacha = Add<GachaEventHandler>(gachaWindow);
        gacha.resultWindow = resultWindow;
        gacha.soundManager = sound;
        gacha.characterLabel = Label("WonCharacter", gachaWindow);
        UniShare share = Add<UniShare>(Obj("Share"));

        ResultEventHandler result = Add<ResultEventHandler>(resultWindow);
        // The gacha and result handlers point at each other: the gacha handler holds the result
        // handler, and the result handler holds the gacha window.
        gacha.resultEventHandler = result;
        result.creditWindow = creditWindow;
        result.gachaWindow = gachaWindow;
        result.resultPanel = Obj("ResultPanel", resultWindow);
        result.InAppPanel = Obj("InAppPanel", resultWindow, null, false);
        // The rolling number component sits on the ResultScore label's own object.
        result.animScore = Add<QbRollingNumbers>(Label("ResultScore", result.resultPanel).gameObject);
        result.bestScore = Label("BestScore", result.resultPanel);
        result.coin = Label("ResultCoin", result.resultPanel);
        // The coin scale tween grows to 1.3 and starts disabled.
        result.coinScaleAnim = Add<TweenScale>(result.coin.gameObject);
        result.coinScaleAnim.to = new Vector3(1.3f, 1.3f, 1.3f);
        result.coinScaleAnim.enabled = false;
        result.rewardAdSprite = Obj("RewardAdSprite", result.resultPanel, null, false);
        result.loadingWindow = loading;
        result.coinRewardAnim = Obj("CoinRewardAnim", result.resultPanel, null, false);
        result.srcCoin = moneyLabel;
        result.gachaSprite = Obj("GachaSprite", result.resultPanel);
        result.soundManager = sound;
        result.uniShare = share;
        GameObject adIcon = Obj("AdIcon", result.resultPanel);
        // The ad icon tweens up to 0.2 in a loop.
        result.adAnim = Add<TweenPosition>(adIcon);
        result.adAnim.to = new Vector3(0, 0.2f, 0);
        result.adAnim.loop = true;
        result.adIconSprite = Add<UISprite>(adIcon);
        // The add-coin label starts hidden and is handed over as a GameObject, not as a label.
        result.addCoinLabel = Label("AddCoinLabel", result.resultPanel, "", false).gameObject;

        GameObject hudObject = Obj("EnemyHud");
        EnemyHudManager enemyHud = Add<EnemyHudManager>(hudObject);
        UIFollowTarget follow = Add<UIFollowTarget>(hudObject);
        // The enemy HUD follows the first boss, with destroyWithTarget off so the HUD is not
        // removed along with it.
        follow.target = firstBoss.transform;
        follow.destroyWithTarget = false;
        enemyHud.level = Label("BossLevel", hudObject);
        enemyHud.bossIcon = Add<UISprite>(Obj("BossIcon", hudObject));
        enemyHud.energyBar = Add<UISlider>(Obj("EnergyBar", hudObject));
        enemyHud.currentEnergyText = Label("Energy", hudObject);
        // The rolling numbers share the Energy label's object.
        enemyHud.animEnergyText = Add<QbRollingNumbers>(enemyHud.currentEnergyText.gameObject);
        enemyHud.maxEnergyText = Label("MaxEnergy", hudObject);
        NaviManager navi = Add<NaviManager>(Obj("Navigation"));
        navi.slider = Add<UISlider>(Obj("NaviSlider", navi.gameObject));

        main.startMenu = Obj("StartMenu");
        main.bossWarning = Obj("BossWarning", null, null, false);
        main.missileAssistPool = assistMissilePool;
        main.enemyManager = enemyManager;
        main.enemyHud = enemyHud;
        main.naviManager = navi;
        main.levelManager = levels;
        main.pauseWindow = Obj("PauseWindow", null, null, false);
        Label("PauseTitle", main.pauseWindow, "Pause");
        main.resultWindow = resultWindow;
        main.continueWindow = continueWindow;
        main.quitWindow = Obj("QuitWindow", null, null, false);
        Label("QuitTitle", main.quitWindow, "Quit?");
        main.firstShot = Obj("FirstShot", null, null, false);
        Label("FirstShotHint", main.firstShot, "Tap to shoot");
        main.uniShare = share;
        // The music source is a child of the camera and starts with the main track assigned.
        main.bgmSource = Add<AudioSource>(Obj("Bgm", cameraObject));
        main.mainBgm = Named<AudioClip>("mainBgm");
        main.bossBgm = Named<AudioClip>("bossBgm");
        main.bgmSource.clip = main.mainBgm;

        GameObject menuObject = Obj("Menu");
        MenuScript menu = Add<MenuScript>(menuObject);
        // Only the main menu stays active; the other four are switched off once built.
        menu.mainMenu = Menu("MainMenu", language, "Play", "Settings", "Shop", "About");
        menu.settingsMenu = Menu("SettingsMenu", language, "Sound", "Shadows");
        menu.languageMenu = Menu("LanguageMenu", language, "Language");
        menu.shopMenu = Menu("ShopMenu", language, "Buy", "Select");
        menu.aboutMenu = Menu("AboutMenu", language, "About");
        menu.settingsMenu.SetActive(false);
        menu.languageMenu.SetActive(false);
        menu.shopMenu.SetActive(false);
        menu.aboutMenu.SetActive(false);
        // The free coins button is a child of the main menu.
        menu.makeMoneyButtons = new[] { Obj("FreeCoinsButton", menu.mainMenu) };
        menu.score = scoreObject;
        menu.timers = new[] { UIText("RemainTimer", menu.mainMenu).gameObject };
        menu.languageManger = language;

        // The sound and shadow images live in the settings menu, each with an on and an off
        // sprite.
        settings.soundImage = Add<Image>(Obj("SoundImage", menu.settingsMenu));
        settings.soundOnSprite = Named<Sprite>("soundOn");
        settings.soundOffSprite = Named<Sprite>("soundOff");
        settings.shadowImage = Add<Image>(Obj("ShadowImage", menu.settingsMenu));
        settings.shadowOnSprite = Named<Sprite>("shadowOn");
        settings.shadowOffSprite = Named<Sprite>("shadowOff");

        Shop shop = Add<Shop>(Obj("Shop"));
        shop.closedMaterial = Mat("Silhouette");
        // The shop camera starts inactive, beside the main camera reference.
        shop.shopCamera = Obj("ShopCamera", null, null, false);
        shop.mainCamera = camera;
        shop.buyButton = Obj("BuyButton", menu.shopMenu);
        shop.selectButton = Obj("SelectButton", menu.shopMenu);
        // characterPrice is stored as the text's GameObject, while characterName is stored as the
        // Text itself.
        shop.characterPrice = UIText("CharacterPrice", menu.shopMenu).gameObject;
        shop.characterName = UIText("CharacterName", menu.shopMenu);
        shop.buyText = Obj("BuyText", menu.shopMenu);
        shop.priceImage = Add<Image>(Obj("PriceImage", menu.shopMenu)).gameObject;
        shop.settingsScript = settings;
    }

    /// <summary>
    /// Builds one map piece template: a solid 9 x 14 ground box at (2, 0, -7.5), spanning x = -2.5
    /// to 6.5 and z = -14.5 to -0.5, plus a GroundScript whose building templates are chosen by
    /// index. Indices 0–3 also get a portal, 9 a gate and 12 a set of platforms.
    /// </summary>
    static GameObject MapPiece(string name, int index, Dictionary<string, GameObject> buildings, Material[] platformMaterials)
    {
        GameObject piece = Host.Prefab(name);
        Box(At(Obj("Ground", piece, "Ground"), 2, 0, -7.5f), new Vector3(9, 0.2f, 14));
        GroundScript ground = Add<GroundScript>(piece);
        // Index 10, for example, fails index < 4 and index < 9, passes index < 12, and gets
        // Haystack, Tree and GreenCar.
        string[] names = index < 4 ? new[] { "House", "Crate", "GreenCar", "RedCar", "Tires" }
            : index < 9 ? new[] { "Rock", "Crate", "Tires" }
            : index < 12 ? new[] { "Haystack", "Tree", "GreenCar" }
            : new[] { "Rock", "Fish", "FishBoat" };
        ground.buildings = System.Array.ConvertAll(names, n => buildings[n]);
        // Every zombie piece has a portal on line 4 of its section, column 3 (the first section keeps
        // lines -1..5 free of buildings, so a run can reach it).
        if (index < 4) Portal(At(Obj("Portal", piece), 1, 0.5f, -9));
        // Only index 9 gets a gate, at (0, 0, -2), with a renderer and GateScript on the same
        // object.
        if (index == 9) Add<GateScript>(Add<MeshRenderer>(At(Obj("Gate", piece), 0, 0, -2)).gameObject);
        if (index == 12)
        {
            // Only index 12 gets platforms: one sliding right at 0.5, a jump platform in a
            // Platforms group, and a hovering one.
            GameObject platform = Model(At(Obj("MovingPlatform", piece), 2, 0.3f, -5));
            Box(platform, new Vector3(1, 0.2f, 1));
            MovingPlatform mover = Add<MovingPlatform>(platform);
            mover.moveDirection = Vector3.right;
            mover.movingSpeed = 0.5f;
            mover.move = true;
            GameObject platforms = At(Obj("Platforms", piece), 0, 0.3f, -10);
            Add<GroundWithPlatform>(platforms).platformMaterials = platformMaterials;
            // The jump platform sits at (2, 0, 0) inside Platforms, which puts it at (2, 0.3, -10)
            // in the piece. It carries a spring joint, an animator and two Part children.
            GameObject jump = Model(At(Obj("JumpPlatform", platforms, "JumpPlatform"), 2, 0, 0));
            Box(jump, new Vector3(1, 0.2f, 1));
            Add<Rigidbody>(jump).useGravity = false;
            Add<SpringJoint>(jump);
            Add<Animator>(jump);
            Add<JumpPlatformEffect>(jump);
            Obj("Part", jump);
            Obj("Part", jump);
            GameObject hover = Model(At(Obj("HoveringPlatform", piece), 6, 0.3f, -12));
            Box(hover, new Vector3(1, 0.2f, 1));
            Add<Rigidbody>(hover).useGravity = false;
            Add<HoveringEffect>(hover).hover = true;
            // HoverRange is a 1-unit trigger cube at the hovering platform's x and z, raised one
            // unit, so it spans y = 0.5 to 1.5.
            Box(At(Obj("HoverRange", piece), 6, 1, -12), new Vector3(1, 1, 1), true);
        }
        return piece;
    }

    static GameObject Portal(GameObject portal)
    {
        // The trigger is a 0.6 cube lifted 0.6, spanning y = 0.3 to 0.9 above the portal's origin.
        Portal script = Add<Portal>(portal);
        // Floats above the bullets' height; a jumping player reaches it.
        Box(portal, new Vector3(0.6f, 0.6f, 0.6f), true, new Vector3(0, 0.6f, 0));
        Model(portal);
        script.teleportParticleSys = Add<ParticleSystem>(Obj("TeleportParticles", portal));
        Add<MeshRenderer>(script.teleportParticleSys.gameObject);
        // Teleport particles wait to be played, while the active particles keep the default
        // playOnAwake.
        script.teleportParticleSys.playOnAwake = false;
        script.activeParticles = Add<ParticleSystem>(Obj("ActiveParticles", portal));
        return portal;
    }

    // Bosses after the first also fire rings or aimed bursts (Shooter).
    static GameObject Boss(GameObject boss, Shot? shot)
    {
        // Both the boss root and its Body child are tagged EnemyHelli, and the Body box is the
        // solid 2 x 1 x 2 collider.
        boss.tag = "EnemyHelli";
        Add<Shake>(boss);
        Add<DeadAnim>(boss);
        Box(Obj("Body", boss, "EnemyHelli"), new Vector3(2, 1, 2));
        Box(At(Obj("Rotor", boss), 0, 0.6f, 0), new Vector3(2, 0.1f, 0.3f));
        Add<ParticleSystem>(Obj("Explosion", boss)).playOnAwake = false;
        // A null shot, used only for the first boss, returns before a Shooter is added.
        if (shot == null) return boss;
        Shooter shooter = Add<Shooter>(boss);
        // Shots leave from the boss's own transform.
        shooter.firePosition = boss.transform;
        shooter.shot = shot.Value;
        return boss;
    }

    static GameObject Character(string name, int cost)
    {
        GameObject character = Model(Host.Prefab(name));
        // Each character is tagged with its own name and has a Rigidbody left at its defaults and
        // a solid 0.8 box.
        character.tag = name;
        Add<Rigidbody>(character);
        Box(character, new Vector3(0.8f, 0.8f, 0.8f));
        Add<CharacterLogistic>(character).characterCost = cost;
        Add<RotationScript>(character);
        Add<ParticleSystem>(Obj("Smoke", character)).playOnAwake = false;
        // Each player brings its own death HUD: continueInGame destroys the used one.
        GameObject hud = Obj("playerHud", character, "playerHud");
        // The HUD follows its own character.
        Add<UIFollowTarget>(hud).target = character.transform;
        GameObject deadSprite = Obj("DeadSprite", hud);
        // The death sprite's move to y = 2, its scale to 2 and the sprite itself all start
        // disabled.
        TweenPosition deadMove = Add<TweenPosition>(deadSprite);
        deadMove.to = new Vector3(0, 2, 0);
        deadMove.enabled = false;
        TweenScale deadScale = Add<TweenScale>(deadSprite);
        deadScale.to = new Vector3(2, 2, 2);
        deadScale.enabled = false;
        Add<UISprite>(deadSprite).enabled = false;
        return character;
    }

    static GameObject Menu(string name, LanguageManager language, params string[] texts)
    {
        GameObject menu = Obj(name);
        Add<Animator>(menu);
        Add<MenuFlowScript>(menu);
        // Each key becomes a text object named after the key and showing the key, with a Localizer
        // tied to the shared LanguageManager.
        foreach (string key in texts) Add<Localizer>(UIText(key, menu, key).gameObject).languageManager = language;
        return menu;
    }

    // ---------------------------------------------------------------- ChangeFlight
    static void BuildChangeFlight()
    {
        // The character screen keeps 42 slots in Characters order, the same indexing as
        // CharacterData, with no Robomorpher slot.
        GameObject screen = Obj("ChangeCharacter");
        ChangeCharacterEventHandler handler = Add<ChangeCharacterEventHandler>(screen);
        GameObject scroll = Obj("ScrollPanel", screen);
        // All seven arrays are parallel, 42 long, and filled by the same loop index.
        handler.characterList = new GameObject[42];
        handler.rotationAnims = new TweenRotation[42];
        handler.isInAppAvailable = new bool[42];
        handler.names = new UILabel[42];
        handler.options = new UILabel[42];
        handler.needLevels = new UILabel[42];
        handler.newSprites = new UISprite[42];
        for (int i = 0; i < 42; i++)
        {
            GameObject slot = Obj("Slot" + (i + 1), scroll);
            handler.characterList[i] = Model(Obj("Model" + (i + 1), slot));
            // Each model is scaled by 60 and gets a looping 360-degree turn that starts disabled.
            handler.characterList[i].transform.localScale = new Vector3(60, 60, 60);
            handler.rotationAnims[i] = Add<TweenRotation>(handler.characterList[i]);
            handler.rotationAnims[i].to = new Vector3(0, 360, 0);
            handler.rotationAnims[i].loop = true;
            handler.rotationAnims[i].enabled = false;
            // Odd indices are marked as in-app: Slot2 (Ambulance) is, and Slot1 (Boing111) is not.
            handler.isInAppAvailable[i] = i % 2 == 1;
            handler.names[i] = Label("Name" + (i + 1), slot, Characters[i]);
            handler.options[i] = Label("Option" + (i + 1), slot);
            handler.needLevels[i] = Label("NeedLevel" + (i + 1), slot);
            handler.newSprites[i] = Add<UISprite>(Obj("New" + (i + 1), slot));
            handler.newSprites[i].enabled = false;
        }
        handler.scrollPanel = scroll;
        // The select button, the in-app button and the loading window start hidden, while the
        // restore button shows.
        handler.SelectButton = Obj("SelectButton", screen, null, false);
        handler.InAppButton = Obj("InAppButton", screen, null, false);
        handler.loadingWindow = Obj("LoadingWindow", screen, null, false);
        handler.restoreButton = Obj("RestoreButton", screen);
        handler.currentLevel = Label("CurrentLevel", screen);
    }
}
