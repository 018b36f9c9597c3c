/*
 * A UFO that appears above the player and descends. When its trigger is touched it stops and lifts
 * the player upward with gravity off. Once the player object is gone, it ends the game through
 * MainScript, shows the result half a second later and flies up, destroying itself after
 * timeToDestroyUfo seconds. A collision with the UFO counts a kidnapping achievement and destroys
 * the colliding object.
 */
using UnityEngine;

public class UFO : MonoBehaviour {
    public float yUFOPosition = 5f;
    public float speed = 2f;
    public float maxDistanceToPlayer = 6f;
    public float timeToDestroyUfo = 4f;

    private Vector3 translation = Vector3.down;
    private bool translate = true;
    private bool shotOnce = true;

    private bool startDestroyTimer = false;

    private Transform thisTransform;
    private Transform playerTransform;

    private AchivementScript achivementScript;
    private MainScript mainScript;

	void Start () {
        thisTransform = transform;

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        playerTransform = mainCamera.GetComponent<MainScript>().GetPlayerTransform();
        thisTransform.position = new Vector3(
            playerTransform.position.x,
            yUFOPosition,
            playerTransform.position.z);

        GameObject startGame = GameObject.FindGameObjectWithTag("StartGame");
        mainScript = mainCamera.GetComponent<MainScript>();

        if (startGame != null)
        {
            achivementScript = startGame.GetComponent<AchivementScript>();
        }
    }

    void FixedUpdate()
    {
        if (startDestroyTimer)
        {
            // The check runs before the decrement, so Destroy happens on the first step after the
            // timer reaches zero. At a 0.02 s fixed step, 4 s is about 200 steps.
            if (timeToDestroyUfo <= 0)
            {
                Destroy(gameObject);
            }
            timeToDestroyUfo -= Time.deltaTime;
        }

        if (translate)
        {
            thisTransform.Translate(translation * Time.deltaTime * speed);
        }

        // A destroyed player compares equal to null in Unity, and that signals that the kidnapping
        // has finished.
        if (!translate && playerTransform != null)
        {
            playerTransform.Translate(Vector3.up * Time.deltaTime * speed);
        }
        else if(playerTransform == null)
        {
            translate = true;
            startDestroyTimer = true;
            translation = Vector3.up;
            // shotOnce keeps the end-game calls from repeating on every physics step while the
            // player is null.
            if (shotOnce)
            {
                mainScript.deadFromUFO();
                mainScript.StopGame();
                mainScript.stopBulletFire();
                mainScript.deleteAllBullets();
                // Invoke finds the method by name, so showResultWindow must keep that name.
                Invoke("showResultWindow", 0.5f);
                shotOnce = false;
            }
        }
        


    }

    void OnTriggerEnter(Collider _collider)
    {

        translate = false;
        if (playerTransform != null)
            playerTransform.GetComponent<Rigidbody>().useGravity = false;

    }

    void OnCollisionEnter(Collision _collision)
    {
        if (achivementScript != null)
        {
            achivementScript.IncreaseKidnappedCounter();
        }

        startDestroyTimer = true;
        translate = true;
        // If the colliding object is the player, the null check in FixedUpdate then starts the
        // game-over path.
        Destroy(_collision.gameObject);
    }

    void showResultWindow()
    {
        mainScript.showResult();
    }

}
