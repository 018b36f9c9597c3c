/*
 * Runs a grid-based hop game from one MonoBehaviour. It keeps a rolling grid of rows keyed by row
 * number and places pooled ground pieces, buildings and enemy roads onto it. It moves the player
 * one cell per button press and runs a helicopter boss that follows the player and takes damage
 * when the player reaches new forward rows. Awake fills the grid and Start spawns the player;
 * after that, each FixedUpdate applies the queued jump, squash and stretch, movement, facing,
 * camera follow and boss tracking. Boss death schedules respawnBoss through Invoke, which advances
 * the boss index and can switch the theme used for enemy roads. The death, continue and result
 * flow shares the stopGame, gameStarted, DeadOnce and isFirstTry flags with the other scripts that
 * call in.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using EZObjectPools;
using UnityEngine.UI;

public class MainScript : MonoBehaviour
{

    //objects with this script:
    //camera
    // can't use serialization due to auto generation grid

    public GameObject startMenu;
    public GameObject bananaMissile;
    public GameObject cornMissile;
    public GameObject fishMissile;
    public GameObject bossWarning;
    public EZObjectPool mapZombieOnePool;
    public EZObjectPool mapZombieTwoPool;
    public EZObjectPool mapZombieThreePool;
    public EZObjectPool mapZombieFourPool;
    public EZObjectPool mapZombieEnemyRoadPool;
    public EZObjectPool missilePool;
    public EZObjectPool missileAssistPool;
    private EZObjectPool bulletPool;
    public EZObjectPool mapInfiniteOnePool;
    public EZObjectPool mapInfiniteTwoPool;
    public EZObjectPool mapInfiniteThreePool;
    public EZObjectPool mapInfiniteFourPool;
    public EZObjectPool mapInfiniteFivePool;
    public EZObjectPool mapInfiniteEnemyRoadPool;
    public EZObjectPool mapFarmOnePool;
    public EZObjectPool mapFarmTwoPool;
    public EZObjectPool mapFarmThreePool;
    public EZObjectPool mapFarmEnemyRoadPool;
    public EZObjectPool mapSeaOnePool;
    public EZObjectPool mapSeaTwoPool;
    public EZObjectPool mapSeaThreePool;
    public EZObjectPool mapSeaEnemyRoadPool;
    public EnemyManager enemyManager;
    public EnemyHudManager enemyHud;
    public NaviManager naviManager;
    public LevelManager levelManager;
    public ExpManager expManager;
    public GameObject pauseWindow;
    public GameObject resultWindow;
    public GameObject continueWindow;
    public GameObject quitWindow;
    public GameObject firstShot;
    public UniShare uniShare;

    /// <summary>
    /// Width of every grid row: each row built by addDataToGridDataStructure holds this many cells,
    /// and GetPlayerPosition rejects any column outside 0 to maxXCell - 1.
    /// </summary>
    public int maxXCell = 9;
    public int maxYCell = 10;
    /// <summary>
    /// Current target cell, column then row. The player is spawned at (column, 0, row), so a cell
    /// maps to world x = column and z = row. The move buttons change these values before the target
    /// is checked.
    /// </summary>
    public int cellXPlayerPosition = 3;
    public int cellYPlayerPosition = 1;
    public float minSwipeDist = 50.0f;
    public float maxSwipeTime = 0.5f;
    public float timerToStopLevel = 2.0f;
    public float groundOffset = 2.0f;
    public float minPlayerX = 2.0f;
    [Range(0.5f, 5.0f)]
    public float helliSpeed = 0.5f;
    /// <summary>
    /// Percent chance per attempt of adding an enemy road after a ground piece. Random.Range(0,
    /// 100) yields 0 to 99, so a value of 10 succeeds one time in ten on average.
    /// </summary>
    public int probGenEnemyRoad = 10;
    /// <summary>
    /// Number of enemy road rolls per BuildGrid call, so up to this many roads of three rows each
    /// can follow one ground piece.
    /// </summary>
    public int maxContinousEnemyRoad = 3;

    /// <summary>
    /// True while the boss exists and follows the player; cleared on boss death and set again by
    /// respawnBoss.
    /// </summary>
    public bool isAliveBoss = true;

    /// <summary>
    /// Name of the method that Invoke runs to end the boss warning; it must match eraseWarningBoss
    /// or the warning is never removed.
    /// </summary>
    private const string ERASE_WARNING_BOSS = "eraseWarningBoss";

    /// <summary>
    /// Rows the player has already reached. A forward hop into a row not in this list fires a
    /// missile. Start seeds the list with the spawn row, so that row never counts.
    /// </summary>
    private List<int> enteredPositions = new List<int>();
    /// <summary>
    /// Map grid keyed by row number; each value is an array of maxXCell cell records. Rows are
    /// added at the top key and removed from index 0, so the lowest key is always the oldest row.
    /// </summary>
    SortedList grid = new SortedList();
    private Camera mainCamera;
    private LevelPartsScript levelPartsScript;
    private GameObject player;
    private CharactersScript charactersScript;
    private Transform playerTransform;
    /// <summary>
    /// Key of the newest grid row; starting at -2 makes the first added row -1.
    /// </summary>
    private int lastGridLine = -2;
    private bool movePlayer = false;
    private float fingerStartTime = 0.0f;
    private Vector2 fingerStartPos = Vector2.zero;        //first position when started swipe
    private bool isSwipe = false;
    private Rigidbody characterRigidbody;
    private CharacterCharacteristics characteristics;
    private int angle = 0;
    private int previousAngle = 0;
    private Vector3 newPlayerPosition;
    private Vector3 characterSavedScale;
    private bool changeScale = false;
    private int cellXPlayerPositionSaved;
    private int cellYPlayerPositionSaved;
    private bool jumpRotate = false;
    private bool stopGame = false;
    private bool menuActive;
    private bool onPlatform = false;
    private ScoreHandler scoreHandler;
    private CharacterLogistic characterLogistic;
    private CameraMovingScript cameraMovingScript;
    private bool gameStarted = false;
    private AdMobScript admobScript;
    private AchivementScript achivementScript;
    Vector3 playerLocalScale;


    public Transform enemyHelliTransform;
    private Shake helliShaker;                      //Instance for helli gameobject
    private float helliPivotY;                      //first helli gameobject position y value
    private Vector3 playerTrackingPos = new Vector3();           // variable player position is applied to camera smoothly
    private Vector3 enemyTrackingPos = new Vector3();
    private RuntimePlatform runtimePlatform;
    private bool isUserFingerUp;
    private bool isInfinityMap = false;
    public GameTheme currentTheme;
    private int themeIndex;
    /// <summary>
    /// Rows added per ground piece. BuildGrid adds this many and deleteGridGroundAmount removes the
    /// same count.
    /// </summary>
    private int amountOfMapYCell = 14;
    /// <summary>
    /// Position of the current boss within its theme. respawnBoss steps it up to 9, and
    /// helliIsDamaged uses it for navigation.
    /// </summary>
    private int indexOfBoss = 1;
    /// <summary>
    /// True until the first ground piece is decorated; that first piece gets buildings on fewer
    /// rows than later ones.
    /// </summary>
    private bool noBuildInFirst = true;
    private bool isKidnappedByUFO = false;
    /// <summary>
    /// False while a respawned boss is still flying to its start depth; missiles are held during
    /// that time.
    /// </summary>
    private bool isBossMoveFirstPosition = true;
    private bool DeadOnce = false;
    private SoundManager soundManager;
    /// <summary>
    /// The first death offers the continue window; after a continue this is false, and the next
    /// death shows results.
    /// </summary>
    private bool isFirstTry = true;
    public bool isFirstTheme = true;
    private bool isTrackingPlayer = true;
    private bool isDeadFromBullet = false;
    private bool gameOverSoundOnce = true;
    public bool isPlayerAlive = true;
    public AudioSource bgmSource;
    public AudioClip mainBgm;
    public AudioClip bossBgm;

    private void Awake()
    {
        // Pool references are looked up by tag and replace any values set in the Inspector. Each
        // tagged object must exist, or the GetComponent call fails.
        mapZombieOnePool = GameObject.FindGameObjectWithTag("ZombieMapOnePool").GetComponent<EZObjectPool>();
        mapZombieTwoPool = GameObject.FindGameObjectWithTag("ZombieMapTwoPool").GetComponent<EZObjectPool>();
        mapZombieThreePool = GameObject.FindGameObjectWithTag("ZombieMapThreePool").GetComponent<EZObjectPool>();
        mapZombieFourPool = GameObject.FindGameObjectWithTag("ZombieMapFourPool").GetComponent<EZObjectPool>();
        mapZombieEnemyRoadPool = GameObject.FindGameObjectWithTag("ZombieEnemyRoadPool").GetComponent<EZObjectPool>();
        mapInfiniteOnePool = GameObject.FindGameObjectWithTag("InfiniteMapOnePool").GetComponent<EZObjectPool>();
        mapInfiniteTwoPool = GameObject.FindGameObjectWithTag("InfiniteMapTwoPool").GetComponent<EZObjectPool>();
        mapInfiniteThreePool = GameObject.FindGameObjectWithTag("InfiniteMapThreePool").GetComponent<EZObjectPool>();
        mapInfiniteFourPool = GameObject.FindGameObjectWithTag("InfiniteMapFourPool").GetComponent<EZObjectPool>();
        mapInfiniteFivePool = GameObject.FindGameObjectWithTag("InfiniteMapFivePool").GetComponent<EZObjectPool>();
        mapInfiniteEnemyRoadPool = GameObject.FindGameObjectWithTag("InfiniteEnemyRoadPool").GetComponent<EZObjectPool>();
        mapFarmOnePool = GameObject.FindGameObjectWithTag("FarmMapOnePool").GetComponent<EZObjectPool>();
        mapFarmTwoPool = GameObject.FindGameObjectWithTag("FarmMapTwoPool").GetComponent<EZObjectPool>();
        mapFarmThreePool = GameObject.FindGameObjectWithTag("FarmMapThreePool").GetComponent<EZObjectPool>();
        mapFarmEnemyRoadPool = GameObject.FindGameObjectWithTag("FarmEnemyRoadPool").GetComponent<EZObjectPool>();
        mapSeaOnePool = GameObject.FindGameObjectWithTag("SeaMapOnePool").GetComponent<EZObjectPool>();
        mapSeaTwoPool = GameObject.FindGameObjectWithTag("SeaMapTwoPool").GetComponent<EZObjectPool>();
        mapSeaThreePool = GameObject.FindGameObjectWithTag("SeaMapThreePool").GetComponent<EZObjectPool>();
        mapSeaEnemyRoadPool = GameObject.FindGameObjectWithTag("SeaEnemyRoadPool").GetComponent<EZObjectPool>();

        // The start object is optional. When it is missing, ads and achievements stay null, and
        // the achievement calls below check for null.
        GameObject startTag = GameObject.FindGameObjectWithTag("StartGame");
        if (startTag != null) {
            admobScript = startTag.GetComponent<AdMobScript>();
            achivementScript = startTag.GetComponent<AchivementScript>();
        }
        mainCamera = Camera.main;
        levelPartsScript = mainCamera.GetComponent<LevelPartsScript>();
        grid = new SortedList();
        // The level parts source and all pools must be ready before BuildGrid runs. The three
        // calls keep every row. The first adds rows -1 to 12 and places its ground piece at z =
        // 13. The next two add rows 13 to 26 and 27 to 40 when no enemy road is rolled, giving at
        // least 42 rows before Start.
        BuildGrid(true);
        BuildGrid(true);
        BuildGrid(true);
        scoreHandler = GameObject.FindGameObjectWithTag("Score").GetComponent<ScoreHandler>();
    }
    void Start()
    {
        soundSettingLoad();
        enteredPositions.Add(cellYPlayerPosition);
        runtimePlatform = Application.platform;
        charactersScript = mainCamera.GetComponent<CharactersScript>();
        cameraMovingScript = mainCamera.GetComponentInParent<CameraMovingScript>();
        player = charactersScript.GetCurrentCharacter();
        // The prefab reference is replaced by its spawned instance at the start cell, (3, 0, 1)
        // with the default fields. Every cached player component below is read from this instance.
        player = Instantiate(player, new Vector3(cellXPlayerPosition, 0, cellYPlayerPosition), player.transform.rotation) as GameObject;
        characterRigidbody = player.GetComponent<Rigidbody>();
        playerTransform = player.transform;
        characterLogistic = player.GetComponent<CharacterLogistic>();
        // The saved scale is the rest shape that changePlayerScale stretches back to.
        characterSavedScale = playerTransform.localScale;
        characteristics = player.GetComponent<CharacterLogistic>().GetCharacteristics();
        playerLocalScale = player.transform.localScale;

        // Picks the missile pool for the chosen character before any missile can be fired.
        setMissileParticle(charactersScript.CurrentCharacter);

        // start helli
        enemyHelliTransform = GameObject.FindGameObjectWithTag("EnemyHelli").transform;
        helliShaker = GameObject.FindGameObjectWithTag("EnemyHelli").GetComponent<Shake>();
        // The helicopter's starting local height is kept as the rest point for the hit shake.
        helliPivotY = GameObject.FindGameObjectWithTag("EnemyHelli").transform.localPosition.y;

        // start Sound Manger
        soundManager = GetComponent<SoundManager>();
        bulletPool = GameObject.FindGameObjectWithTag("BulletPool").GetComponent<EZObjectPool>();
        // First boss HUD, set up with the values 0 and 300.
        enemyHud.initHud(0, 300);
    }

    private void FixedUpdate()
    {
        // Everything in this block stops once StopGame is called. Each step runs in order: queued
        // jump, squash and stretch, horizontal move, facing, camera, then boss tracking.
        if (stopGame == false)
        {
            if (jumpRotate == true)
                jump();
            changePlayerScale();
            MovePlayer();
            rotatePlayer();
            if (isTrackingPlayer) {
                mainCameraTrackingPlayerSmoothly();
            }
            enemyHelliTrackingPlayerSmoothly();

            if (isAliveBoss)
            {
                // The enemy manager receives the helicopter x every physics step while the boss
                // lives.
                enemyManager.applyBossPosition(enemyHelliTransform.position.x);
            }
            if (!isBossMoveFirstPosition)
            {
                // After a respawn, this runs alongside the normal tracking until the helicopter
                // reaches its start depth.
                moveBossFirstPosition();
            }
        }
        // The back key check sits outside the stopGame block, so the quit window can also open
        // after death.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            quitWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Chooses the missile pool by character name and empties the other five pools. Any unlisted
    /// name, including null, falls back to the plain MissilePool. All six tagged pool objects must
    /// exist.
    /// </summary>
    private void setMissileParticle(string currentCharacter)
    {
        switch (currentCharacter) {
            case "Fish" :
                missilePool = GameObject.FindGameObjectWithTag("MissileFishPool").GetComponent<EZObjectPool>();
                GameObject.FindGameObjectWithTag("MissilePool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileCornPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBurgerPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBananaPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("Missile111Pool").GetComponent<EZObjectPool>().ClearPool();
                break;
            case "Corn" :
                missilePool = GameObject.FindGameObjectWithTag("MissileCornPool").GetComponent<EZObjectPool>();
                GameObject.FindGameObjectWithTag("MissilePool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileFishPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBurgerPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBananaPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("Missile111Pool").GetComponent<EZObjectPool>().ClearPool();
                break;
            case "Burger" :
                missilePool = GameObject.FindGameObjectWithTag("MissileBurgerPool").GetComponent<EZObjectPool>();
                GameObject.FindGameObjectWithTag("MissilePool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileCornPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileFishPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBananaPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("Missile111Pool").GetComponent<EZObjectPool>().ClearPool();
                break;
            case "Banana" :
                missilePool = GameObject.FindGameObjectWithTag("MissileBananaPool").GetComponent<EZObjectPool>();
                GameObject.FindGameObjectWithTag("MissilePool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileCornPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBurgerPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileFishPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("Missile111Pool").GetComponent<EZObjectPool>().ClearPool();
                break;
            case "Jet111" :
                missilePool = GameObject.FindGameObjectWithTag("Missile111Pool").GetComponent<EZObjectPool>();
                GameObject.FindGameObjectWithTag("MissilePool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileCornPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBurgerPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBananaPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileFishPool").GetComponent<EZObjectPool>().ClearPool();
                break;
            default :
                missilePool = GameObject.FindGameObjectWithTag("MissilePool").GetComponent<EZObjectPool>();
                GameObject.FindGameObjectWithTag("Missile111Pool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileCornPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBurgerPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileBananaPool").GetComponent<EZObjectPool>().ClearPool();
                GameObject.FindGameObjectWithTag("MissileFishPool").GetComponent<EZObjectPool>().ClearPool();
                break;
        }
    }

    /* 
     * Jump motion
     */
    private void jump()
    {
        // Falling: the downward speed becomes an upward impulse of the same size after velocity
        // and spin are cleared, so a hop started mid-fall turns into a bounce. Example: a vertical
        // speed of -3 gives an upward impulse of 3.
        if (characterRigidbody.velocity.y < 0.0f)
        {
            float velocity = -characterRigidbody.velocity.y;
            characterRigidbody.velocity = Vector3.zero;
            characterRigidbody.angularVelocity = Vector3.zero;
            characterRigidbody.AddForce(Vector3.up * velocity, ForceMode.Impulse);
        }
        else if (characterRigidbody.velocity.y < 0.01f)
        {
            if (playerTransform.position.y < 0.1f)
            {
                characterRigidbody.AddForce(Vector3.up * characteristics.jumpForce, ForceMode.Impulse);
            }
        }
        // The jump action starts and the flag clears in every case, so one button press runs this
        // once.
        characterLogistic.StartJumpAction();
        jumpRotate = false;
    }

    /*
     * Player scale change motion
     */
    void changePlayerScale()
    {
        // While the button is held, the character squashes: x grows and y shrinks by
        // scaleChangeSpeed times the frame time each step, until both maxChangeScale limits are
        // passed. The stretch phase returns only when the squash is complete and the finger is up,
        // so a quick tap still plays the full squash.
        if (changeScale == true)
        {
            if (!isScaleDownComplete())
            {
                playerLocalScale.Set(playerTransform.localScale.x + characteristics.scaleChangeSpeed * Time.deltaTime,
                    playerTransform.localScale.y - characteristics.scaleChangeSpeed * Time.deltaTime,
                    playerTransform.localScale.z);
                playerTransform.localScale = playerLocalScale;
            }
            if (isScaleDownComplete() && isUserFingerUp)
            {
                changeScale = false;
            }
        }
        else
        {
            // Stretch back: the reverse step repeats until x is at or below, and y at or above,
            // the saved rest scale.
            if (!isScaleUpComplete())
            {
                playerLocalScale.Set(playerTransform.localScale.x - characteristics.scaleChangeSpeed * Time.deltaTime,
                    playerTransform.localScale.y + characteristics.scaleChangeSpeed * Time.deltaTime,
                    playerTransform.localScale.z);
                playerTransform.localScale = playerLocalScale;
            }
        }
    }

    /// <summary>
    /// The squash counts as complete only when both axes have passed their limits; one axis alone
    /// is not enough.
    /// </summary>
    private bool isScaleDownComplete()
    {
        if (playerTransform.localScale.x >= characteristics.maxChangeScale.x)
        {
            if (playerTransform.localScale.y <= characteristics.maxChangeScale.y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The stretch counts as complete only when both axes are back at the saved scale or beyond it.
    /// </summary>
    private bool isScaleUpComplete()
    {
        if (playerTransform.localScale.x <= characterSavedScale.x)
        {
            if (playerTransform.localScale.y >= characterSavedScale.y)
            {
                return true;
            }
        }
        return false;
    }

    /*
     * Player plane change position motion
     */
    void MovePlayer()
    {
        if (movePlayer == true && stopGame == false)
        {
            // Takes one step of length characterSpeed times the frame time toward the target. The
            // vertical part is zeroed so that jump height stays under physics control. Example: a
            // speed of 5 and a 0.02 step move the player 0.1 per step.
            Vector3 movePlayerPosition = (newPlayerPosition - playerTransform.position).normalized * Time.deltaTime * characteristics.characterSpeed;
            movePlayerPosition.Set(movePlayerPosition.x, 0.0f, movePlayerPosition.z);
            characterRigidbody.MovePosition(movePlayerPosition + playerTransform.position);
        }

        // Arrival is checked every step, even when no move is running. EndMove ignores the call
        // unless a move is running and the game is not stopped.
        if (isNearPlayerNewPosition())
        {
            EndMove();
        }
    }

    private bool isNearPlayerNewPosition()
    {
        // Being within 0.08 on both x and z counts as arrival; y is ignored because the player is
        // mid-jump.
        if (Mathf.Abs(playerTransform.position.x - newPlayerPosition.x) < 0.08f)
        {
            if (Mathf.Abs(playerTransform.position.z - newPlayerPosition.z) < 0.08f)
            {
                return true;
            }
        }
        return false;
    }

    /*
     * Player is on end position when jump
     */
    public void EndMove()
    {
        // This guard makes sure a move is scored only once, whether it ends by the arrival checks
        // or by the forced end in ifPlayerInMoveThenEndMove.
        if (movePlayer == true && stopGame == false)
        {
            movePlayer = false;
            newPlayerPosition = Vector3.zero;
            characterLogistic.StopJumpAction();
            if (achivementScript != null)
            {
                achivementScript.IncreaseJumpCounter();
            }
            // Scoring compares the row saved before this move with the current row, so it must run
            // before the next move overwrites either of them.
            IncreaseScore();
        }
    }

    /// <summary>
    /// Takes the next missile from the character's pool at the player's position and facing, and
    /// passes zero for all four initRefresh values.
    /// </summary>
    private void fireMissile() {
        GameObject go;
        missilePool.TryGetNextObject(playerTransform.position, playerTransform.rotation, out go);
        go.GetComponent<GuidedMissle>().initRefresh(0, 0.0f, 0.0f, 0.0f);
        soundManager.PlayFireMissileSound();
    }

    /*
     * Player is rotate when jump
     */
    private void rotatePlayer()
    {
        // Turns toward the angle set by the last move button (0 up, 90 right, 180 down, 270 left)
        // by rotationSpeed times the frame time each step.
        playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation,
            Quaternion.Euler(0, angle, 0), characteristics.rotationSpeed * Time.deltaTime);
    }

    /*
     * Main camera moving smoothly tracking player smoothly
     */
    private void mainCameraTrackingPlayerSmoothly()
    {
        // The camera x eases toward a point 1.2 ahead of the player, but the target never drops
        // below minPlayerX + 1.2; the camera keeps its own y and z. Example with minPlayerX 2: a
        // player at x 1 gives a target of 3.2, a player at x 4 gives 5.2. Each step closes 5 times
        // the frame time of the remaining gap.
        if (playerTransform.position.x > minPlayerX) {
            playerTrackingPos.x = playerTransform.position.x + 1.2f;
            playerTrackingPos.y = mainCamera.transform.position.y;
            playerTrackingPos.z = mainCamera.transform.position.z;
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, playerTrackingPos, 5 * Time.deltaTime);
        } else {
            playerTrackingPos.x = minPlayerX + 1.2f;
            playerTrackingPos.y = mainCamera.transform.position.y;
            playerTrackingPos.z = mainCamera.transform.position.z;
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, playerTrackingPos, 5 * Time.deltaTime);
        }
    }

    /*
     * Enemy helli moving smoothly tracking player smoothly
     */
    private void enemyHelliTrackingPlayerSmoothly() {
        // Both tracking and tilt stop while the boss is dead.
        if (isAliveBoss) {
            trackingMove();
            slopeHelli();
        }
    }

    private void trackingMove() {
        // The helicopter keeps its height and depth and eases its x toward a point 0.5 past the
        // player. Each step closes helliSpeed × 3 × frame time of the gap; with helliSpeed 0.5 and
        // a 0.02 step, that is 3 percent.
        enemyTrackingPos.x = playerTransform.position.x + 0.5f;
        enemyTrackingPos.y = enemyHelliTransform.position.y;
        enemyTrackingPos.z = enemyHelliTransform.position.z;
        enemyHelliTransform.position = Vector3.Lerp(enemyHelliTransform.position, enemyTrackingPos, helliSpeed * 3.0f * Time.deltaTime);
    }

    /*
     * After boss is spawned it flies to local Z Pos 11, then it starts tracking player
     */ 
    private void moveBossFirstPosition()
    {
        if(isAliveBoss)
        {
            // Eases the local depth toward 11 at nine times helliSpeed. Within 0.2 of 11 the boss
            // counts as in place, which stops FixedUpdate from calling this and lets IncreaseScore
            // fire missiles again.
            enemyHelliTransform.localPosition = Vector3.Lerp(enemyHelliTransform.localPosition, new Vector3(enemyHelliTransform.localPosition.x, enemyHelliTransform.localPosition.y, 11.0f), helliSpeed * 9.0f * Time.deltaTime);
            if(Mathf.Abs(enemyHelliTransform.localPosition.z - 11.0f) < 0.2f)
            {
                isBossMoveFirstPosition = true;
            }
        }
    }

    private void slopeHelli()
    {
        // The tilt target is level when the helicopter is near the player, -40 degrees around z
        // when the player side is ahead of it, and +40 when behind. The helicopter eases toward
        // the target at helliSpeed times the frame time.
        if (isNearPlayerX())
        {
            enemyHelliTransform.rotation = Quaternion.Lerp(enemyHelliTransform.rotation, Quaternion.Euler(0, 0, 0), helliSpeed * Time.deltaTime);
        }
        else if (playerTransform.position.x + 0.5f > enemyHelliTransform.position.x)
        {
            enemyHelliTransform.rotation = Quaternion.Lerp(enemyHelliTransform.rotation, Quaternion.Euler(0, 0, -40), helliSpeed * Time.deltaTime);
        }
        else if (playerTransform.position.x + 0.5f < enemyHelliTransform.position.x)
        {
            enemyHelliTransform.rotation = Quaternion.Lerp(enemyHelliTransform.rotation, Quaternion.Euler(0, 0, 40), helliSpeed * Time.deltaTime);
        }
    }

    private bool isNearPlayerX()
    {
        // Compares the helicopter x with the player x plus 0.3, since -1.0 and +1.3 combine.
        // Example: a player at 5 and a helicopter at 5.8 give a gap of 0.5, so they are near. A
        // helicopter at 7 gives 1.7, not near, and because 5.5 is below 7 the tilt target is +40.
        if (Mathf.Abs(playerTransform.position.x - 1.0f + 1.3f - enemyHelliTransform.position.x) < 1.0f)
        {
            return true;
        }
        return false;
    }

    /*
     * Damage helli, if hp reaches 0 then the boss dies and is respawned
     * @return the damage the enemy hud absorbed
     */

    public int helliIsDamaged(bool isAssistMissile = false)
    {
        //if missile is from assist equip, apply damage amoun
        int absorbedDamage;

        // Assist missiles and normal missiles use separate damage values from the level manager.
        // The HUD reports how much damage it absorbed, and that amount is the return value.
        if (isAssistMissile)
        {
            absorbedDamage = enemyHud.applyDamage(levelManager.getAssistMissileDamage());
        }
        else
        {
            absorbedDamage = enemyHud.applyDamage(levelManager.getMissileDamage());
        }

        // In the first theme, indexOfBoss starts at 1 and the navigation index is one less; in
        // later themes it is used as is. Traced through respawnBoss: first-theme bosses 1 to 9 map
        // to 0 to 8. The next boss keeps index 9 with the flag cleared and maps to 9. Each later
        // theme then runs 0 to 9.
        if(isFirstTheme)
        {
            naviManager.applyNavigation(indexOfBoss - 1, enemyHud.getRatioOfCurrentEnergy());
        }
        else
        {
            naviManager.applyNavigation(indexOfBoss, enemyHud.getRatioOfCurrentEnergy());
        }
        

        // The death path runs in this order: achievement and score, experience and possible level
        // up, hiding the HUD, death effects, stopping boss fire, music change, then a delayed
        // respawn.
        if (enemyHud.isCurrentEnergyZero())
        {
            SocialPlatformManager.Instance.checkKillEnemyAcheivement(levelManager.getBossLevel());
            scoreHandler.IncreaseScore(1);
            if (expManager == null)
            {
                // The experience bar is looked up on the first kill that finds it unset.
                expManager = GameObject.FindGameObjectWithTag("ExpBar").GetComponent<ExpManager>();
            }
            bool isPlayerLevelUp = levelManager.playerEarnExpFromBoss();
            if (isPlayerLevelUp == true)
            {
                SocialPlatformManager.Instance.checkLevelAcheivement();
                expManager.setLevelText(levelManager.getPlayerLevel());
                soundManager.PlayLevelUpSound();
                // A level up also removes every enemy bullet in flight.
                deleteAllBullets();
            }
            expManager.setExpBar(levelManager.getExpRatio());
            
            enemyHud.transform.localPosition = new Vector3(1000, 1000, 0); //boss hp bar is on that position, so hide it
            enemyHud.gameObject.SetActive(false);
            isAliveBoss = false;    //stop boss moving
            // The first particle system among the helicopter's children plays as the death effect,
            // so the helicopter needs at least one.
            enemyHelliTransform.GetComponentsInChildren<ParticleSystem>()[0].Play();
            enemyHelliTransform.GetComponent<DeadAnim>().playDeadAnim();
            soundManager.PlayBossDeadSound();
            enemyManager.stopBulletFire();

            // The boss level is read here, before respawnBoss raises it. Example: killing the
            // level 18 boss shows the warning, eraseWarningBoss starts the boss music at 2.8
            // seconds, and level 19 spawns at 3 seconds. Killing level 19 returns to the main
            // music.
            if ((levelManager.getBossLevel() % 10).Equals(9)) {
                bgmSource.Stop();
                bgmSource.clip = mainBgm;
                bgmSource.Play();
            }
            if ((levelManager.getBossLevel() % 10).Equals(8))
            {
                // The respawn and the warning removal are scheduled by method name, so both names
                // must keep matching their methods.
                Invoke("respawnBoss", 3.0f);
                Invoke(ERASE_WARNING_BOSS, 2.8f);
                soundManager.PlayMissileAssistSound();
                bossWarning.SetActive(true);
            }
            else
            {
                Invoke("respawnBoss", 1.0f);
            }
        }
        else
        {
            // A surviving boss shakes around its saved rest height; assist missile hits reuse the
            // boss death sound.
            helliShaker.setShake(0.8f, helliPivotY);
            if (isAssistMissile)
            {
                soundManager.PlayBossDeadSound();
            }
            else
            {
                soundManager.PlayMissileHitSound();
            }
        }

        return absorbedDamage;
    }

    /// <summary>
    /// Removes the boss warning and starts the boss music, just before the delayed respawn.
    /// </summary>
    private void eraseWarningBoss() {
        bossWarning.SetActive(false);
        bgmSource.Stop();
        bgmSource.clip = bossBgm;
        bgmSource.Play();
    }

    private void respawnBoss()
    {
        // At index 9 in the first theme, only isFirstTheme is cleared, so index 9 repeats once. In
        // later themes the index wraps to 0 and a new map theme is picked. After that, the boss
        // level rises, bullet fire restarts at the new level's speed, and the HUD is bound to the
        // new boss object.
        if (indexOfBoss.Equals(9)) {
            if (isFirstTheme) {
                isFirstTheme = false;
            } else {
                indexOfBoss = 0;
                changeMapTheme();
            }
        } else {
            indexOfBoss++;
        }
        levelManager.bossLevelUp();
        enemyManager.startBulletFire(levelManager.getBulletVelocity(), levelManager.getBossLevel());
        GameObject boss = enemyManager.respawnBoss();
        enemyHelliTransform = boss.transform;
        helliShaker = boss.GetComponent<Shake>();
        isAliveBoss = true;
        enemyHud.gameObject.SetActive(true);
        enemyHud.GetComponent<UIFollowTarget>().target = enemyHelliTransform;
        enemyHud.initHud(levelManager.getBossLevel(), levelManager.getBossHealth());
        // The new boss starts its approach to depth 11; IncreaseScore holds missiles until it
        // arrives.
        isBossMoveFirstPosition = false;
    }

    private void eraseEnemy()
    {
        // Hides the current boss object.
        enemyHelliTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rolls Random.Range(0, 4), which yields 0 to 3, until the result differs from the current
    /// theme, so the theme always changes. Each theme also sets a different starting
    /// currentCircularIndex on the enemy manager: 0, 10, 20 or 30.
    /// </summary>
    private void changeMapTheme() {
        GameTheme changeTheme = currentTheme;
        while (changeTheme == currentTheme) {
            switch (Random.Range(0, 4)) {
                case 0 :
                    changeTheme = GameTheme.Zombie;
                    enemyManager.currentCircularIndex = 0;
                    break;
                case 1 :
                    changeTheme = GameTheme.Farm;
                    enemyManager.currentCircularIndex = 30;
                    break;
                case 2 :
                    changeTheme = GameTheme.Sea;
                    enemyManager.currentCircularIndex = 20;
                    break;
                case 3 :
                    changeTheme = GameTheme.Infinite;
                    enemyManager.currentCircularIndex = 10;
                    break;
            }
        }
        currentTheme = changeTheme;
    }

    /*
     * @return true if generated map amount is enough
     */
    public bool isMapEnough() {
        // 56 rows are four ground pieces of 14 rows each.
        if (grid.Count >= 56) {
            return true;
        }
        return false;
    }

    /*
     * Generate map part, parameter used when start game
     * @param dontDeletePrevious - it is true when used in the main function, no function when called by other functions
     */
    public void BuildGrid(bool dontDeletePrevious = false)
    {
        //add previous data to grid data structure
        addDataToGridDataStructure(amountOfMapYCell, dontDeletePrevious);

        //make ground and building as randomly
        makeRandomGroundMap();
        // Roads are rolled after the ground piece, so their rows sit just above it.
        makeEnemyRoadByProb();
    }

    /// <summary>
    /// Adds yCellAmount rows above lastGridLine, with each cell set to its column and row. When
    /// dontDeletePrevious is false, each added row removes the lowest row, so the row count stays
    /// the same. Example: from lastGridLine 40, adding 14 rows gives rows 41 to 54 and drops the 14
    /// oldest.
    /// </summary>
    private void addDataToGridDataStructure(int yCellAmount, bool dontDeletePrevious)
    {
        for (int i = 0; i < yCellAmount; i++)
        {
            lastGridLine++;
            PositionParameters[] positionsOnGridLine = new PositionParameters[maxXCell];		//make line of cells
            for (int j = 0; j < maxXCell; j++)
            {
                positionsOnGridLine[j].xCell.Set(j, lastGridLine);
            }
            grid.Add(lastGridLine, positionsOnGridLine);
            if (!dontDeletePrevious)
            {
                grid.RemoveAt(0);
            }
        }
    }

    /*
     * Start game remove dummy grid amount
     */
    public void deleteGridGroundAmount()
    {
        // Removes the 14 lowest rows, the same count one ground piece adds; RemoveAt throws if
        // fewer rows remain.
        for (int i = 0; i < amountOfMapYCell; i++)
        {
            grid.RemoveAt(0);
        }
    }

    private void makeRandomGroundMap()
    {
        // The level part's name picks the pool for the placed piece, matched exactly, including
        // case. A name not listed places nothing and adds no buildings, although the rows were
        // already added.
        GameObject oneGridSection = levelPartsScript.GetLevelPart();

        switch (oneGridSection.name)
        {
            case "zombieMapOne":
                buildMap(oneGridSection, mapZombieOnePool);
                break;
            case "zombieMapTwo":
                buildMap(oneGridSection, mapZombieTwoPool);
                break;
            case "zombieMapThree":
                buildMap(oneGridSection, mapZombieThreePool);
                break;
            case "zombieMapFour":
                buildMap(oneGridSection, mapZombieFourPool);
                break;
            case "infiniteMapOne":
                buildMap(oneGridSection, mapInfiniteOnePool);
                break;
            case "infiniteMapTwo":
                buildMap(oneGridSection, mapInfiniteTwoPool);
                break;
            case "infiniteMapThree":
                buildMap(oneGridSection, mapInfiniteThreePool);
                break;
            case "InfiniteMapFour":
                buildMap(oneGridSection, mapInfiniteFourPool);
                break;
            case "InfiniteMapFive":
                buildMap(oneGridSection, mapInfiniteFivePool);
                break;
            case "FarmMapOne":
                buildMap(oneGridSection, mapFarmOnePool);
                break;
            case "FarmMapTwo":
                buildMap(oneGridSection, mapFarmTwoPool);
                break;
            case "FarmMapThree":
                buildMap(oneGridSection, mapFarmThreePool);
                break;
            case "SeaMapOne":
                buildMap(oneGridSection, mapSeaOnePool);
                break;
            case "SeaMapTwo":
                buildMap(oneGridSection, mapSeaTwoPool);
                break;
            case "SeaMapThree":
                buildMap(oneGridSection, mapSeaThreePool);
                break;
        }
    }

     /// <summary>
     /// Makes maxContinousEnemyRoad independent rolls. Each success adds three rows without
     /// removing any and places one road piece. With the defaults, that is three rolls at 10
     /// percent each.
     /// </summary>
     private void makeEnemyRoadByProb() {
        for (int i = 0; i < maxContinousEnemyRoad; i++) {
            if (Random.Range(0, 100) < probGenEnemyRoad) {
                addDataToGridDataStructure(3, true);
                buildEnemyRoad();
            }
        }
    }

    /*
     * build enemy road of the current theme
     */
    private void buildEnemyRoad() {
        // Places the road piece at z = lastGridLine + 1, after its three rows were added, turned
        // 90 degrees and taken from the current theme's pool; any other theme value places
        // nothing.
        switch (currentTheme) {
            case GameTheme.Zombie :
                GameObject go;
                mapZombieEnemyRoadPool.TryGetNextObject(new Vector3(groundOffset, -0.2f, lastGridLine + 1), Quaternion.Euler(0, 90, 0), out go);
                break;
            case GameTheme.Infinite :
                mapInfiniteEnemyRoadPool.TryGetNextObject(new Vector3(groundOffset, -0.2f, lastGridLine + 1), Quaternion.Euler(0, 90, 0), out go);
                break;
            case GameTheme.Farm :
                mapFarmEnemyRoadPool.TryGetNextObject(new Vector3(groundOffset, -0.2f, lastGridLine + 1), Quaternion.Euler(0, 90, 0), out go);
                break;
            case GameTheme.Sea :
                mapSeaEnemyRoadPool.TryGetNextObject(new Vector3(groundOffset, -0.2f, lastGridLine + 1), Quaternion.Euler(0, 90, 0), out go);
                break;
            default :
                break;
        }
    }

    /// <summary>
    /// Ground pieces share the road's x offset and -0.2 height; z is one past the newest row.
    /// </summary>
    private void buildMap(GameObject oneGridSection, EZObjectPool mapPool) {
        GameObject go;
        mapPool.TryGetNextObject(new Vector3(groundOffset, -0.2f, lastGridLine + 1), oneGridSection.transform.rotation, out go);
        buildBuilding(go);
    }

    private void buildBuilding(GameObject groundObj)
    {
        // The first piece adds buildings on 7 rows, from lastGridLine down to lastGridLine - 6;
        // later pieces cover 12 rows. Example: the first Awake call ends at row 12 and builds on
        // rows 12 down to 6.
        if (noBuildInFirst == false)
        {
            for (int i = lastGridLine; i > (lastGridLine - 12); i--)
            {
                groundObj.GetComponent<GroundScript>().buildBuilingInMap(i);
            }
        }
        else
        {
            for (int i = lastGridLine; i > (lastGridLine - 7); i--)
            {
                groundObj.GetComponent<GroundScript>().buildBuilingInMap(i);
            }
        }
        noBuildInFirst = false;
    }

    /// <summary>
    /// Hides the piece's building children first, then hides the piece itself if its name is one of
    /// the listed instance names. Unity adds (Clone) to instantiated names. Any other name leaves
    /// the piece active with its buildings hidden.
    /// </summary>
    public void eraseGround(GameObject _erasedObj)
    {
        releaseBuildingObj(_erasedObj.transform);

        switch (_erasedObj.name)
        {
            case "zombieMapOne(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "zombieMapTwo(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "zombieMapThree(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "zombieMapFour(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "infiniteMapOne(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "infiniteMapTwo(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "infiniteMapThree(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "InfiniteMapFour(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "InfiniteMapFive(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "FarmMapOne(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "FarmMapTwo(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "FarmMapThree(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "SeaMapOne(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "SeaMapTwo(Clone)":
                _erasedObj.SetActive(false);
                break;
            case "SeaMapThree(Clone)":
                _erasedObj.SetActive(false);
                break;
        }
    }

    /*
     * @func clear all items associated with enemy road
     */
    public void eraseEnemyRoad(GameObject _erasedObj)
    {
        // Drops the three oldest rows, the same count makeEnemyRoadByProb adds for one road.
        grid.RemoveAt(0);   // delete 0 line
        grid.RemoveAt(0);   // delete 1 line
        grid.RemoveAt(0);   // delete 2 line
        _erasedObj.SetActive(false);
    }

    /// <summary>
    /// Only direct children tagged Building are hidden; deeper children are left as they are.
    /// </summary>
    private void releaseBuildingObj(Transform _erasedObjTransform)
    {
        for (int i = 0; i < _erasedObjTransform.childCount; i++)
        {            
            if(_erasedObjTransform.GetChild(i).CompareTag("Building"))
            {
                 _erasedObjTransform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    //   getter
    public SortedList GetGrid()
    {
        // Returns the live list itself, so changes made by callers change this grid.
        return grid;
    }

    public int GetLastGridLine()
    {
        return lastGridLine;
    }

    /// <summary>
    /// Checks the current target cell: a negative row, a column outside the row, or a busy cell is
    /// refused. On success, x is the column, z the row, and y the player's current height. Example:
    /// cell (3, 5) gives (3, y, 5). The row must exist as a grid key.
    /// </summary>
    bool GetPlayerPosition(out Vector3 _position)
    {
        _position = Vector3.zero;
        if (cellYPlayerPosition < 0)
        {
            return false;
        }

        PositionParameters[] currentOnLinePositions = (PositionParameters[])grid[cellYPlayerPosition];

        if (cellXPlayerPosition > currentOnLinePositions.Length - 1 || cellXPlayerPosition < 0)
        {
            return false;
        }

        PositionParameters currentParameters = currentOnLinePositions[cellXPlayerPosition];

        if (currentParameters.busy)
        {
            return false;
        }

        _position.Set(currentParameters.xCell.x, playerTransform.position.y, currentParameters.xCell.y);			//last two for Unity axis to mine model make rotate 

        return true;
    }

    //   stop game when player die
    public void StopGame()
    {
        // Stops the FixedUpdate motion block and has the camera script restore its speed.
        stopGame = true;
        cameraMovingScript.ReturnSpeed();
    }

    //   groundMove script held when player holds the build structure
    public void SetOnPlatform(bool _onPlatform)
    {
        onPlatform = _onPlatform;
    }

    //   if the player reaches a new forward line, fires a missile at the enemy
    //   invoke order: jump move -> calls endMove -> increseScore -> fireMissile -> return back to jumpMove
    private void IncreaseScore()
    {
        // Only a forward hop into a row never reached before counts. Example: from the seeded row
        // 1, a hop to row 2 fires and records 2; going back to row 1 and up to row 2 again fires
        // nothing.
        if (!enteredPositions.Contains(cellYPlayerPosition) && cellYPlayerPosition > cellYPlayerPositionSaved)
        {
            //fire only when boss is alive and in position
            if (isBossMoveFirstPosition && isAliveBoss)
            {
                fireMissile();
            }
            enteredPositions.Add(cellYPlayerPosition);
            if (achivementScript != null)
            {
                achivementScript.ReturnValues();
            }
        }
    }

    public void SetMovePlayer(bool _movePlayer)
    {
        // Lets other scripts start or cancel the current hop.
        movePlayer = _movePlayer;
    }

    public Transform GetPlayerTransform()
    {
        return playerTransform;
    }


    public bool GetStopGame()
    {
        return stopGame;
    }

    //   start game on first move
    private void StartGame()
    {
        //do not pop up start menu after player dead
        if (!gameStarted)
        {
            // Runs on the first move only. showResult clears gameStarted after the first death,
            // and continueInGame sets it again.
            gameStarted = true;
            cameraMovingScript.move = true;
            firstShot.SetActive(true);

            // A stored didTutorial of 0, which is also the default when unset, stops enemy bullet
            // fire.
            if (ObscuredPrefs.GetInt("didTutorial", 0).Equals(0))
            {
                enemyManager.stopBulletFire();
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Saves the record when the app is paused.
        if (pauseStatus)
            scoreHandler.SaveRecord();
    }

    public AchivementScript GetAchivementScript()
    {
        return achivementScript;
    }

    /* 방향 버튼 */
    public void moveUp()
    {
        // All four move buttons follow this order: start the game, refuse when stopped, end any
        // hop still running so it is scored against its own saved row, save the cell, set the
        // facing, step the cell, then check it. The facing changes even when the cell is refused.
        StartGame();
        if (stopGame)
            return;
        ifPlayerInMoveThenEndMove();	//stop if current move not ended but selectable
        savePreviousPlayerPosition();
        previousAngle = angle;
        angle = 0;
        movePlayer = true;
        // Up adds one row, which is +1 on world z.
        cellYPlayerPosition++;
        applyPlayerPosition();
    }

    public void moveDown()
    {
        StartGame();
        if (stopGame)
            return;
        ifPlayerInMoveThenEndMove();	//stop if current move not ended but selectable
        savePreviousPlayerPosition();
        previousAngle = angle;
        angle = 180;
        movePlayer = true;
        // Down can reach row 0; below that, GetPlayerPosition refuses the move.
        cellYPlayerPosition--;
        applyPlayerPosition();
    }

    public void moveRight()
    {
        StartGame();
        if (stopGame)
            return;
        ifPlayerInMoveThenEndMove();	//stop if current move not ended but selectable
        savePreviousPlayerPosition();
        previousAngle = angle;
        angle = 90;
        movePlayer = true;
        // Right adds one column; a column past maxXCell - 1 is refused.
        cellXPlayerPosition++;
        applyPlayerPosition();
    }

    public void moveLeft()
    {
        StartGame();
        if (stopGame)
            return;
        ifPlayerInMoveThenEndMove();	//stop if current move not ended but selectable
        savePreviousPlayerPosition();
        previousAngle = angle;
        angle = 270;
        movePlayer = true;
        // Left below column 0 is refused.
        cellXPlayerPosition--;
        applyPlayerPosition();
    }

    private void savePreviousPlayerPosition()
    {
        // The saved cell is both the fallback for a refused move and the reference row for
        // IncreaseScore.
        cellXPlayerPositionSaved = cellXPlayerPosition;
        cellYPlayerPositionSaved = cellYPlayerPosition;
    }

    private void ifPlayerInMoveThenEndMove()
    {
        if (movePlayer)
            EndMove();
    }

    private void applyPlayerPosition()
    {
        // A valid cell queues the jump for the next FixedUpdate, while MovePlayer carries the
        // player toward newPlayerPosition.
        if (GetPlayerPosition(out newPlayerPosition) == true)
        {	//move player to new position at OnTouchDown
            jumpRotate = true;
        }
        else
        {//no available ground, so player stay at previous
            cellXPlayerPosition = cellXPlayerPositionSaved;
            cellYPlayerPosition = cellYPlayerPositionSaved;
            movePlayer = false;
        }
    }

    // 실제 이동 모션 함수
    public void moveButtonDown()
    {
        // A press starts the squash in changePlayerScale; fingerUp lets the squash end once it is
        // complete.
        changeScale = true;		//if scale should be back to normal, false this
        isUserFingerUp = false;
    }

    public void fingerUp()
    {
        // Read by changePlayerScale, which leaves the squash phase only after this is set.
        isUserFingerUp = true;
    }

    public bool isGameStarted()
    {
        return gameStarted;
    }

    public void pauseGame()
    {
        // A time scale of zero also stops FixedUpdate and holds any pending Invoke calls until
        // time resumes.
        Time.timeScale = 0.0f;
        pauseWindow.SetActive(true);
    }

    public void playPlayerDeadAnim()
    {
        // Runs once per life through DeadOnce. The HUD stops following the player and is retagged
        // DeadAnim, so stopPlayerDeadAnim can find and remove it later.
        if (DeadOnce == false)
        {
            GameObject deadPlayerAnim = GameObject.FindGameObjectWithTag("playerHud");
            deadPlayerAnim.GetComponent<UIFollowTarget>().destroyWithTarget = false;
            deadPlayerAnim.GetComponent<UIFollowTarget>().enabled = false;
            deadPlayerAnim.GetComponentInChildren<TweenPosition>().enabled = true;
            deadPlayerAnim.GetComponentInChildren<TweenScale>().enabled = true;
            deadPlayerAnim.GetComponentInChildren<UISprite>().enabled = true;
            makeSmokeOnDeadBody();
            deadPlayerAnim.tag = "DeadAnim";
            DeadOnce = true;
        }
    }

    private void stopPlayerDeadAnim()
    {
        // Finds the HUD that playPlayerDeadAnim retagged and destroys it.
        Destroy(GameObject.FindGameObjectWithTag("DeadAnim"));
    }

    public void showResult()
    {
        // The record is saved in both cases. First death: the game over sound plays once, the
        // continue window opens, and gameStarted is cleared. Any later death: the experience bar
        // is removed if found, and the result window opens.
        scoreHandler.SaveRecord();
        bgmSource.Stop();
        if (isFirstTry == true)
        {
            if (gameOverSoundOnce == true)
            {
                gameOverSoundOnce = false;
                soundManager.PlayGameOverSound();
            }
            continueWindow.SetActive(true);
            resultWindow.SetActive(false);
            gameStarted = false;
        }
        else
        {
            if (expManager == null)
            {
                GameObject expObject = GameObject.FindGameObjectWithTag("ExpBar");
                if (expObject != null)
                {
                    expManager = expObject.GetComponent<ExpManager>();
                }
            }
            if (expManager != null)
            {
                expManager.removeExpBar();
            }

            continueWindow.SetActive(false);
            resultWindow.SetActive(true);
            playShowResultSound();
        }
    }
    private void takeScreenShot()
    {
        uniShare.TakeScreenshot();
    }

    public void InvokeShowResult()
    {
        // The result screen appears 1.2 seconds later, called by method name.
        Invoke("showResult", 1.2f);
    }

    public void deadFromUFO()
    {
        // Read by continueInGame, which then places the new player five rows ahead.
        isKidnappedByUFO = true;
    }

    public void deadFromBullet()
    {
        // Read by continueInGame, which then leaves the old player's tag unchanged.
        isDeadFromBullet = true;

    }

    public void continueInGame()
    {
        // A normal death retags the old player as Dead; after a UFO or bullet death, its tag is
        // kept.
        if (!isKidnappedByUFO && !isDeadFromBullet)
        {
            player.tag = "Dead";
        }
        player = charactersScript.GetCurrentCharacter();
        if (!isKidnappedByUFO)
        {
            player = Instantiate(player, new Vector3(cellXPlayerPosition, 0, cellYPlayerPosition), player.transform.rotation) as GameObject;
            playerTransform = player.transform;
        }
        else
        {   
            // After a UFO death, the new player appears five rows ahead. The saved row is set to
            // that same row, so a refused cell keeps the player there, and applyPlayerPosition
            // queues a hop when the cell is free.
            player = Instantiate(player, new Vector3(cellXPlayerPosition, 0, cellYPlayerPosition+5), player.transform.rotation) as GameObject;
            playerTransform = player.transform;
            cellYPlayerPosition   += 5;
            cellYPlayerPositionSaved = cellYPlayerPosition;
            newPlayerPosition       = new Vector3(cellXPlayerPosition, player.transform.position.y, cellYPlayerPosition);
            applyPlayerPosition();
            // Lets the border spawn a UFO again.
            GameObject.FindGameObjectWithTag("Border").GetComponent<BorderScript>().ufoInstantiate = false;
        }
        
        // Every cached player reference is read again from the new instance, since the old ones
        // belonged to the previous player.
        characterRigidbody = player.GetComponent<Rigidbody>();
        characterLogistic = player.GetComponent<CharacterLogistic>();
        characterSavedScale = playerTransform.localScale;
        characteristics = player.GetComponent<CharacterLogistic>().GetCharacteristics();
        // The new player starts in invincible mode.
        player.GetComponent<CharacterLogistic>().startInvincibleMode();
        playerLocalScale = player.transform.localScale;

        cameraMovingScript.resetPlayer();
        stopGame = false;
        // Records that the continue was used, so the next showResult goes to the results.
        isFirstTry = false;
        DeadOnce = false;
        gameStarted = true;
        bgmSource.Play();
        isTrackingPlayer = true;
        isPlayerAlive = true;
        // Boss fire restarts at the current level's bullet speed.
        enemyManager.startBulletFire(levelManager.getBulletVelocity(), levelManager.getBossLevel());

        // The dead animation is removed only when the player was not taken by the UFO.
        if (!isKidnappedByUFO)
        {
            stopPlayerDeadAnim();
        }
    }

    private void makeSmokeOnDeadBody()
    {
        // The first particle system found under the player plays as the smoke.
        player.GetComponentInChildren<ParticleSystem>().Play();
    }

    public bool getDeadOnce()
    {
        return DeadOnce;
    }

    public void setDeadOnce(bool _DeadOnce)
    {
        DeadOnce = _DeadOnce;
    }

    public void erasePlayerTimerStart()
    {
        GameObject levelUpParticle = GameObject.FindGameObjectWithTag("LevelUpParticle");
        // The level up effect is removed through the added timer component.
        levelUpParticle.AddComponent(typeof(TimeDestroyer));
    }

    public void playShowResultSound()
    {
        soundManager.PlayResultShowSound();
    }

    private void soundSettingLoad()
    {
        // A stored 1 unmutes; any other stored value mutes. Music uses bgmSource, and effects use
        // the AudioSource on this object.
        if (ObscuredPrefs.GetInt("BgmSetting").Equals(1)) {
            bgmSource.mute = false;
        } else {
            bgmSource.mute = true;
        }

        if (ObscuredPrefs.GetInt("EffectSetting").Equals(1)) {
            transform.GetComponent<AudioSource>().mute = false;
        } else {
            transform.GetComponent<AudioSource>().mute = true;
        }
    }

    /// <summary>
    /// Fires five assist missiles from the assist pool at the player's position and facing, each
    /// with its own initRefresh values, then plays one firing sound.
    /// </summary>
    public void callMissileAssist() {
        GameObject go;
        missileAssistPool.TryGetNextObject(playerTransform.position, playerTransform.rotation, out go);
        go.GetComponent<GuidedMissle>().initRefresh(0, -1.0f, 0.0f, 0.0f);
        missileAssistPool.TryGetNextObject(playerTransform.position, playerTransform.rotation, out go);
        go.GetComponent<GuidedMissle>().initRefresh(0, -1.6f, 0.0f, -0.8f);
        missileAssistPool.TryGetNextObject(playerTransform.position, playerTransform.rotation, out go);
        go.GetComponent<GuidedMissle>().initRefresh(0, 1.3f, 0.0f, -0.6f);
        missileAssistPool.TryGetNextObject(playerTransform.position, playerTransform.rotation, out go);
        go.GetComponent<GuidedMissle>().initRefresh(0, 1.8f, 0.0f, 0.0f);
        missileAssistPool.TryGetNextObject(playerTransform.position, playerTransform.rotation, out go);
        go.GetComponent<GuidedMissle>().initRefresh(0, 1.4f, 0.2f, -0.9f);
        soundManager.PlayFireMissileSound();
    }

    public int getIndexOfBoss()
    {
        return indexOfBoss;
    }

    /*
     *  Call when jump out of range.
     */
    public void turnOffTrackingCamera()
    {
        // The camera stops following the player; continueInGame turns following back on.
        isTrackingPlayer = false;
    }

    public void deleteAllBullets()
    {
        // Zeroes the speed of every active pooled bullet and deactivates it so the pool can hand
        // it out again; inactive bullets are skipped.
        List<GameObject> bulletList = bulletPool.ObjectList;
        for (int i = 0; i < bulletList.Count; i++)
        {
            if (bulletList[i].activeInHierarchy)
            {
                bulletList[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
                bulletList[i].SetActive(false);
            }
        }
    }

    //   enemyManager make enemy bullet to stop calling
    public void stopBulletFire()
    {
        // Passes the stop request on to the enemy manager.
        enemyManager.stopBulletFire();
    }
}
