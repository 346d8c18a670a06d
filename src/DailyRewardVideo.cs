/*
 * Decides once per app run whether to offer gold for watching a video ad, using a boot counter and
 * the last recorded day in PlayerPrefs. The first object to start becomes a singleton that
 * survives scene loads. On later loads Start finds shownPopUp already set and destroys the panel.
 * The panel appears 1.5 seconds after a passing check. OnYes plays an ad whose callback pays the
 * gold, while OnNo only removes the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DailyRewardVideo : MonoBehaviour {

    public GraphicRaycaster graphicRaycaster;
    public static DailyRewardVideo instance;
    public GameObject RewardPanel;
    private bool firstBoot;
    private bool showRewardPanel;
    public bool alwaysShow;
    private bool shownPopUp;

	// Use this for initialization
	void Start () {

        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }

        // On the very first run only today is recorded; the second run always offers; later runs
        // offer when the date has moved past the stored one or alwaysShow is set.
        if (!instance.shownPopUp)
        {
            int bootCount = PlayerPrefs.GetInt("BootCount", 0);
           
            if(bootCount == 0)
            {
                instance.firstBoot = true;
                SetLastRewardDay();
            }

            if (bootCount == 1)
            {
                instance.showRewardPanel = true;
            }

            if (!firstBoot)
            {
                if (CheckLaterDay() || alwaysShow)
                {
                    instance.showRewardPanel = true;
                }
            }

            //Reset last reward day
            SetLastRewardDay();

            // Today is stored on every check, so the next offer waits for a later day than this
            // run.
            bootCount++;

            PlayerPrefs.SetInt("BootCount", bootCount);
            instance.shownPopUp = true;
        }
        else
        {
            Object.Destroy(RewardPanel);
        }

        if (instance.showRewardPanel)
        {
            // Called by name after 1.5 seconds.
            Invoke("ShowRewardPanel",1.5f);
        }
        else
        {
            Object.Destroy(instance.RewardPanel);
        }
	}

    private void ShowRewardPanel()
    {
        instance.RewardPanel.SetActive(true);
        instance.showRewardPanel = false;
    }

    /// <summary>
    /// Compares year, then month, then day; it is true only for a strictly later date, so a clock
    /// set back gives false, and missing keys read as 0, which any real date passes.
    /// </summary>
    bool CheckLaterDay()
    {
        System.DateTime today = System.DateTime.Today;
        int lastDay = PlayerPrefs.GetInt("LastRewardDay");
        int lastMonth = PlayerPrefs.GetInt("LastRewardMonth");
        int lastYear = PlayerPrefs.GetInt("LastRewardYear");

        if(today.Year > lastYear)
        {
            return true;
        }
        else if(today.Year == lastYear)
        {
            if(today.Month > lastMonth)
            {
                return true;
            }
            else if(today.Month == lastMonth)
            {
                if(today.Day > lastDay)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    void SetLastRewardDay()
    {
        System.DateTime today = System.DateTime.Today;

        PlayerPrefs.SetInt("LastRewardDay", today.Day);
        PlayerPrefs.SetInt("LastRewardMonth", today.Month);
        PlayerPrefs.SetInt("LastRewardYear", today.Year);
    }

    //For Video Ad
    public void CallBackReward()
    {
        // Adds 25 to the stored gold, starting from 0 if none is stored.
        PlayerPrefsHelper.SetInt("PlayerGold", 25 + PlayerPrefsHelper.GetInt("PlayerGold", 0));
        AnalyticsHandler.instance.LogEvent("Reward Video", "Daily Free Gold");
        // Destroys the persistent singleton once the reward is paid.
        Object.Destroy(instance.gameObject);
    }

    public void OnNo()
    {
        // Any exception while hiding the panel, for example when it is already destroyed, is
        // ignored.
        try
        {
            instance.RewardPanel.SetActive(false);
            graphicRaycaster.enabled = false;
            Object.Destroy(instance.RewardPanel);
        }
        catch { }
    }

    public void OnYes()
    {
        // The ad is requested before the panel goes away; gold is paid only through
        // CallBackReward.
        VideoAdHandler.instance.ShowAdvertisement(CallBackReward);
        try
        {
            instance.RewardPanel.SetActive(false);
            graphicRaycaster.enabled = false;
            Object.Destroy(instance.RewardPanel);
        }
        catch { }
    }

}
