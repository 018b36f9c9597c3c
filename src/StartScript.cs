/*
 * Startup object that survives scene loads: it caps the frame rate at 60, starts Google sign-in
 * and the first ad load, then loads Level1.
 */
using UnityEngine;

public class StartScript : MonoBehaviour {
    public AdMobScript adMobScript;
    public GoogleServiceScript googleServiceScript;
    public bool isShowedCrossMarketing;
    public int GoogleAdShowIncePerThreeTime;

    void Awake () {
        // Keeps this object and its service components alive when Level1 replaces the current
        // scene.
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = 60;
    }

	void Start () {
        googleServiceScript.Activate();
        adMobScript.LoadInterstitial();
        Application.LoadLevel("Level1");
    }
}
