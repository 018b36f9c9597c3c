using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Ads as the game screens call them: the interstitial through AdMobScript on the same object,
/// and the reward video, whose reward continues the run or gives coins on the results screen.
/// </summary>
public class ADSManager : MonoBehaviour {
	public static ADSManager Instance;

	public string rewardAdUnitId;

	// Static, as the video's events are: a handler added again replaces itself, so repeated calls
	// or a second StartGame object never pay twice.
	private static bool isContinue;

	void Awake() {
		Instance = this;
		RewardBasedVideoAd rewardAd = RewardBasedVideoAd.Instance;
		rewardAd.OnAdLoaded -= HandleRewardLoaded;
		rewardAd.OnAdLoaded += HandleRewardLoaded;
		rewardAd.OnAdRewarded -= HandleRewarded;
		rewardAd.OnAdRewarded += HandleRewarded;
	}

	public void ShowInterstitial() {
		GetComponent<AdMobScript>().ShowBanner(false);
	}

	public void ShowRewardVideo(bool _isContinue) {
		isContinue = _isContinue;
		RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), rewardAdUnitId);
	}

	private static void HandleRewardLoaded(object sender, System.EventArgs args) {
		RewardBasedVideoAd.Instance.Show();
	}

	private static void HandleRewarded(object sender, Reward args) {
		if (isContinue) {
			Object.FindObjectOfType<ContinueEventHandler>().continueInGame();
		} else {
			Object.FindObjectOfType<ResultEventHandler>().coinRewardingToUser();
		}
	}
}
