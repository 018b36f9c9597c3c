/*
 * Lets a jump platform collapse when touched, which ends the game. Start decides once whether this
 * platform dies; OnCollisionEnter then drops it by enabling gravity and zeroing its spring joint.
 */
using UnityEngine;
using System.Collections.Generic;

public class JumpPlatformEffect : MonoBehaviour
{

    public bool addEffect = false;
    public int dyingChance = 80;
    public float effectForce = 2f;

    private bool die = false;
    private Rigidbody thisRigidBody;
    private Animator thisAnimator;
    private SpringJoint thisSpringJoint;
    private MainScript mainScript;
    private SoundManager soundManager;

    private List<Transform> platformParts = new List<Transform>();

    void Start ()
    {

        Transform[] platformChildren = GetComponentsInChildren<Transform>();
        foreach (Transform trans in platformChildren)
        {
            if (trans.name == "Part")
            {
                platformParts.Add(trans);
            }
        }

        thisAnimator = GetComponent<Animator>();
        // addEffect must be set before Start runs; GroundWithPlatform sets it in its own Awake.
        if (addEffect)
        {
            // With dyingChance 80, rolls of 81 to 99 mark the platform to die, 19 in 100; the
            // references needed later are fetched only in that case.
            if (Random.Range(0, 100) > dyingChance)
            {
                thisRigidBody = GetComponent<Rigidbody>();
                thisSpringJoint = GetComponent<SpringJoint>();

                GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
                mainScript = mainCamera.GetComponent<MainScript>();
                soundManager = mainCamera.GetComponent<SoundManager>();

                die = true;
            }
        }
        else
        {
            // Platforms without the effect stay still, since their animator is switched off.
            thisAnimator.enabled = false;
        }
    }

    void OnCollisionEnter (Collision _collision)
    {
        if (die)
        {
            // Zeroing spring and damper frees the body from the joint so gravity pulls it down;
            // this runs on every collision once die is set.
            mainScript.StopGame();
            thisAnimator.enabled = false;
            thisRigidBody.useGravity = true;
            thisSpringJoint.spring = 0f;
            thisSpringJoint.damper = 0f;
        }
    }
}
