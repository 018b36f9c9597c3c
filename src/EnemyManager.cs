/*
 * Spawns bosses under this object from a prefab list in a repeating cycle, and passes boss
 * position and firing commands to ShotControl.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
	public GameObject[] EnemyBossExceptFirst;
	public int currentCircularIndex = 1;
	public ShotControl shotCtrl;

	public GameObject respawnBoss() {
		GameObject boss = Instantiate (EnemyBossExceptFirst[currentCircularIndex], Vector3.zero, EnemyBossExceptFirst[currentCircularIndex].transform.rotation) as GameObject;
		boss.transform.parent = this.transform;
		// Set after parenting, so the spawn position is relative to this object.
		boss.transform.localPosition = new Vector3 (-2.8f, -2.88f, 15);
		// The index wraps after the last prefab: with three prefabs and the default start of 1,
		// spawns go 1, 2, 0, 1.
		currentCircularIndex++;
		if (currentCircularIndex.Equals (EnemyBossExceptFirst.Length)) {
			currentCircularIndex = 0;
		}
		return boss;
	}

	public void applyBossPosition(float positionX) {
		// The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
		shotCtrl.xOfBoss = (int)positionX;
	}

	public void stopBulletFire() {
		shotCtrl.stopBulletFire ();
	}

	public void startBulletFire(float bulletVelocity, int bossIndex) {
		shotCtrl.startBulletFire (bulletVelocity, bossIndex);
	}
}
