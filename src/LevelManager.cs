using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Boss level of the run (boss health, damage, bullet speed) and the player's saved level and exp.
/// </summary>
public class LevelManager : MonoBehaviour {
	private const string LEVEL_KEY = "CharacterLevel";
	private const string EXP_KEY = "CharacterExp";

	public int baseBossHealth = 300;
	public int bossHealthPerLevel = 50;
	public int baseMissileDamage = 30;
	public float baseBulletVelocity = 2f;
	public float bulletVelocityPerLevel = 0.2f;
	public int baseExpFromBoss = 10;
	public int expPerPlayerLevel = 50;

	private int bossLevel = 0;
	private int playerLevel;
	private int playerExp;

	void Awake() {
		playerLevel = ObscuredPrefs.GetInt(LEVEL_KEY, 1);
		playerExp = ObscuredPrefs.GetInt(EXP_KEY, 0);
		// Stored at once, so ExpManager and the character screen read level 1 for a new player.
		save();
	}

	public void bossLevelUp() {
		bossLevel++;
	}

	public int getBossLevel() {
		return bossLevel;
	}

	public int getBossHealth() {
		return baseBossHealth + bossHealthPerLevel * bossLevel;
	}

	/// <summary>
	/// The base damage raised by the current character's power percent (CharacterData on the
	/// StartGame object); e.g. power 20 makes 30 into 36.
	/// </summary>
	public int getMissileDamage() {
		return baseMissileDamage + baseMissileDamage * getCharacterPower() / 100;
	}

	public int getAssistMissileDamage() {
		return 2 * getMissileDamage();
	}

	public float getBulletVelocity() {
		return baseBulletVelocity + bulletVelocityPerLevel * bossLevel;
	}

	public int getPlayerLevel() {
		return playerLevel;
	}

	/// <summary>
	/// Adds the exp of a killed boss; true when it makes a level-up. Exp over the threshold carries over.
	/// </summary>
	public bool playerEarnExpFromBoss() {
		playerExp += baseExpFromBoss + bossLevel;
		bool isLevelUp = false;
		if (playerExp >= getExpToLevelUp()) {
			playerExp -= getExpToLevelUp();
			playerLevel++;
			isLevelUp = true;
		}
		save();
		return isLevelUp;
	}

	public float getExpRatio() {
		return (float)playerExp / getExpToLevelUp();
	}

	private int getExpToLevelUp() {
		return expPerPlayerLevel * playerLevel;
	}

	private int getCharacterPower() {
		GameObject startGame = GameObject.FindGameObjectWithTag("StartGame");
		if (startGame == null) {
			return 0;
		}
		CharacterData characterData = startGame.GetComponent<CharacterData>();
		int index = characterData.indexOf(GetComponent<CharactersScript>().CurrentCharacter);
		return index < 0 ? 0 : characterData.power[index];
	}

	private void save() {
		ObscuredPrefs.SetInt(LEVEL_KEY, playerLevel);
		ObscuredPrefs.SetInt(EXP_KEY, playerExp);
		ObscuredPrefs.Save();
	}
}
