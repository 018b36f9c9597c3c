/*
 * Breaks an object apart on death. Start disables child colliders whose tag differs from this
 * object's. playDeadAnim detaches them all, makes same-tag ones triggers, and gives the rest
 * enabled colliders and a Rigidbody so they fall. It then destroys this object after one second.
 */
using UnityEngine;

public class DeadAnim : MonoBehaviour
{
	private Collider[] allColliders;

	void Start() {
		allColliders = GetComponentsInChildren<Collider> ();
		for (int index = 0; index < allColliders.Length; index++) {
			if (!allColliders [index].CompareTag (this.tag)) {
				allColliders [index].enabled = false;
			}
		}
	}

	public void playDeadAnim() {
		foreach (Collider each in allColliders) {
			GameObject obj = each.gameObject;
			// Detached pieces are no longer children, so destroying this object later does not
			// remove them.
			obj.transform.parent = null;

			if (obj.CompareTag (this.tag)) {
				each.isTrigger = true;
			}
			else {
				each.enabled = true;
				obj.AddComponent<Rigidbody> ();
			}
		}
		Invoke ("destroySelf", 1);
	}

	private void destroySelf() {
		Destroy (this.gameObject);
	}
}
