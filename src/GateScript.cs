/*
 * Opens a gate by hiding this object's renderer and closes it by showing the renderer again; a
 * call with no argument opens it.
 */
using UnityEngine;

public class GateScript : MonoBehaviour {
	private Renderer thisRenderer;

	void Start() {
		thisRenderer = GetComponent<Renderer>();
	}

	public void OpenCloseGate(bool _open = true) {
		if (_open) {
			thisRenderer.enabled = false;
		} else {
			thisRenderer.enabled = true;
		}
	}
}
