/*
 * Closes the credits panel and shows the result window again.
 */
using UnityEngine;

public class CreditEventHandler : MonoBehaviour {
	public GameObject resultWindow;

	public void backToResultWindow() {
		resultWindow.SetActive (true);
		this.gameObject.SetActive (false);
	}
}
