using UnityEngine;

/// <summary>
/// The main camera's rig: moves forward like any MovingScript and, after a continue, comes back
/// to the new player at the distance it started with.
/// </summary>
public class CameraMovingScript : MovingScript {
	private float zOffset;

	protected override void Start() {
		base.Start();
		zOffset = transform.position.z - Camera.main.GetComponent<MainScript>().cellYPlayerPosition;
	}

	public void resetPlayer() {
		Vector3 position = transform.position;
		position.z = Camera.main.GetComponent<MainScript>().GetPlayerTransform().position.z + zOffset;
		transform.position = position;
	}
}
