/*
 * Shows the player's level and experience bar, filled in Start from ObscuredPrefs and the main
 * camera's LevelManager; removeExpBar hides the bar.
 */
using UnityEngine;

public class ExpManager : MonoBehaviour {
	private const string LV = "lv. ";
	public UISlider expBar;
	public UILabel levelText;

	void Start() {
		setLevelText (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("CharacterLevel"));
		setExpBar (Camera.main.GetComponent<LevelManager> ().getExpRatio ());
	}

	public void setExpBar (float ratio)
	{
		expBar.value = ratio;
	}

	public void setLevelText (int level)
	{
		levelText.text = LV + level;
	}

	public void removeExpBar() {
		expBar.gameObject.SetActive (false);
	}
}
