/*
 * Shows an enemy's level or boss icon and its energy bar; initHud resets both, and applyDamage
 * lowers energy, clamps it at 0 and updates the display.
 */
using UnityEngine;

public class EnemyHudManager : MonoBehaviour {
	private const string LEVEL = "lv. ";
	private const string KEYBOARD_SLASH = "/";

	public UILabel level;
	public UISprite bossIcon;
	public UISlider energyBar;
	public UILabel currentEnergyText;
	public UILabel maxEnergyText;
	public QbRollingNumbers animEnergyText;

	public double maxEnergy = 200; 
	public double currentEnergy = 200;


	public void initHud(int _level = 1, double _energy = 200) {
		initLevelPart (_level);
		initEnergyPart (_energy);
	}

	private void initLevelPart(int _level) {
		// Levels 9, 19 and so on show the boss icon. Other levels get a one-based label, so _level
		// 4 shows "lv. 5".
		if ((_level % 10).Equals (9)) { 
			bossIcon.enabled = true;
			level.enabled = false;
		}
		else {
			bossIcon.enabled = false;
			level.enabled = true;
			level.text = LEVEL + (_level + 1);
		}
	}

	private void initEnergyPart(double _energy) {
		maxEnergy = _energy;
		currentEnergy = _energy;
		energyBar.value = 1f;
		currentEnergyText.text = _energy.ToString();
		maxEnergyText.text = KEYBOARD_SLASH + _energy;
	}
	

	public int applyDamage(int _damage) {
		int absorbedDamage = _damage;
		// Returns the damage actually taken: with energy 30, damage 50 leaves -20, so 50 + -20 =
		// 30 is returned and energy is clamped to 0.
		currentEnergy = currentEnergy - _damage;
		if (currentEnergy < 0) {
			absorbedDamage += (int)currentEnergy;
			currentEnergy = 0;
		}
		energyBar.value = (float) (currentEnergy / maxEnergy);
		animEnergyText.MoveToTime (0, (int)currentEnergy);
		return absorbedDamage;
	}

	public bool isCurrentEnergyZero() {
		// An exact comparison works here because applyDamage sets any overshoot to exactly 0.
		if (currentEnergy.Equals (0)) {
			return true;
		}
		else {
			return false;
		}
	}

	public float getRatioOfCurrentEnergy() {
		return (float) (currentEnergy / maxEnergy);
	}
}
