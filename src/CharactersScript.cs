using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The playable character prefabs, each tagged with its character name.
/// </summary>
public class CharactersScript : MonoBehaviour {
	public GameObject[] characters;

	/// <summary>
	/// The saved choice ("Parm4"), or the first prefab's tag when nothing is saved.
	/// </summary>
	public string CurrentCharacter {
		get {
			if (ObscuredPrefs.HasKey("Parm4")) {
				return ObscuredPrefs.GetString("Parm4");
			}
			return characters[0].tag;
		}
	}

	/// <summary>
	/// The prefab tagged with the current character, or the first prefab when none matches.
	/// </summary>
	public GameObject GetCurrentCharacter() {
		string current = CurrentCharacter;
		foreach (GameObject character in characters) {
			if (character.tag == current) {
				return character;
			}
		}
		return characters[0];
	}

	public SortedList GetCharacterList() {
		SortedList list = new SortedList();
		foreach (GameObject character in characters) {
			list.Add(character.tag, character);
		}
		return list;
	}
}
