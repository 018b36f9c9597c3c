/*
 * Drives a character selection screen for a roster of 3D models. Start reads ownership flags from
 * ObscuredPrefs into isOwn and darkens the models whose flag is 0. It fills each slot's labels
 * from a CharacterData component found by tag, then starts loading "Level1" in the background.
 * Slot buttons set currSelect, enlarge and spin that model, and show the select button or the
 * in-app button; select stores the chosen name, and back lets the held scene load finish. restore
 * copies flags from separate PlayerPrefs keys into the ownership keys and reloads the screen.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class ChangeCharacterEventHandler : MonoBehaviour {

	/// <summary>
	/// Vector4 converts implicitly to Color as RGBA, so the tint for unowned models is black with
	/// 0.4 alpha.
	/// </summary>
	public Color disableColor = new  Vector4(0,0,0,0.4f);

	/// <summary>
	/// These arrays are indexed by the same zero-based slot as currSelect and CharacterData's
	/// arrays.
	/// </summary>
	public TweenRotation[] rotationAnims;
	public GameObject[] characterList;
	public bool[] isInAppAvailable;

	public UILabel[] names;
	public UILabel[] options;
	public UILabel[] needLevels;
	public UISprite[] newSprites;

	/// <summary>
	/// Uniform local scales: originAmount for an idle model and scaleAmount for the selected one.
	/// </summary>
	public const int originAmount = 60;
	public const int scaleAmount = 90;
	/// <summary>
	/// -1 means nothing is selected; buy, select and offPreviousAnim do nothing while it holds.
	/// </summary>
	private int currSelect = -1;

	/// <summary>
	/// Loops cover slots 0..41, which are stored under the 1-based keys "Character1" to
	/// "Character42".
	/// </summary>
	private const int numOfCharacter = 42;

	private const string POWER = "POWER +";
	private const string PERCENT = "%";
	private const string CHARACTER = "Character";
	private const string LEVEL = "LEVEL ";
	private const string QUESTION = "??? ";
	private const string REQUIRED = " REQUIRED";
	/// <summary>
	/// Prefixed to label text so that the text shows in the disabled colour.
	/// </summary>
	private const string DISABLE_COLOR = "[363636FF]";

	public GameObject SelectButton;
	public GameObject InAppButton;
	public GameObject loadingWindow;
	public GameObject scrollPanel;
	public GameObject restoreButton;
	public UILabel currentLevel;
	/// <summary>
	/// Must be filled before setNeedLevelList, setOptionToList or showProperButton read it.
	/// </summary>
	private bool[] isOwn = null;

	private Shader[] originShader;

	private CharacterData characterData;

	/// <summary>
	/// Cached by setNeedLevelList and compared with needLevel in showProperButton.
	/// </summary>
	private int currentUserLevel;

	void Start() {

		// The key holds the 1-based slot of a newly added character, or 0 for none; its badge is
		// shown once and the key is cleared so it won't show again.
		if (!PlayerPrefs.GetInt("isNewCharacterExist", 0).Equals (0)) {
			newSprites[PlayerPrefs.GetInt("isNewCharacterExist")-1].enabled = true;
			PlayerPrefs.SetInt("isNewCharacterExist", 0);
		}
		currentLevel.text = "" + ObscuredPrefs.GetInt("CharacterLevel", 1);

		// Order matters: isOwn must be filled and characterData found before setNeedLevelList and
		// setOptionToList read them.
		setIsOwnFromPref ();
		colorToDarkIfNoIsOwn ();
		characterData = GameObject.FindGameObjectWithTag ("StartGame").GetComponent<CharacterData>();
		setNeedLevelList ();
		setOptionToList ();
		// Runs as a coroutine that sets async, which back later releases.
		StartCoroutine ("loadLobbyAsync");
		restoreButton.SetActive (false);
	}

	private void setNeedLevelList() {
		currentUserLevel = ObscuredPrefs.GetInt ("CharacterLevel", 1);
		for (int index = 0; index < numOfCharacter; index++) {
			// Only slots whose required level is above the player's get new text; other labels
			// keep their existing text. Example: with need 10 and level 7, an owned slot shows
			// "LEVEL 10 REQUIRED" and an unowned one shows the same text behind the DISABLE_COLOR
			// prefix.
			if (currentUserLevel < characterData.needLevel[index]) {
				if (isOwn[index]) {
					needLevels[index].text = LEVEL + characterData.needLevel[index] + REQUIRED;
				}
				else {
					needLevels[index].text = DISABLE_COLOR + LEVEL + characterData.needLevel[index] + REQUIRED;
				}
			}
		}
	}

	private void setOptionToList() {
		for (int index = 0; index < numOfCharacter; index++) {
			// Example: an owned slot with power 15 shows "POWER +15%"; an unowned slot hides both
			// its name and option behind QUESTION.
			if (isOwn[index]) {
				options[index].text = POWER + characterData.power[index] + PERCENT;
			}
			else {
				options[index].text = DISABLE_COLOR + QUESTION;
				names[index].text = DISABLE_COLOR + QUESTION;
			}
		}
	}

	private void setIsOwnFromPref() {
		isOwn = new bool[numOfCharacter];
		for (int index = 0; index < isOwn.Length; index++) {
			// Only a stored value of exactly 1 counts as owned.
			isOwn[index] = ObscuredPrefs.GetInt(CHARACTER + (index+1)).Equals(1);
		}
	}

	private void colorToDarkIfNoIsOwn () {
		for (int index = 0; index < isOwn.Length; index++) {
			// Tests the stored value for 0 rather than reading isOwn, so a value other than 0 or 1
			// is neither owned nor darkened.
			if (ObscuredPrefs.GetInt(CHARACTER + (index+1)).Equals (0)) {
				disableRenderer(index);
			}
		}
	}

	public void back() {
		// Hides the list, shows the loading window, and lets the "Level1" load started in Start
		// switch scenes.
		scrollPanel.SetActive(false);
		loadingWindow.SetActive (true);
		async.allowSceneActivation = true;
	}

	public void buy() {
		if (!currSelect.Equals (-1)) {
			// IapManager is given the 1-based character number, which matches the "Character" key
			// numbering.
			IapManager.Instance.BuyCharacter (currSelect + 1);
		}
	}

	public void select() {
		if (!currSelect.Equals (-1)) {
			// Stores the chosen character's name under "Parm4" before leaving the screen.
			ObscuredPrefs.SetString("Parm4", getCharacterName(currSelect));
			back ();
		}
	}

	/// <summary>
	/// Maps a slot to a fixed name; any index outside 0..41 falls back to the name for slot 0.
	/// </summary>
	private string getCharacterName(int index) {
		switch (index) {
		case 0: 
			return "Boing111";
		case 1: 
			return "Ambulance";
		case 2: 
			return "Tank";
		case 3: 
			return "Helli";
		case 4: 
			return "Cop";
		case 5: 
			return "Jet1Q";
		case 6: 
			return "Jet1B";
		case 7: 
			return "FireTruck";
		case 8: 
			return "Forklift";
		case 9: 
			return "Icecream";
		case 10: 
			return "JetU";
		case 11: 
			return "ClassicCar";
		case 12: 
			return "PropellorPlane";
		case 13: 
			return "Bed";
		case 14: 
			return "ArmyTruck";
		case 15: 
			return "BigMonster";
		case 16: 
			return "Buggy";
		case 17: 
			return "HelliB";
		case 18: 
			return "Plane09";
		case 19: 
			return "Plane11";
		case 20: 
			return "TruckS";
		case 21: 
			return "TroopCar";
		case 22: 
			return "FishingBoat";
		case 23: 
			return "FishingBoat9";
		case 24: 
			return "Tractor";
		case 25: 
			return "JetBB";
		case 26: 
			return "Skateboard";
		case 27: 
			return "JetDD";
		case 28: 
			return "Chair";
		case 29: 
			return "Computer";
		case 30: 
			return "TroopCarB";
		case 31: 
			return "HotRod";
		case 32: 
			return "SheriffCar";
		case 33: 
			return "TankCC";
		case 34: 
			return "FastBoat";
		case 35: 
			return "ContainerShip";
		case 36: 
			return "TractorR";
		case 37: 
			return "Fish"; 
		case 38: 
			return "Corn"; 
		case 39: 
			return "Burger"; 
		case 40: 
			return "Banana";
		case 41: 
			return "Jet111";
		}
		return "Boing111";
	}

	#region select button listener
	/// <summary>
	/// Each handler is wired to one slot button. The old selection must be reset before currSelect
	/// changes, because offPreviousAnim uses the old index; then the new model is enlarged and the
	/// buttons are updated.
	/// </summary>
	public void selectItem_1() {
		offPreviousAnim();
		currSelect = 0;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_2() {
		offPreviousAnim();
		currSelect = 1;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_3() {
		offPreviousAnim();
		currSelect = 2;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_4() {
		offPreviousAnim();
		currSelect = 3;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_5() {
		offPreviousAnim();
		currSelect = 4;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_6() {
		offPreviousAnim();
		currSelect = 5;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_7() {
		offPreviousAnim();
		currSelect = 6;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_8() {
		offPreviousAnim();
		currSelect = 7;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_9() {
		offPreviousAnim();
		currSelect = 8;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_10() {
		offPreviousAnim();
		currSelect = 9;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_11() {
		offPreviousAnim();
		currSelect = 10;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_12() {
		offPreviousAnim();
		currSelect = 11;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_13() {
		offPreviousAnim();
		currSelect = 12;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_14() {
		offPreviousAnim();
		currSelect = 13;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_15() {
		offPreviousAnim();
		currSelect = 14;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_16() {
		offPreviousAnim();
		currSelect = 15;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_17() {
		offPreviousAnim();
		currSelect = 16;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_18() {
		offPreviousAnim();
		currSelect = 17;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_19() {
		offPreviousAnim();
		currSelect = 18;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_20() {
		offPreviousAnim();
		currSelect = 19;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_21() {
		offPreviousAnim();
		currSelect = 20;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_22() {
		offPreviousAnim();
		currSelect = 21;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_23() {
		offPreviousAnim();
		currSelect = 22;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_24() {
		offPreviousAnim();
		currSelect = 23;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_25() {
		offPreviousAnim();
		currSelect = 24;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_26() {
		offPreviousAnim();
		currSelect = 25;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_27() {
		offPreviousAnim();
		currSelect = 26;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_28() {
		offPreviousAnim();
		currSelect = 27;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_29() {
		offPreviousAnim();
		currSelect = 28;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_30() {
		offPreviousAnim();
		currSelect = 29;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_31() {
		offPreviousAnim();
		currSelect = 30;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_32() {
		offPreviousAnim();
		currSelect = 31;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_33() {
		offPreviousAnim();
		currSelect = 32;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_34() {
		offPreviousAnim();
		currSelect = 33;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_35() {
		offPreviousAnim();
		currSelect = 34;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_36() {
		offPreviousAnim();
		currSelect = 35;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_37() {
		offPreviousAnim();
		currSelect = 36;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_38() {
		offPreviousAnim();
		currSelect = 37;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_39() {
		offPreviousAnim();
		currSelect = 38;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_40() {
		offPreviousAnim();
		currSelect = 39;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_41() {
		offPreviousAnim();
		currSelect = 40;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_42() {
		offPreviousAnim();
		currSelect = 41;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_43() {
		offPreviousAnim();
		currSelect = 42;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_44() {
		offPreviousAnim();
		currSelect = 43;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_45() {
		offPreviousAnim();
		currSelect = 44;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_46() {
		offPreviousAnim();
		currSelect = 45;
		onSelectedAnim ();
		showProperButton ();
	}
	public void selectItem_47() {
		offPreviousAnim();
		currSelect = 46;
		onSelectedAnim ();
		showProperButton ();
	}
	#endregion select button listener

	/// <summary>
	/// Stops the previous model's spin and returns it to originAmount scale.
	/// </summary>
	private void offPreviousAnim() {
		if (!currSelect.Equals (-1)) {
			rotationAnims[currSelect].enabled = false;
			characterList[currSelect].transform.localScale = new Vector3(originAmount, originAmount, originAmount);
		}
	}

	private void onSelectedAnim() {
		// Turns on the rotation tween and grows the model to scaleAmount.
		rotationAnims [currSelect].enabled = true;
		characterList [currSelect].transform.localScale = new Vector3 (scaleAmount, scaleAmount, scaleAmount);
	}

	private void disableRenderer(int characterIndex) {
		// Covers the slot's root and its active children, because GetComponentsInChildren skips
		// inactive objects by default.
		MeshRenderer[] renderers = characterList [characterIndex].transform.GetComponentsInChildren<MeshRenderer> ();
		for (int index = 0; index < renderers.Length; index++) {
			// Reading .material gives each renderer its own material instance, so the shader swap
			// and tint affect only this model.
			renderers [index].material.shader = Shader.Find ("Standard");
			renderers [index].material.color = disableColor;
		}
	}

	private void showProperButton() {
		// Example: an owned slot with need 10 at level 8 fails this test, so the in-app button
		// shows if isInAppAvailable is set for that slot; otherwise neither button shows.
		if (isOwn[currSelect] && characterData.needLevel[currSelect] <= currentUserLevel) {
			SelectButton.SetActive (true);
			InAppButton.SetActive (false);
		} else {
			if (isInAppAvailable[currSelect]) {
				SelectButton.SetActive (false);
				InAppButton.SetActive (true);
			} else {
				SelectButton.SetActive (false);
				InAppButton.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Set by loadLobbyAsync and read by back; it holds the pending load of "Level1".
	/// </summary>
	AsyncOperation async;

	IEnumerator loadLobbyAsync() {
		async = Application.LoadLevelAsync("Level1");
		// Holding activation lets the scene load behind this screen until back releases it.
		async.allowSceneActivation = false;
		yield return async;
	}

	public void restore() {
		// All values are read first and then written, so every slot's ownership key is
		// overwritten, with 0 for any slot whose "CharacterR" value isn't 1.
		int[] restoreIsOwnIntArrFromPref = new int[numOfCharacter];
		for (int index = 1; index <= numOfCharacter; index++) {
			restoreIsOwnIntArrFromPref[index - 1] = PlayerPrefs.GetInt ("CharacterR" + index).Equals (1) ? 1 : 0;
		}
		for (int index = 1; index <= numOfCharacter; index++) {
			ObscuredPrefs.SetInt (CHARACTER + index, restoreIsOwnIntArrFromPref[index-1]);
		}
		// Reloading "ChangeFlight" reruns Start, so the list refreshes from the restored flags.
		Application.LoadLevel ("ChangeFlight");
	}
}
