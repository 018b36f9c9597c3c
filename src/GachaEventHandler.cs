using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The prize draw window: one draw per opening, for NEED_MONEY coins, wins one of the characters.
/// </summary>
public class GachaEventHandler : MonoBehaviour {
	private const int NEED_MONEY = 100;
	private const int numOfCharacter = 42;
	public GameObject resultWindow;
	public ResultEventHandler resultEventHandler;
	public SoundManager soundManager;
	public UILabel characterLabel;

	private bool isEggOpened = false;

	void OnEnable() {
		isEggOpened = false;
	}

	/// <summary>
	/// The won character is marked owned ("Character<n>") and new ("isNewCharacterExist") for the
	/// character screen; n runs 1..42.
	/// </summary>
	public void openEgg() {
		if (!isEggOpened) {
			isEggOpened = true;
			ObscuredPrefs.SetInt("Parm1", ObscuredPrefs.GetInt("Parm1") - NEED_MONEY);
			int character = Random.Range(1, numOfCharacter + 1);
			ObscuredPrefs.SetInt("Character" + character, 1);
			PlayerPrefs.SetInt("isNewCharacterExist", character);
			soundManager.PlayEggBreakSound();
			soundManager.PlayGetGachaSound();
			characterLabel.text = GameObject.FindGameObjectWithTag("StartGame").GetComponent<CharacterData>().charName[character - 1];
		}
	}

	public void closeGacha() {
		resultEventHandler.applyCoinLable(ObscuredPrefs.GetInt("Parm1"));
		resultWindow.SetActive(true);
		this.gameObject.SetActive(false);
	}
}
