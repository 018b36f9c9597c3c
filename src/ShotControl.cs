using System.Collections;
using UnityEngine;

/// <summary>
/// The boss's gun: its object carries UbhBaseShot patterns and follows the boss's x. While firing
/// and the game runs, one pattern shoots every interval seconds; the boss level picks the pattern.
/// </summary>
public class ShotControl : MonoBehaviour {
	public int xOfBoss;
	public float interval = 2f;

	private UbhBaseShot[] shots;
	private MainScript mainScript;
	private bool firing = false;
	private float velocity;
	private int level;

	void Start() {
		shots = gameObject.GetComponents<UbhBaseShot>();
		mainScript = Camera.main.GetComponent<MainScript>();
		LevelManager levelManager = Camera.main.GetComponent<LevelManager>();
		startBulletFire(levelManager.getBulletVelocity(), levelManager.getBossLevel());
		StartCoroutine("fire");
	}

	void Update() {
		if (firing) {
			Vector3 position = transform.position;
			position.x = xOfBoss;
			transform.position = position;
		}
	}

	public void startBulletFire(float _velocity, int _level) {
		velocity = _velocity;
		level = _level;
		firing = true;
	}

	public void stopBulletFire() {
		firing = false;
	}

	private IEnumerator fire() {
		while (true) {
			yield return new WaitForSeconds(interval);
			if (firing && mainScript.isGameStarted()) {
				UbhBaseShot shot = shots[level % shots.Length];
				shot.m_bulletSpeed = velocity;
				shot.Shot();
			}
		}
	}
}
