/*
 * Turns the object about its own position around rotateDirection while rotate is set, at angle
 * degrees per second.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour {
    public bool rotate;
    public float rotationSpeed = 2f;
    public Vector3 rotateDirection = Vector3.up;
    public float angle = 30f;
    private Transform thisTransform;
	void Start () {
        thisTransform = transform;
	}
	
	void Update () {
        if (rotate)
            thisTransform.RotateAround(thisTransform.position, rotateDirection, angle*Time.deltaTime);
	}
}
