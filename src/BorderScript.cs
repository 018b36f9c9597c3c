using UnityEngine;

/// <summary>
/// A trigger behind the moving camera: a player who falls behind it is taken by a UFO.
/// </summary>
public class BorderScript : MonoBehaviour {
	public bool ufoInstantiate = false;
	public GameObject ufoPrefab;

	void OnTriggerEnter(Collider _collider) {
		// Only the player: a body left by an earlier death is no one to take.
		if (!ufoInstantiate && _collider.transform == Camera.main.GetComponent<MainScript>().GetPlayerTransform()) {
			// UFO.Start places it above the player.
			Instantiate(ufoPrefab, ufoPrefab.transform.position, ufoPrefab.transform.rotation);
			ufoInstantiate = true;
			Camera.main.GetComponent<MainScript>().turnOffTrackingCamera();
			Camera.main.GetComponent<SoundManager>().PlayUfoSound();
		}
	}
}
