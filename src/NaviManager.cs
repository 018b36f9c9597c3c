using UnityEngine;

public class NaviManager : MonoBehaviour {
	public UISlider slider;

	/// <summary>
	/// A theme has ten bosses, so each boss fills a tenth of the bar as its energy drops.
	/// </summary>
	public void applyNavigation(int bossIndex, float energyRatio) {
		slider.value = (bossIndex + 1 - energyRatio) / 10f;
	}
}
