/*
 * Fades scene transitions using two full-screen CanvasGroups. Awake registers the newest instance.
 * Start hides any banner ad and, unless dontFade is set, runs FadeOut, which covers the screen in
 * black, may show an ad and fades the black away after 1.5 seconds. Callers start FadeIn with a
 * scene name: it fades the loading screen in, resets the time scale and starts loading the scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour {

    public static FadeManager instance;

    public GameObject LoadingScreen;
    public GameObject BlackScreen;

    public bool dontFade;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (AdsMaster.instance != null)
        {
            Debug.Log("Hiding banner");
            AdsMaster.instance.DestroyBanner();
        }


        if (!dontFade)
        {
            StartCoroutine(FadeOut());
        }
    }

    public IEnumerator FadeIn(string scene, float waitSeconds = 0f)
    {
        yield return new WaitForSeconds(waitSeconds);

        CanvasGroup target = LoadingScreen.GetComponent<CanvasGroup>();
        target.alpha = 0f;
        target.gameObject.SetActive(true);

        // Step per frame taken from one frame's unscaled delta; at 60 fps it is about 0.056, so
        // about 18 frames, and a slow first frame makes every step larger.
        var speed = Time.unscaledDeltaTime / 0.3f;

        while (target.alpha <= 0.99f)
        {
            target.alpha += speed;
            yield return null;
        }
        // The time scale is reset to 1 before loading, so the next scene does not start paused or
        // slowed.
        Time.timeScale = 1f;
        target.alpha = 1f;

        Application.LoadLevelAsync(scene);
    }



    IEnumerator FadeOut()
    {
        CanvasGroup target = BlackScreen.GetComponent<CanvasGroup>();
        target.gameObject.SetActive(true);
        target.alpha = 1f;

        // With nothing stored GetBool returns its default of true and no ad shows; the flag is
        // then cleared, so later scene starts show an ad, when an ads manager is present, unless
        // something sets it again.
        if (!PlayerPrefsHelper.GetBool("NoAdsOnce", true) && AdsMaster.instance != null)
        {
            StartCoroutine(AdsMaster.instance.ShowAdvertisement());
        }

        PlayerPrefsHelper.SetBool("NoAdsOnce", false);

        var speed = Time.unscaledDeltaTime/0.3f;
        

        yield return new WaitForSeconds(1.5f);

        while (target.alpha >= 0.01f)
        {
            target.alpha -= speed;
            yield return new WaitForEndOfFrame();
        }

        target.gameObject.SetActive(false);

        // Alpha is reset to 1 so the next activation starts opaque.
        target.alpha = 1f;

        yield return new WaitForEndOfFrame();

    }
}
