/*
 * Runs gold and no-ads purchases through Unibiller, plus rewarded-video gold, and keeps the
 * balances in PlayerPrefs. Each Buy method starts a purchase by pack id, and the result comes back
 * through onPurchaseCompleteEvent, which is subscribed only while this component is enabled.
 * onPurchased updates PlayerPrefs, then UpdateMoneyText rewrites every balance label and asks
 * PlayerManager to reload its data. The no-ads state lives in the DisableAds key and is reapplied
 * to the UI in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{

    public Text[] moneyText;
    public Text[] goldText;
    public GameObject[] noAdsPrePurchase;
    public GameObject noAdsPostPurchase;

    void Awake()
    {
        Unibiller.Initialise(null);
        // GetInt returns 0 for a missing key, so the no-ads UI stays as authored until a purchase
        // has been saved.
        if (PlayerPrefs.GetInt("DisableAds") == 1)
        {
            NoMoreAdsPurchased();
        }
    }

    public void BuyGoldBars_1()
    {
        Unibiller.initiatePurchase("d41_californiastraight2compton2_pack2", string.Empty);
    }

    public void BuyGoldBars_2()
    {
        Unibiller.initiatePurchase("d41_californiastraight2compton2_pack3", string.Empty);
    }

    public void BuyGoldBars_3()
    {
        Unibiller.initiatePurchase("d41_californiastraight2compton2_pack4", string.Empty);
    }

    public void BuyGoldBars_4()
    {
        Unibiller.initiatePurchase("d41_californiastraight2compton2_pack5", string.Empty);
    }

    public void BuyGoldBars_5()
    {
        Unibiller.initiatePurchase("d41_californiastraight2compton2_pack6", string.Empty);
    }

    public void BuyGoldBars_6()
    {
        Unibiller.initiatePurchase("d41_californiastraight2compton2_pack7", string.Empty);
    }

    public void BuyNoAds()
    {
        // pack1 is the no-ads item and adds no gold in onPurchased.
        Unibiller.initiatePurchase("d41_californiastraight2compton2_pack1", string.Empty);
    }

    void onPurchased(PurchaseEvent e)
    {
        SoundManager.instance.PlayBoughtSound();
        // Every completed purchase, whatever its id, sets DisableAds and swaps the no-ads buttons.
        PlayerPrefs.SetInt("DisableAds", 1);
        NoMoreAdsPurchased();
        Debug.Log("Ads Disabled");

        // Gold is read once before the checks, and at most one id can match; e.g. 200 gold plus
        // pack3 saves 550.
        int gold = PlayerPrefs.GetInt("PlayerGold", 0);

        if (e.PurchasedItem.Id == "d41_californiastraight2compton2_pack2")
        {
            Debug.Log("100 Gold");
            PlayerPrefs.SetInt("PlayerGold", gold + 100);
        }

        if (e.PurchasedItem.Id == "d41_californiastraight2compton2_pack3")
        {
            Debug.Log("350 Gold");
            PlayerPrefs.SetInt("PlayerGold", gold + 350);
        }

        if (e.PurchasedItem.Id == "d41_californiastraight2compton2_pack4")
        {
            Debug.Log("1100 Gold");
            PlayerPrefs.SetInt("PlayerGold", gold + 1100);
        }

        if (e.PurchasedItem.Id == "d41_californiastraight2compton2_pack5")
        {
            Debug.Log("2600 Gold");
            PlayerPrefs.SetInt("PlayerGold", gold + 2600);
        }

        if (e.PurchasedItem.Id == "d41_californiastraight2compton2_pack6")
        {
            Debug.Log("7000 Gold");
            PlayerPrefs.SetInt("PlayerGold", gold + 7000);
        }

        if (e.PurchasedItem.Id == "d41_californiastraight2compton2_pack7")
        {
            Debug.Log("15000 Gold");
            PlayerPrefs.SetInt("PlayerGold", gold + 15000);
        }

        AnalyticsHandler.instance.LogEvent("IAP Sale", e.PurchasedItem.name);
        UpdateMoneyText();

    }

    void UpdateMoneyText()
    {
        foreach (Text moneySetter in goldText)
        {
            // D7 pads the balance to seven digits, e.g. 550 shows as 0000550.
            moneySetter.text = PlayerPrefs.GetInt("PlayerGold", 0).ToString("D7");
        }

        foreach (Text moneySetter in moneyText)
        {
            moneySetter.text = PlayerPrefs.GetInt("PlayerMoney", 0).ToString("D7");
        }

        // Skipped when no PlayerManager exists in the scene.
        if (PlayerManager.instance != null)
        {
            PlayerManager.instance.LoadData();
        }
    }

    void NoMoreAdsPurchased()
    {
        foreach (GameObject noAdsButton in noAdsPrePurchase)
        {
            noAdsButton.SetActive(false);
        }

        // noAdsPostPurchase must be assigned; the loop above has already hidden each pre-purchase
        // button.
        this.noAdsPostPurchase.SetActive(true);
    }

    public void FreeGold()
    {
        // CallbackFreeGold is handed to VideoAdHandler, which decides if and when it runs.
        VideoAdHandler.instance.ShowAdvertisement(CallbackFreeGold);
    }

    public void FreeGoldGameplay()
    {
        VideoAdHandler.instance.ShowAdvertisement(CallbackFreeGoldGameplay);
    }

    void CallbackFreeGold()
    {
        SoundManager.instance.PlayBoughtSound();
        PlayerPrefs.SetInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold", 0) + 5);
        UpdateMoneyText();
        AnalyticsHandler.instance.LogEvent("Reward Video", "Free Gold Menus");

        Debug.Log("Free 5 Gold");
    }

    /// <summary>
    /// Gives the same 5-gold reward as CallbackFreeGold but logs it with a gameplay label.
    /// </summary>
    void CallbackFreeGoldGameplay()
    {
        SoundManager.instance.PlayBoughtSound();
        PlayerPrefs.SetInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold", 0) + 5);
        UpdateMoneyText();
        AnalyticsHandler.instance.LogEvent("Reward Video", "Free Gold Gameplay");

        Debug.Log("Free 5 Gold");
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one handler per enabled component, so
    /// purchases that finish while it is disabled are not credited here.
    /// </summary>
    void OnEnable()
    {
        Unibiller.onPurchaseCompleteEvent += onPurchased;
    }

    void OnDisable()
    {
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
    }
}
