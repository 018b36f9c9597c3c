/*
 * Loads an interstitial ad and shows it on request, optionally paying a reward once the ad is
 * closed. The close callback only sets a flag. Update then calls MoneyHandler, which must first be
 * supplied through SetMoneyHandler. Each close loads a fresh interstitial, so one LoadInterstitial
 * call starts the cycle.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class AdMobScript : MonoBehaviour {
    public bool test;
    public bool enable;
    public int maxCounterForShowBanner = 3;
    public string adUnitId;
    public string testDeviceId;
    private MoneyHandler moneyHandler;

    private int counterOfShow = 0;

    /// <summary>
    /// Set in the ad-closed callback and consumed in Update, so the money call runs inside Unity's
    /// frame loop.
    /// </summary>
    private bool addMoney = false;
    private bool addMoneyOnClose = false;
    private InterstitialAd interstitial;
  
    void Update()
    {
        if (addMoney)
        {
            // Cleared before paying, so each close pays only once.
            addMoney = false;
            moneyHandler.IncreaseValueFromAddMob();
        }
    }

    public void LoadInterstitial()
    {
        if (enable)
        {
            string id = adUnitId;

            // In the Windows editor, the configured unit id is replaced by a fixed string.
            if (Application.platform == RuntimePlatform.WindowsEditor)
                id = "unexpected_platform";

            interstitial = new InterstitialAd(id);
            interstitial.OnAdClosed += HandleAdClosed;
            interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }

    public void ShowBanner(bool _addMoney = false)
    {
        // Does nothing until an ad has loaded. The reward choice is recorded only when an ad is
        // actually shown.
        if (interstitial != null && interstitial.IsLoaded())
        {
            addMoneyOnClose = _addMoney;
            interstitial.Show();
        }
    }

    /// <summary>
    /// Update pays the reward; the next interstitial is loaded for the next show.
    /// </summary>
    void HandleAdClosed(object sender, System.EventArgs args)
    {
        if (addMoneyOnClose)
        {
            addMoney = true;
        }
        LoadInterstitial();
    }

    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial failed to load: " + args.Message);
    }


    public void SetMoneyHandler(MoneyHandler _moneyHandler)
    {
        moneyHandler = _moneyHandler;
    }
}
