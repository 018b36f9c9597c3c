/*
 * Fires pooled bullets from firePosition on a repeating loop, either as a ring of bullets or as
 * aimed bursts at the object tagged JetBlue. Start looks up the pool, the MainScript on the main
 * camera and the target, then begins the loop after 5 seconds. Each cycle fires only while
 * MainScript reports the game as started, then waits the shot interval, which is 2 seconds unless
 * setShotInterval changes it.
 */
using UnityEngine;
using System.Collections;
using EZObjectPools;

public class Shooter : MonoBehaviour
{
   public Transform firePosition;
   public Shot shot;

   private EZObjectPool bulletPool;
   private MainScript mainScript;
   private Transform target;

   private int bulletsPerShot = 10;
   private float speed = 5f;

   private Vector3 firePositionVector;

   private WaitForSeconds wait = new WaitForSeconds(2f);
   private WaitForSeconds waitBetweenBulletInterval = new WaitForSeconds(0.3f);

   void Start()
   {
      bulletPool = GameObject.FindGameObjectWithTag("BulletPool").GetComponent<EZObjectPool>();
      mainScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MainScript>();

      this.target = GameObject.FindWithTag("JetBlue").transform;
      this.Invoke("fire", 5f); 
   }

   private void fire()
   {
      this.StartCoroutine("fireStart");
   }

   private IEnumerator fireStart()
   {
      while (true)
      {
         if (mainScript.isGameStarted())
         {
            switch (shot)
            {
               case Shot.Circular:
                  circularShot(this.bulletsPerShot, this.speed);
                  break;
               case Shot.Aiming:
                  var i = 0;
                  // Aimed bursts fire bulletsPerShot bullets 0.3 s apart, so a burst takes about 3 s
                  // on top of the wait.
                  while (i < this.bulletsPerShot)
                  {
                     aimingShot(this.speed);
                     yield return waitBetweenBulletInterval;
                     i++;
                  }
                  break;
            }
         }
         yield return wait;
      }
   }

   public void setShotInterval(float interval)
   {
      // Replaces the shared wait, so the new interval applies from the loop's next pause.
      wait = new WaitForSeconds(interval);
   }

   private void circularShot(int numOfBullet, float _speed){
      for (int i = 0; i < numOfBullet; ++i)
      {
         // Each bullet spawns 0.9 to the left of and 1 ahead of firePosition, at a fixed height of
         // 0.3.
         this.firePositionVector.Set(firePosition.position.x - 0.9f, 0.3f, firePosition.position.z + 1);

         GameObject bullet;
         this.bulletPool.TryGetNextObject(firePositionVector, Quaternion.identity, out bullet);
         // Bullet i is pushed at angle 2πi/n in the x–z plane; with 10 bullets and speed 5, bullet
         // 2 gets about (1.55, 0, 4.76).
         bullet.GetComponent<Rigidbody>().AddForce(new Vector3(_speed * Mathf.Cos(2 * Mathf.PI * i / numOfBullet), 0, _speed * Mathf.Sin(Mathf.PI * i * 2 / numOfBullet)), ForceMode.Impulse);
         // This uses integer division: for bullet 2 of 10, 360*2/10 = 72, which gives a y rotation
         // of 18 degrees.
         bullet.transform.Rotate(new Vector3(0, -(360 * i / numOfBullet - 90), 0));
      }
   }

   private void aimingShot(float _speed)
   {
      this.firePositionVector.Set(firePosition.position.x - 0.9f, 0.3f, firePosition.position.z + 1);

      GameObject bullet;
      this.bulletPool.TryGetNextObject(firePositionVector, Quaternion.identity, out bullet);

      bullet.transform.LookAt(target);
      // y is cleared after normalizing, so the push stays level and is weaker than _speed when the
      // target is not at height 0.3.
      var forceVector = (target.position - firePositionVector).normalized * _speed;
      forceVector.y = 0;
      bullet.GetComponent<Rigidbody>().AddForce(forceVector, ForceMode.Impulse);
   }
}
