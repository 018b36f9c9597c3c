using UnityEngine;

public class QuestionLogistic : MonoBehaviour {
	public GameObject questionPref;
	public int questionChance = 60;

	/// <summary>
	/// Like PortalLogistic.CreatePortal: a question appears only for rolls above questionChance.
	/// </summary>
	public void CreateQuestion(Vector3 _position) {
		if (Random.Range(0, 100) > questionChance) {
			Instantiate(questionPref, _position, questionPref.transform.rotation);
		}
	}
}
