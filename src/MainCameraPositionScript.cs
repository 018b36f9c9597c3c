/*
 * Trigger zone: entering it sets the camera rig's moving speed to this zone's value, or restores
 * it through ReturnSpeed when forvard is false.
 */
using UnityEngine;

public class MainCameraPositionScript : MonoBehaviour {

    public float movingSpeed = 1;
    public bool forvard = true;

    private CameraMovingScript movingScript;

    void Start()
    {
        movingScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInParent<CameraMovingScript>();
    }

    void OnTriggerEnter (Collider _collider)
    {
        if (forvard)
        {
            movingScript.movingSpeed = movingSpeed;
        }
        else
        {
            movingScript.ReturnSpeed();
        }
    }
}
