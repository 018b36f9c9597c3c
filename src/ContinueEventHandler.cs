/*
 * Handles the continue prompt: it can show the result window, request a reward video, or resume
 * play through MainScript.
 */
using UnityEngine;

public class ContinueEventHandler : MonoBehaviour {
	public GameObject resultWindow;
	public MainScript mainScript;

	public void goToResultWindow() {
		// Any exception is swallowed, for instance when nothing is tagged "ExpBar", so the result
		// window still opens.
		try {
			ExpManager expManager = GameObject.FindGameObjectWithTag ("ExpBar").GetComponent<ExpManager> ();
			expManager.removeExpBar ();
		} catch {

		}
		mainScript.playShowResultSound ();
		resultWindow.SetActive (true);
		this.gameObject.SetActive (false);
	}

	public void showOneMoreChanceAd() {
		ADSManager.Instance.ShowRewardVideo (true);
	}

	public void continueInGame() {
		this.gameObject.SetActive (false);
		mainScript.continueInGame ();
	}
}
