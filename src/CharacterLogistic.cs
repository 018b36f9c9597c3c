using UnityEngine;

/// <summary>
/// On each character prefab: its price and movement values, its jump sounds, and the player's
/// contacts (coins, missile-assist items, boss bullets and road vehicles).
/// </summary>
public class CharacterLogistic : MonoBehaviour {
	public int characterCost;
	public CharacterCharacteristics characteristics = new CharacterCharacteristics();
	public float invincibleTime = 3f;

	private bool invincible = false;

	public CharacterCharacteristics GetCharacteristics() {
		return characteristics;
	}

	public void StartJumpAction() {
		Camera.main.GetComponent<SoundManager>().PlayJumpSound();
	}

	public void StopJumpAction() {
		Camera.main.GetComponent<SoundManager>().PlayBoingSound();
	}

	/// <summary>
	/// After a continue, hits are ignored for invincibleTime seconds.
	/// </summary>
	public void startInvincibleMode() {
		invincible = true;
		Invoke("stopInvincibleMode", invincibleTime);
	}

	private void stopInvincibleMode() {
		invincible = false;
	}

	void OnTriggerEnter(Collider _collider) {
		switch (_collider.tag) {
			case "MoneyPref":
				GameObject.FindGameObjectWithTag("Money").GetComponent<MoneyHandler>().IncreaseMoney(_collider.GetComponent<MoneyPrefScript>().currentMoneyVal);
				_collider.gameObject.SetActive(false);
				break;
			case "MissileAssistPref":
				Camera.main.GetComponent<MainScript>().callMissileAssist();
				_collider.gameObject.SetActive(false);
				break;
			case "HelliBullet":
				die(true);
				break;
			default:
				dieIfVehicle(_collider.transform);
				break;
		}
	}

	void OnCollisionEnter(Collision _collision) {
		dieIfVehicle(_collision.transform);
	}

	/// <summary>
	/// MovingObjectsGround parents each road vehicle to its lane's respawn point. A vehicle that
	/// MovingScript.OnCollisionExit has made a trigger still kills.
	/// </summary>
	private void dieIfVehicle(Transform _other) {
		if (_other.parent != null && _other.parent.CompareTag("RespawnPoint")) {
			die(false);
		}
	}

	private void die(bool _fromBullet) {
		MainScript mainScript = Camera.main.GetComponent<MainScript>();
		// A body left by an earlier death is not the player and kills no one.
		if (invincible || transform != mainScript.GetPlayerTransform() || !mainScript.isPlayerAlive || mainScript.GetStopGame()) {
			return;
		}
		if (_fromBullet) {
			mainScript.deadFromBullet();
		}
		mainScript.isPlayerAlive = false;
		mainScript.StopGame();
		mainScript.playPlayerDeadAnim();
		mainScript.InvokeShowResult();
		Camera.main.GetComponent<SoundManager>().PlayHitSound();
		AchivementScript achivementScript = mainScript.GetAchivementScript();
		if (achivementScript != null) {
			achivementScript.IncreaseDieCounter();
		}
	}
}
