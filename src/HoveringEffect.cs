/*
 * Makes a platform bob up and down and react once to its first collision. While hover is set,
 * Update moves it along direction, which flips at each trigger exit, and any collision stops the
 * motion. Start rolls the platform's fate in advance: on first contact it may launch upward, fall
 * apart or, by default, hang on a spring.
 */
using UnityEngine;

public class HoveringEffect : MonoBehaviour
{

    public bool hover = false;
    public float hoverSpeed = 4f;
    public int dyingChance = 80;
    public float flaingForce = 30f;

    private bool hoverLoc = true;
    private Vector3 direction = Vector3.up;
    private DyingDirection dyingDirection = DyingDirection.none;
    private Transform thisTransform;
    private Rigidbody thisRigidBody;

    private Transform[] platformParts;

    void Start ()
    {
        thisTransform = transform;
        thisRigidBody = GetComponent<Rigidbody>();

        // Range(0, 100) yields 0 to 99, so with dyingChance 80 only rolls 81 to 99 pass, 19 in
        // 100.
        if (hover && Random.Range(0, 100) > dyingChance)
        {
            if (Random.Range(0, 2) == 0)
            {
                dyingDirection = DyingDirection.up;
            }
            else
            {
                dyingDirection = DyingDirection.down;
                // Cached only for the falling case; the array includes this object's own
                // transform.
                platformParts = GetComponentsInChildren<Transform>();
            }
        }
    }

    void Update ()
    {
        if (hover && hoverLoc)
        {
            thisTransform.Translate(direction * hoverSpeed * Time.deltaTime);
        }
    }

    void OnTriggerExit (Collider _collider)
    {
        if (direction == Vector3.up)
        {
            direction = Vector3.down;
        }
        else
        {
            direction = Vector3.up;
        }
    }

    void OnCollisionEnter (Collision _collision)
    {
        // The first collision stops hovering for good, as hoverLoc is never set back to true;
        // only that first contact launches, breaks or hangs the platform.
        bool firstContact = hoverLoc;
        hoverLoc = false;
        if (hover && firstContact)
        {
            if (dyingDirection == DyingDirection.up)
            {
                // The colliding object is parented to the platform so it is carried upward with
                // the impulse.
                _collision.gameObject.transform.parent = thisTransform;
                thisRigidBody.AddForce(Vector3.up * flaingForce, ForceMode.Impulse);
            }
            else if(dyingDirection == DyingDirection.down)
            {
                foreach (Transform part in platformParts)
                {
                    part.gameObject.AddComponent<Rigidbody>();
                }
                thisRigidBody.useGravity = true;
            }
            else
            {
                // Platforms that neither launch nor break get a spring joint instead, letting them
                // sag and swing.
                SpringJoint springJoint = gameObject.AddComponent<SpringJoint>();
                springJoint.spring = 80;
                springJoint.damper = 20;
            }
        }
    }

    void OnCollisionExit (Collision _collision)
    {
        hoverLoc = false;
    }
}
