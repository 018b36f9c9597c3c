/*
 * Spins an object about one chosen axis in fixed steps, one every 0.03 seconds, while it is
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class RotationAnim : MonoBehaviour
{
   public enum axis { x, y, z };
   public float velocity;
   public axis rotationAxis;
   private Transform rotationTransform;
   private Vector3 rotationVector;

   void Start()
   {
      setRotationAngle();
   }

   /// <summary>
   /// OnEnable runs before Start, so the first steps rotate by a zero vector until setRotationAngle
   /// fills it in.
   /// </summary>
   void OnEnable()
   {
      rotationTransform = this.transform;
      StartCoroutine("rotate");
   }

   private IEnumerator rotate()
   {
      WaitForSeconds secWait = new WaitForSeconds(0.03f);

      while (true)
      {
         rotationTransform.Rotate(rotationVector);
         yield return secWait;
      }
   }

   /// <summary>
   /// The step is fixed once from the Start frame's deltaTime; for example, velocity 1 and
   /// deltaTime 0.02 give 7.2 degrees per step.
   /// </summary>
   private void setRotationAngle()
   {
      switch (rotationAxis)
      {
         case axis.x:
            rotationVector.x = 360f * Time.deltaTime * velocity;
            break;
         case axis.y:
            rotationVector.y = 360f * Time.deltaTime * velocity;
            break;
         case axis.z:
            rotationVector.z = 360f * Time.deltaTime * velocity;
            break;
      }
   }
}
