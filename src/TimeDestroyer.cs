/*
 * Destroys its own object timeToDestroy seconds after Start, which is 2 by default.
 */
using UnityEngine;

public class TimeDestroyer : MonoBehaviour {
	public float timeToDestroy = 2f;

	void Start() {
		Invoke("destroySelf", timeToDestroy);
	}

	private void destroySelf() {
		Destroy(this.gameObject);
	}
}
