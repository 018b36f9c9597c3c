/*
 * Destroys its own object once a target has moved more than triggerDistance ahead of it along z,
 * checking once per second.
 */
using System.Collections;
using UnityEngine;

public class SelfDestroyer : MonoBehaviour {

   public float triggerDistance;
   public GameObject target;

   void Start()
   {
      this.StartCoroutine("destroyByDistance");
   }

   private IEnumerator destroyByDistance()
   {
      WaitForSeconds secWait = new WaitForSeconds(1);

      while (true)
      {

         // For example, with target z 50, own z 20 and triggerDistance 25, the gap of 30 exceeds
         // 25, so the object is destroyed.
         if (target.transform.position.z - this.transform.position.z > this.triggerDistance)
         {
            Destroy(this.gameObject);
         }

         yield return secWait;
      }
   }
}
