/*
 * Pays in-game money for social actions and hides each offer once used. Awake builds the store
 * link from the bundle identifier and hides offers whose PlayerPrefs key already exists. ClickFB
 * opens a page and pays 200, ClickShare opens a feed-share dialog and pays 300, and ShareWhatsApp
 * opens a message and pays 300 only the first time. Money is stored under PlayerMoney.
 */
using UnityEngine;

public class FacebookLikeButton : MonoBehaviour
{
    private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

    public GameObject FBButton;
    public GameObject InstaButton;
    public GameObject FBBackground;
    public GameObject InstaBackground;

    public GameObject WhatsAppRewardText;

    private string linkParameter;

    private string nameParameter = "San Andreas Straight 2 Compton";
    private string captionParameter = "I'm Playing!";
    private string descriptionParameter = string.Empty;
    private string pictureParameter = "http://images.example/FB_Promo2.png";
    private string redirectParameter = "http://www.facebook.com/";

    private void Awake ()
	{
        linkParameter = "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;

        // Only the key's presence is checked, so any stored value hides the offer.
        if (PlayerPrefs.HasKey("ClickedFaceBook"))
        {
            FBButton.SetActive(false);
            FBBackground.SetActive(false);
        }

        if (PlayerPrefs.HasKey("ClickedInstagram"))
        {
            InstaButton.SetActive(false);
            InstaBackground.SetActive(false);
        }

        if (PlayerPrefs.HasKey("ClickedWhatsApp"))
        {
            WhatsAppRewardText.SetActive(false);
        }

    }

	/// <summary>
	/// Pays on every call; the button is hidden right away, and Awake keeps it hidden while the key
	/// exists.
	/// </summary>
	public void ClickFB ()
	{
        Application.OpenURL("https://www.facebook.com/ExampleStudio");
        int val = PlayerPrefs.GetInt("PlayerMoney", 0);
        PlayerPrefs.SetInt("PlayerMoney", val + 200);

        PlayerPrefsHelper.SetBool("ClickedFaceBook", true);

        FBButton.SetActive(false);
        FBBackground.SetActive(false);
    }

    /// <summary>
    /// This share reward is recorded under ClickedInstagram and hides the Insta objects.
    /// </summary>
    public void ClickShare ()
    {
        ShareToFacebook();

        int val = PlayerPrefs.GetInt("PlayerMoney", 0);
        PlayerPrefs.SetInt("PlayerMoney", val + 300);

        PlayerPrefsHelper.SetBool("ClickedInstagram", true);
        InstaButton.SetActive(false);
        InstaBackground.SetActive(false);
    }
	
	/**
	 * Opens the Facebook feed dialog to share the game
	 */
	private void ShareToFacebook (){
        // Each value is URL-escaped so spaces and punctuation survive in the query string; the
        // empty description still sends its parameter.
        Application.OpenURL(FACEBOOK_URL +
        "?app_id=" + FACEBOOK_APP_ID +
        "&link=" + WWW.EscapeURL(linkParameter) +
        "&name=" + WWW.EscapeURL(nameParameter) +
        "&caption=" + WWW.EscapeURL(captionParameter) +
        "&description=" + WWW.EscapeURL(descriptionParameter) +
        "&picture=" + WWW.EscapeURL(pictureParameter) +
        "&redirect_uri=" + WWW.EscapeURL(redirectParameter)
        );

    }

    public void ShareWhatsApp()
    {
        Application.OpenURL("whatsapp://send?text=" + "Hey, check out this awesome game! San Andreas Straight 2 Compton https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);

        // The flag guards only the payment; the message opens on every call.
        if (!PlayerPrefsHelper.GetBool("ClickedWhatsApp", false))
        {
            PlayerPrefsHelper.SetBool("ClickedWhatsApp", true);
            int val = PlayerPrefs.GetInt("PlayerMoney", 0);
            PlayerPrefs.SetInt("PlayerMoney", val + 300);
            WhatsAppRewardText.SetActive(false);
        }
    }
}
