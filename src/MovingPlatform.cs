/*
 * A MovingScript that carries what lands on it. A collision tells MainScript the player is on a
 * platform and parents the colliding transform to the platform. Leaving the collision unparents
 * it.
 */
using UnityEngine;

public class MovingPlatform : MovingScript {

    private MainScript mainScript;

    protected override void Start()
    {
        base.Start();
        mainScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MainScript>();
    }

    void OnCollisionEnter(Collision _collision)
    {
        mainScript.SetOnPlatform(true);
        // Parenting makes the rider inherit the platform's movement. On exit the parent becomes
        // null, so the rider ends at the scene root.
        _collision.transform.parent = transform;
    }

    void OnCollisionExit(Collision _collision)
    {
        _collision.transform.parent = null;
    }
}
