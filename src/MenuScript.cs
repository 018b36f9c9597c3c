/*
 * Runs the main menu: switches sub-panels, opens leaderboards or achievements, loads scenes and
 * puts a cooldown on the make-money buttons. The time of the last reward ad is stored in
 * ObscuredPrefs under "Parm5". CheckDate compares that time with hourToWait and either shows the
 * buttons or hides them and writes the remaining time into each timer text. Services come from the
 * "StartGame" object found in Start; without that object the social and ad calls are skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuScript : MonoBehaviour {
    /// <summary>
    /// Format of the "Parm5" timestamp, always written and parsed with the invariant culture.
    /// </summary>
    private const string DateFormat = "yyyy-MM-dd HH:mm";
    private const string RemainConst = "Remain";
    private const string ZeroTime = "00";

    public GameObject mainMenu;
    public GameObject settingsMenu;
    public GameObject languageMenu;
    public GameObject shopMenu;
    public GameObject aboutMenu;
    public GameObject[] makeMoneyButtons;

    public GameObject score;
    public GameObject[] timers;
    public int hourToWait = 12;
    public LanguageManager languageManger;


    private GoogleServiceScript googleServiceScript;
    private AdMobScript adMobScript;

    void Start()
    {
        GameObject startGame = GameObject.FindGameObjectWithTag("StartGame");
        if (startGame != null)
        {
            googleServiceScript = startGame.GetComponent<GoogleServiceScript>();
            adMobScript = startGame.GetComponent<AdMobScript>();
        }
        // The make-money buttons are visible only when CheckDate reports the cooldown over.
        EnableDisableMakeMoney(CheckDate());
    }
    
    public void RestartLevel () {
        Application.LoadLevel("Level1");
    }

    public void ChangeFlight () {
        Application.LoadLevel("ChangeFlight");
    }

    public void ShowMainMenu()
    {
        mainMenu.SetActive(true);
        EnableDisableMakeMoney(CheckDate());
    }

    /// <summary>
    /// Hides every panel and re-enables the score texts, then activates the panel whose GameObject
    /// name equals _menuName. An unknown name leaves all panels hidden. Opening the shop hides the
    /// score texts again.
    /// </summary>
    public void MenuActivate(string _menuName)
    {
        mainMenu.SetActive(false);
        settingsMenu.SetActive(false);
        languageMenu.SetActive(false);
        shopMenu.SetActive(false);
        aboutMenu.SetActive(false);
        EnableDisableScore();

        if (_menuName == mainMenu.name)
        {
            mainMenu.SetActive(true);
        }
        else if (_menuName == settingsMenu.name)
        {
            settingsMenu.SetActive(true);
        }
        else if (_menuName == languageMenu.name)
        {
            languageMenu.SetActive(true);
        }
        else if (_menuName == shopMenu.name)
        {
            shopMenu.SetActive(true);
            EnableDisableScore(false);
        }  
        else if (_menuName == aboutMenu.name)
        {
            aboutMenu.SetActive(true);
        }
    }

    public void ShowSocial(bool leaderboard = true)
    {
        if (leaderboard && googleServiceScript != null)
        {
            googleServiceScript.ShowLeaderboard();
        }
        else if (googleServiceScript != null)
        {
            googleServiceScript.ShowAchievements();
        }

    }

    /// <summary>
    /// Returns true, hiding the timers, when no timestamp exists or hourToWait hours have passed
    /// since it. Example: stored 10:00, hourToWait 12, now 20:30 gives 1:30:00 remaining, so
    /// BuildTimer(1, 30, 0) shows "Remain: 1:30:00".
    /// </summary>
    bool CheckDate()
    {
        if (ObscuredPrefs.HasKey("Parm5"))
        {
            System.DateTime createdDate;
            if (System.DateTime.TryParseExact(
                ObscuredPrefs.GetString("Parm5"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out createdDate))
            {
                if (createdDate.AddHours(hourToWait) <= System.DateTime.Now)
                {
                    EnableDisableTimer(false);
                    return true;
                }

                System.TimeSpan time = createdDate.AddHours(hourToWait) - System.DateTime.Now;
                BuildTimer(time.Hours, time.Minutes, time.Seconds);
                return false;
            }

            // When the stored text fails to parse, createdDate holds the default DateTime, so the
            // timer shows hourToWait:00:00 for hourToWait below 24. The stamp is then rewritten
            // with the current time, which restarts the cooldown.
            BuildTimer(
                createdDate.AddHours(hourToWait).Hour, 
                createdDate.AddHours(hourToWait).Minute,
                createdDate.AddHours(hourToWait).Second);

            ObscuredPrefs.SetString("Parm5", System.DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
            ObscuredPrefs.Save();
            return false;
        }
        else
        {
            EnableDisableTimer(false);
            return true;
        }
    }

    /// <summary>
    /// Starts the cooldown: stores the current time, shows the ad with a reward on close, hides the
    /// buttons and shows the timers at the full hourToWait.
    /// </summary>
    public void ShowBanner()
    {
        ObscuredPrefs.SetString("Parm5", System.DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
        ObscuredPrefs.Save();       
        if (adMobScript != null)
        {
            adMobScript.ShowBanner(true);
        }
        EnableDisableMakeMoney(false);
        EnableDisableTimer();
        BuildTimer(hourToWait, 0, 0);
    }

    private void EnableDisableScore(bool _enable = true)
    {
        Text[] texts = score.GetComponentsInChildren<Text>();
        foreach(Text txt in texts)
        {
            txt.enabled = _enable;
        }
    }

    /// <summary>
    /// Deletes every ObscuredPrefs key, including the cooldown stamp, then reloads Level1.
    /// </summary>
    public void ClearPrefs()
    {
        ObscuredPrefs.DeleteAll();
        ObscuredPrefs.Save();
        Application.LoadLevel("Level1");
    }

    void EnableDisableMakeMoney(bool _enable = true)
    {
        foreach (GameObject go in makeMoneyButtons)
            go.SetActive(_enable);
    }

    private void BuildTimer(int hour, int minutes, int seconds)
    {

        // Falls back to the key text itself when the language manager returns an empty string.
        string remainStr = languageManger.getElementText(RemainConst);
        if (remainStr == string.Empty)
            remainStr = RemainConst;

        // Only zero is padded. Five minutes renders as "5", so 1 h 5 m 0 s shows as "1:5:00".
        string min = minutes == 0 ? ZeroTime : minutes.ToString();
        string sec = seconds == 0 ? ZeroTime : seconds.ToString();

        foreach (GameObject go in timers)
        {

            go.GetComponent<Text>().text =
              remainStr + ": " + hour.ToString() + ":" + min + ":" + sec;
        }
    }

    private void EnableDisableTimer(bool _enable = true)
    {
        foreach (GameObject go in timers)
        {
            go.SetActive(_enable);
        }
    }

}
