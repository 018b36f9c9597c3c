using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The game service as the game screens call it; forwards to GoogleServiceScript on the same
/// object. Boss-kill and level achievements are revealed when their count equals a threshold.
/// </summary>
public class SocialPlatformManager : MonoBehaviour {
	public static SocialPlatformManager Instance;

	public string[] killEnemyIds;
	public int[] killEnemyThresholds;
	public string[] levelIds;
	public int[] levelThresholds;

	private GoogleServiceScript googleServiceScript;

	void Awake() {
		Instance = this;
		googleServiceScript = GetComponent<GoogleServiceScript>();
	}

	public void ShowLeaderBoard() {
		googleServiceScript.ShowLeaderboard();
	}

	public void ShowAchivements() {
		googleServiceScript.ShowAchievements();
	}

	public void ReportLeaderBoardScore(string id, long score) {
		googleServiceScript.SendScore(score);
	}

	/// <summary>
	/// Boss levels start at 0, so the boss at level n is the (n + 1)th killed.
	/// </summary>
	public void checkKillEnemyAcheivement(int bossLevel) {
		reveal(killEnemyIds, killEnemyThresholds, bossLevel + 1);
	}

	public void checkLevelAcheivement() {
		reveal(levelIds, levelThresholds, ObscuredPrefs.GetInt("CharacterLevel"));
	}

	private void reveal(string[] ids, int[] thresholds, int count) {
		for (int index = 0; index < ids.Length; index++) {
			if (count == thresholds[index]) {
				googleServiceScript.RevealAchievement(ids[index]);
			}
		}
	}
}
