/*
 * Backs the rate prompt. Both buttons play the click sound, hide the prompt and reset
 * RateScreenIndex to 0; rating also opens the store page and records AlreadyRated.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateGame : MonoBehaviour {
	
	public string iOSGameID = string.Empty;
	
	public void RateThisGame()
	{
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
        PlayerPrefsHelper.SetBool("AlreadyRated", true);
        PlayerPrefs.SetInt("RateScreenIndex", 0);
        SoundManager.instance.PlayButtonSound();
        gameObject.SetActive(false);
	}

    public void DontRate()
    {
        SoundManager.instance.PlayButtonSound();
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("RateScreenIndex", 0);
    }

}
