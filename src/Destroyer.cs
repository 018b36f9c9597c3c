/*
 * Reacts to objects leaving this trigger volume. Ground and enemy-road tiles are erased through
 * the camera's MainScript, and a new grid is built first while isMapEnough returns false. Bullets,
 * money and missile-assist objects are deactivated rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Destroyer : MonoBehaviour {
	private MainScript mainScript;
	public float timeToDestroy = 2f;
	public int qtyGroundsToAdd = 1;
	
	static Dictionary<string,int> hr;

	void Start() {
		// OnTriggerExit depends on the main camera carrying MainScript.
		mainScript = Camera.main.GetComponent<MainScript>();
	}

	void OnTriggerExit(Collider _collider) {
		switch (_collider.tag) {
			case "Ground":
				if (! mainScript.isMapEnough()) {
					mainScript.BuildGrid();
					// The tile's parent object is erased, not the collider itself.
					mainScript.eraseGround(_collider.transform.parent.gameObject);
				} else {
					mainScript.deleteGridGroundAmount();
					mainScript.eraseGround(_collider.transform.parent.gameObject);
				}
			break;

			case "EnemyRoad":
				if (! mainScript.isMapEnough()) {
					mainScript.BuildGrid(true);
					mainScript.eraseEnemyRoad(_collider.transform.parent.gameObject);
				} else {
					mainScript.eraseEnemyRoad(_collider.transform.parent.gameObject);
				}
				break;

			case "HelliBullet":
				_collider.GetComponent<Rigidbody>().velocity = Vector3.zero;
				_collider.gameObject.SetActive(false);
			break;

			case "MoneyPref":
				_collider.gameObject.SetActive(false);
				break;

			case "MissileAssistPref":
				_collider.gameObject.SetActive(false);
				break;
		}
	}
}
