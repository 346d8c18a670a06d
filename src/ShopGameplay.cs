/*
 * Opens and closes the in-game shop while the game is paused. ShowShop sets timeScale to 0 and
 * runs a loading screen, a black screen and an ad in sequence. CloseShop hides the panel and,
 * after a loading screen, restores the banner and sets timeScale back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopGameplay : MonoBehaviour {

    public GameObject loadingScreen;
    public GameObject blackScreen;
    public GameObject shopPanel;
    public GameObject shopScrollRect;
    public GameObject Window;

    public void ShowShop()
    {
        Time.timeScale = 0f;
        // The object is activated before StartCoroutine because coroutines cannot start on an
        // inactive object.
        gameObject.SetActive(true);
        StartCoroutine(LoadingScreen());
        shopScrollRect.SetActive(true);
    }

    public void CloseShop()
    {
        StartCoroutine(LoadingScreenCloseShop());
        shopScrollRect.SetActive(false);
    }

    IEnumerator LoadingScreen()
    {
        AdsMaster.instance.HideBanner();
        loadingScreen.SetActive(true);
        shopPanel.transform.localScale = Vector3.one;
        yield return StartCoroutine(WaitForRealTime(1.5f));
        blackScreen.SetActive(true);
        loadingScreen.SetActive(false);
        StartCoroutine(AdsMaster.instance.ShowAdvertisement());
        yield return StartCoroutine(WaitForRealTime(1.5f));
        // Needs a ResetScrollRect component on this same object.
        GetComponent<ResetScrollRect>().Reset();
        blackScreen.SetActive(false);

    }

    IEnumerator LoadingScreenCloseShop()
    {
        loadingScreen.SetActive(true);
        shopPanel.transform.localScale = Vector3.zero;
        yield return StartCoroutine(WaitForRealTime(1.5f));
        loadingScreen.SetActive(false);
        AdsMaster.instance.ShowBanner();
        Time.timeScale = 1f;

    }

    /// <summary>
    /// Waits in unscaled time, because WaitForSeconds would never finish while timeScale is 0. The
    /// outer loop runs only once.
    /// </summary>
    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }

}
