/*
 * Drives the results screen after a run: it shows the current and best score, reports the best
 * score to the leaderboard and keeps the coin label in step with the coin total stored under
 * "Parm1" in ObscuredPrefs. Coins come in from one rewarded video per screen, from in-app
 * purchases and from gacha results passed back through applyCoinLable. Two flags,
 * wasRewardAdShowed and wasGachaShowed, limit the reward and the gacha to once each.
 * syncGachaButtonState is rerun after coin changes so gachaSprite matches the 100-coin threshold.
 * Other buttons switch between the result, in-app, credit and gacha windows or load the lobby
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ResultEventHandler : MonoBehaviour
{
   /// <summary>
   /// Coin amount that gates the gacha; it is checked both in gachaFlight and in
   /// syncGachaButtonState.
   /// </summary>
   private const int NEED_MONEY = 100;
   /// <summary>
   /// Prefs key read in gachaFlight; while its stored value is above zero, the interstitial counter
   /// is left untouched.
   /// </summary>
   private const string WILL_SHOW_AFTER_RETENSION_KEY = "ShowAfterRetension";
   public GameObject creditWindow;
   public GameObject gachaWindow;
   public GameObject resultPanel;
   public GameObject InAppPanel;
   public QbRollingNumbers animScore;

   public UILabel bestScore;
   public UILabel coin;
   public GameObject rewardAdSprite;
   public GameObject loadingWindow;
   public GameObject coinRewardAnim;
   public UILabel srcCoin;
   public GameObject gachaSprite;
   public SoundManager soundManager;
   public TweenScale coinScaleAnim;
   public UniShare uniShare;
   public TweenPosition adAnim;
   public UISprite adIconSprite;
   public GameObject addCoinLabel;

   private ScoreHandler scoreHandler;
   private bool wasRewardAdShowed = false;
   private bool wasGachaShowed = false;
   private StartScript startScript;

   void Start()
   {
      this.scoreHandler = GameObject.FindGameObjectWithTag("Score").GetComponent<ScoreHandler>();
      // Animates the score counter from 0 up to the current score, cast to int.
      this.animScore.MoveToTime(0, (int)scoreHandler.getCurrentScore());
      this.bestScore.text = "[FFFD00]BEST [FFFFFF]" + (int)scoreHandler.getBestScore();

      this.startScript = GameObject.FindGameObjectWithTag("StartGame").GetComponent<StartScript>();

      SocialPlatformManager.Instance.ReportLeaderBoardScore("YOUR_LEADERBOARD_ID", scoreHandler.getBestScore());

      // The coin label starts as a copy of another label's text rather than a read of the stored
      // total.
      this.coin.text = srcCoin.text;
      syncGachaButtonState ();

   }

   public void setCurrentCoin(int _value)
   {
      this.coin.text = _value.ToString();
   }

   public void playRewardAd(){

      // Only one rewarded video plays per results screen; the flag is set in coinRewardingToUser,
      // not here.
      if (!wasRewardAdShowed) {
         ADSManager.Instance.ShowRewardVideo (false);
      }
   }

   public void coinRewardingToUser()
   {
      // Set first so that a later press of playRewardAd does nothing once coins have been granted.
      wasRewardAdShowed = true;

      addCoin ();

      coinRewardAnim.SetActive (true);
      syncGachaButtonState ();
      soundManager.PlayGetCoinSound ();
      coinScaleAnim.enabled = true;

      rewardAdSprite.SetActive (true);

      // Stops the ad icon's tween and puts the icon back at its local origin.
      adAnim.enabled = false;
      adIconSprite.transform.localPosition = Vector3.zero;



   }

   public void inAppCoinAddToUser(ObscuredInt coins){

      // Adds the purchased amount to the stored total and writes it back before the label and
      // gacha state are refreshed.
      ObscuredInt totalCoin = ObscuredPrefs.GetInt ("Parm1") + coins;

      ObscuredPrefs.SetInt ("Parm1", totalCoin);

      this.coin.text = string.Empty + totalCoin;

      syncGachaButtonState();

      soundManager.PlayGetCoinSound ();
   }


   private void addCoin()
   {
      // The int overload of Range excludes the upper bound, so the reward is 80 to 110 coins.
      ObscuredInt addedCoins = UnityEngine.Random.Range(80, 111);

      ObscuredInt totalCoin = ObscuredPrefs.GetInt ("Parm1") + addedCoins;

      ObscuredPrefs.SetInt ("Parm1", totalCoin);

      this.coin.text = string.Empty + totalCoin;

      addCoinLabel.SetActive (true);
      addCoinLabel.GetComponent<UILabel>().text = "+" + addedCoins;
   }

   public void changeToInAppPanel()
   {
      resultPanel.SetActive(false);
      InAppPanel.SetActive(true);
   }

   public void shareResult()
   {
      uniShare.TakeScreenshotAndShare();
   }

   public void gachaFlight()
   {
      if (!wasGachaShowed)
      {
         ObscuredInt ownedCoins = ObscuredPrefs.GetInt("Parm1");

         if (ownedCoins >= NEED_MONEY)
         {
            if (ObscuredPrefs.GetInt(WILL_SHOW_AFTER_RETENSION_KEY) <= 0)
            {
               // When the counter on StartScript reads 0, an interstitial shows and the counter
               // resets to 2; otherwise it counts down. Across repeated entries it cycles 0, 2, 1,
               // so an interstitial shows on every third one.
               if (startScript.GoogleAdShowIncePerThreeTime.Equals(0))
               {
                  ADSManager.Instance.ShowInterstitial();
                  startScript.GoogleAdShowIncePerThreeTime = 2;
               }
               else
               {
                  startScript.GoogleAdShowIncePerThreeTime = startScript.GoogleAdShowIncePerThreeTime - 1;
               }
            }

            // The gacha window opens whether or not an ad was shown, and this results object hides
            // itself.
            gachaWindow.SetActive(true);
            this.gameObject.SetActive(false);
         }
      }
   }

   /// <summary>
   /// Called with the coin total after a gacha; it marks the gacha as used, so syncGachaButtonState
   /// keeps gachaSprite active from then on.
   /// </summary>
   public void applyCoinLable (int _currentMoney)
   {
      coin.text = string.Empty + _currentMoney;
      wasGachaShowed = true;
      gachaSprite.SetActive (true);
   }

   private void syncGachaButtonState()
   {
      ObscuredInt ownedCoins = ObscuredPrefs.GetInt("Parm1");

      // gachaSprite is hidden only when at least 100 coins are stored and the gacha is unused; for
      // example, 99 coins or a finished gacha leaves it active.
      if (ownedCoins >= NEED_MONEY && !wasGachaShowed)
      {
         gachaSprite.SetActive(false);
      }
      else
      {
         gachaSprite.SetActive(true);
      }
   }

   public void showLeaderBoard() {
      SocialPlatformManager.Instance.ShowLeaderBoard();
   }
   public void inAppPurchaseOne()
   {
      IapManager.Instance.Buy1000Coin ();
   }
   public void inAppPurchaseTwo()
   {
      IapManager.Instance.Buy2000Coin ();
   }
   public void inAppPurchaseThree()
   {
      IapManager.Instance.Buy5000Coin ();
   }
   public void inAppPurchaseFour()
   {
      IapManager.Instance.Buy10000Coin ();
   }

   public void backToResultPanel()
   {
      resultPanel.SetActive(true);
      InAppPanel.SetActive(false);
   }

   public void showCredit()
   {
      creditWindow.SetActive(true);
      this.gameObject.SetActive(false);
   }

   public void showAcheivement()
   {
      SocialPlatformManager.Instance.ShowAchivements();
   }

   public void goHome()
   {
      // Restores normal time in case the game was paused or slowed before the lobby loads.
      Time.timeScale = 1;
      loadingWindow.SetActive(true);
      // The coroutine is started by name, so the string must match the method name exactly.
      StartCoroutine("loadLobbyAsync");
   }

   private IEnumerator loadLobbyAsync()
   {
      // Yielding the operation keeps the coroutine running until the scene load completes.
      AsyncOperation async = Application.LoadLevelAsync("Level1");
      yield return async;
   }

   public void deactivateAddCoinLabel()
   {
      addCoinLabel.SetActive(false);
   }

   public void quitLoading()
   {
      loadingWindow.SetActive(false);
   }
}
