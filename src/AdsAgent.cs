/*
 * Shows an ad behind a loading screen. It hides the banner, shows the loading screen and freezes
 * game time. After 1.5 real seconds it swaps to a black screen and starts the ad coroutine without
 * waiting for it. After another 1.5 seconds it restores time and the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsAgent : MonoBehaviour
{
    public GameObject loadingScreen;
    public GameObject blackScreen;

    public void ShowAd()
    {
        StartCoroutine(LoadingScreen());

    }

    public void HideBanner()
    {
        AdsMaster.instance.HideBanner();
    }

    public void DoubleCashReward()
    {
        AdsMaster.instance.RewardVideo(AdsMaster.RewardType.DoubleCash, null);
    }

    IEnumerator LoadingScreen()
    {
        AdsMaster.instance.HideBanner();
        loadingScreen.SetActive(true);
        Time.timeScale = 0;
        yield return StartCoroutine(WaitForRealTime(1.5f));
        blackScreen.SetActive(true);
        loadingScreen.SetActive(false);
        StartCoroutine(AdsMaster.instance.ShowAdvertisement());
        yield return StartCoroutine(WaitForRealTime(1.5f));
        blackScreen.SetActive(false);
        Time.timeScale = 1;
        AdsMaster.instance.ShowBanner();
    }

    /// <summary>
    /// WaitForSeconds counts scaled time and would not finish at timeScale 0, so this polls
    /// realtimeSinceStartup each frame. If anything changes timeScale during the wait, it forces
    /// the pause and hidden banner back.
    /// </summary>
    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;

            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                if(Time.timeScale != 0f)
                {
                    Time.timeScale = 0;
                    AdsMaster.instance.HideBanner();
                }
                yield return 0;
            }

            break;
        }
    }
}
