// Stands in for the ad, analytics and billing SDKs. Ads show nothing: a rewarded video counts as
// watched at once and a banner reports that it loaded; showing and hiding a banner is logged.
// Analytics prints each event. Billing always answers unpaid: a purchase never completes.
using System;
using UnityEngine;

public class HeyzapHandler
{
    public static HeyzapHandler Instance = new HeyzapHandler();
    public bool bannerShown;

    public enum BannerPosition
    {
        Top
    }

    public void ShowBannerAd(BannerPosition position, Action onLoaded)
    {
        bannerShown = true;
        Debug.Log("Banner shown");
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    public void HideBannerAd()
    {
        bannerShown = false;
        Debug.Log("Banner hidden");
    }
}

public class AdsHandler
{
    public static AdsHandler Instance = new AdsHandler();
    public int adsLoaded;

    public void LoadAd() { adsLoaded++; }
}

public class VideoAdHandler
{
    public static VideoAdHandler instance = new VideoAdHandler();

    public void ShowAdvertisement(Action onFinished) { onFinished(); }

    public void ShowAdvertisement(Action onFinished, Action onFailed) { onFinished(); }
}

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: " + eventCategory + " / " + eventAction);
    }
}

public class PurchasableItem
{
    public string Id;
    public string name;
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem;
}

public static class Unibiller
{
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static void Initialise(object listener)
    {
    }

    /// <summary>The store is not reached here, so the purchase stays unpaid.</summary>
    public static void initiatePurchase(string id, string developerPayload)
    {
        Debug.Log("Purchase of " + id + " not completed");
    }
}
