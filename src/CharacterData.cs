/*
 * Holds parallel per-character arrays by slot; indexOf returns the first slot whose charName
 * matches, or -1.
 */
using UnityEngine;

public class CharacterData : MonoBehaviour {
	public string[] charName;
	public int[] needLevel;
	public int[] power;
	public Category[] category;

	public int indexOf(string name) {
		for (int index = 0; index < charName.Length; index++) {
			if (charName[index].Equals(name)) {
				return index;
			}
		}
		return -1;
	}
}
