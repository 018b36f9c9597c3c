/*
 * Rebinds the attached Animator whenever the object is disabled, so its animation starts from the
 * default state when shown again.
 */
using UnityEngine;

public class MenuFlowScript : MonoBehaviour {
    private Animator thisAnimator;
    void OnEnable()
    {
        if (thisAnimator == null)
            thisAnimator = GetComponent<Animator>();
    }

    void OnDisable()
    {
        thisAnimator.Rebind();
    }
}
