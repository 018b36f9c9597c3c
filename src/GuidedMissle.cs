using UnityEngine;

/// <summary>
/// A pooled missile that flies from where the pool placed it to the boss on a curve, damages it
/// once on arrival and goes back to its pool.
/// </summary>
public class GuidedMissle : MonoBehaviour {
	public bool isAssist = false;
	// Flights per second: a flight takes 1 / speed seconds.
	public float speed = 1.25f;

	private MainScript mainScript;
	private Vector3 startPosition;
	private Vector3 curveOffset;
	private float progress;

	/// <summary>
	/// The offsets move the curve's middle point away from the straight line, so missiles given
	/// different offsets fan out. Callers pass 0 as the first value.
	/// </summary>
	public void initRefresh(int _type, float _offsetX, float _offsetY, float _offsetZ) {
		mainScript = Camera.main.GetComponent<MainScript>();
		startPosition = transform.position;
		curveOffset = new Vector3(_offsetX, _offsetY, _offsetZ);
		progress = 0f;
	}

	void Update() {
		if (!mainScript.isAliveBoss) {
			gameObject.SetActive(false);
			return;
		}
		// The boss is read each frame: it moves, and a respawn replaces it.
		Vector3 target = mainScript.enemyHelliTransform.position;
		Vector3 middle = (startPosition + target) * 0.5f + curveOffset;
		progress += speed * Time.deltaTime;
		transform.position = Vector3.Lerp(Vector3.Lerp(startPosition, middle, progress), Vector3.Lerp(middle, target, progress), progress);
		if (progress >= 1f) {
			mainScript.helliIsDamaged(isAssist);
			gameObject.SetActive(false);
		}
	}
}
