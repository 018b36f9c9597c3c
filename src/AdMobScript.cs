using UnityEngine;


public class AdMobScript : MonoBehaviour {
    public bool test;
    public bool enable;
    public int maxCounterForShowBanner = 3;
    public string adUnitId;
    public string testDeviceId;
    private MoneyHandler moneyHandler;

    private int cunterOfShow = 0;

    private bool addMoney = false;
  
    /// <summary>
    /// The reward is applied in Update rather than from an ad callback, so money is added on the
    /// main thread; the flag is cleared before use so it applies once.
    /// </summary>
    void Update()
    {
        if (addMoney)
        {
            addMoney = false;
            moneyHandler.IncreaseValueFromAddMob();
        }
    }

    public void LoadInterstitial()
    {
        if (enable)
        {
            string id = adUnitId;

            if (Application.platform == RuntimePlatform.WindowsEditor)
                id = "unexpected_platform";
        }
    }

    public void ShowBanner(bool _addMoney = false)
    {
    }


    public void SetMoneyHandler(MoneyHandler _moneyHandler)
    {
        moneyHandler = _moneyHandler;
    }
}
