/*
 * Moves the object along a direction every physics step while move is set; the loop starts when
 * the component is enabled, ReturnSpeed restores the speed captured in Start, and leaving a
 * collision makes the box collider a trigger.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MovingScript : MonoBehaviour {
	public float movingSpeed = 2f;
	public Vector3 moveDirection = Vector3.forward;
	public bool move = false;
	private Transform thisTransform;
	private float speedSaved;
	private BoxCollider thisBoxCollider;
	void Awake()
	{
		thisTransform = transform;
	}
	protected virtual void Start () {
		// ReturnSpeed restores this starting value, not any later speed.
		speedSaved = movingSpeed;
		thisBoxCollider = GetComponent<BoxCollider>();
	}

	void OnEnable()
	{
		StartCoroutine ("moving");
	}
	
	IEnumerator moving()
	{
		// One wait object is reused on every loop pass.
		WaitForFixedUpdate secWait = new WaitForFixedUpdate();
		while (true) {
			if(move)
			{
				// Normalizing means only movingSpeed sets the pace, whatever the length of
				// moveDirection.
				thisTransform.Translate( moveDirection.normalized * movingSpeed * Time.deltaTime );
			}
			yield return secWait;
		}
	}

	public void ReturnSpeed()
	{
		movingSpeed = speedSaved;
	}

	void OnCollisionExit(Collision _collision)
	{
		// This relies on Start having found a BoxCollider on this object.
		thisBoxCollider.isTrigger = true;

	}

}
