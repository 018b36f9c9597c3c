/*
 * Bobs an object up and down with a shrinking amplitude after setShake is called, then snaps its
 * local y back to the given pivot.
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour
{
   private float pivotY;
   private bool  shaking = false; 
   private float newPositionY = 0;  

   private float shakeY = 0.8f, shakeYSpeed = 0.8f;
   private Vector3 shakeVector = Vector3.zero, pivotPosition = Vector3.zero;

   public float animRate = 0.03f;
   public int   numOfShake = 8;

   void OnEnable()
   {
      this.StartCoroutine("shakeBehaviour");
   }


   /// <summary>
   /// Every animRate seconds while shaking, the offset flips sign and shrinks by shakeYSpeed on
   /// every other step; starting from 0.8 with speed 0.8, it goes -0.64, 0.64, -0.512, 0.512.
   /// </summary>
   private IEnumerator shakeBehaviour()
   {
      var i = 0;
      var wait = new WaitForSeconds(animRate);

      while (true)
      {
         if (shaking)
         {
            if (i % 2 == 0)
            {
               shakeY = shakeY * shakeYSpeed;
            }

            shakeY = -shakeY;
            shakeVector.Set(0f, shakeY, 0);
            transform.Translate(shakeVector * Time.deltaTime * 40, Space.Self);

            // After numOfShake steps the local y is set to pivotY, since the deltaTime-scaled
            // moves need not cancel out exactly.
            if (i >= numOfShake)
            {
               shaking = false;
               pivotPosition.Set(transform.localPosition.x, this.pivotY, transform.localPosition.z);
               transform.localPosition = pivotPosition;
               i = 0;
            }
            i++;
         }
         yield return wait; 
      }
   }

   public void setShake(float _shakeY, float _pivotY)
   {
      pivotY = _pivotY;
      shakeY = _shakeY;
      shaking = true; 	
   }
}
