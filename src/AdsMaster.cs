/*
 * Manages banner and video ads and their rewards from a single persistent instance that survives
 * scene loads. ShowBanner requests a top banner unless the "DisableAds" PlayerPrefs flag is 1.
 * Update then retries every 30 seconds while bannerIsLoaded stays false. ShowAdvertisement shows
 * an interstitial only when the 180-second cooldown allows it. RewardVideo passes one of the
 * reward callbacks to VideoAdHandler, and that callback grants cash, packages or ammo and logs the
 * reward to analytics.
 */
using UnityEngine;
using System;
using System.Collections;

public class AdsMaster : MonoBehaviour
{
	private bool bannerIsLoaded;
	private float bannerCheckCounter;
	private float CheckBannerLoadTime = 30f;
	private bool firstLoad;
	public static AdsMaster instance;
	private float lastAd;

	void Update()
	{
		// Retrying starts only after ShowBanner has set firstLoad. Subtracting the period keeps
		// any overshoot, so a counter of 30.02 carries 0.02 into the next cycle.
		if (firstLoad && !bannerIsLoaded)
		{
			bannerCheckCounter += Time.deltaTime;
			if (bannerCheckCounter > CheckBannerLoadTime)
			{
				bannerCheckCounter = bannerCheckCounter - CheckBannerLoadTime;
				ShowBanner();
				Debug.Log("Updating banner");
			}
		}
	}

	void Awake()
	{
		// A duplicate destroys itself, but the line after this block still resets
		// "RateScreenIndex" for every instance that wakes, duplicates included.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(instance);
		}
		else
		{
			Destroy(gameObject);
		}
		PlayerPrefs.SetInt("RateScreenIndex", 0);
		Debug.Log("Admaster.cs Awakens");
	}

	public enum RewardType
	{
		DoubleCash = 0,
		RefillAmmo = 1,
		DoublePackages = 2,
		CustomCallback = 3
	}

	private void OnBannerLoadFailed(string err)
	{
		bannerIsLoaded = false;
	}

	private void OnBannerLoaded()
	{
		bannerIsLoaded = true;
	}

	private void HideFirstBanner()
	{
		HideBanner();
	}

	//LOAD
	public void LoadBanner(bool hide = false)
	{
		if (PlayerPrefs.GetInt("DisableAds") != 1)
		{
		}
	}

	//HIDE
	public void HideBanner()
	{
		HeyzapHandler.Instance.HideBannerAd();
	}

	//SHOW
	public void ShowBanner()
	{
		firstLoad = true;
		if (PlayerPrefs.GetInt("DisableAds") != 1)
		{
			Debug.Log("Show heyzap banner");
			HeyzapHandler.Instance.ShowBannerAd(HeyzapHandler.BannerPosition.Top, OnBannerLoaded);
		}
	}

	public void ClickShowAd()
	{
		StartCoroutine(ShowAdvertisement());
	}

	public void DestroyBanner()
	{
		bannerIsLoaded = false;
	}

	public IEnumerator ShowAdvertisement()
	{
		// The cooldown check also restarts the cooldown when it passes, so the ad counts as shown
		// before the DisableAds flag is read.
		if (!AdCooldownCheck())
		{
			yield break;
		}
		// Any exception from the ad or analytics handlers is caught and ignored, so the coroutine
		// still finishes.
		try
		{
			if (PlayerPrefs.GetInt("DisableAds") != 1)
			{
				AdsHandler.Instance.LoadAd();
				AnalyticsHandler.instance.LogEvent("ShowAd", "1");
			}
		}
		catch
		{
		}
		yield return null;
	}

	public void CallBackDoubleCash()
	{
		// Pays the amount last saved under "lastCashReward" a second time, or 0 if no amount was
		// saved.
		PlayerManager.instance.GiveMoney(PlayerPrefsHelper.GetInt("lastCashReward", 0));
		SoundManager.instance.PlayBoughtSound();
		AnalyticsHandler.instance.LogEvent("Reward Video", "Double Cash");
	}

	public void CallBackDoublePackages()
	{
		PlayerManager.instance.GiveDoublePackageReward();
		AnalyticsHandler.instance.LogEvent("Reward Video", "Double Hidden Packages");
	}

	public void CallBackRefillAmmo()
	{
		// Refills only ammo slots 0 to 9 that already have a saved "playerAmmo" key, setting each
		// to its stored maximum.
		for (int i = 0; i < 10; i++)
		{
			if (PlayerPrefs.HasKey("playerAmmo" + i))
			{
				PlayerPrefsHelper.SetInt("playerAmmo" + i, PlayerPrefsHelper.GetInt("playerAmmoMax" + i));
			}
		}
		// Armour becomes the saved maximum, 200 before any upgrade, as PlayerManager reads it.
		PlayerPrefsHelper.SetFloat("playerArmour", PlayerPrefsHelper.GetInt("playerArmourUpgrade", 200));
		if (PlayerManager.instance != null)
		{
			PlayerManager.instance.UpdateArmour();
		}
		if (PlayerManager.instance != null)
		{
			PlayerManager.instance.MaxAmmo();
		}
		AnalyticsHandler.instance.LogEvent("Reward Video", "Refill Ammo");
		Debug.Log("REFILL AMMO");
	}

	/// <summary>
	/// With CustomCallback and a null cb, the method logs an error and shows no video.
	/// </summary>
	public void RewardVideo(RewardType type, Action cb = null)
	{
		switch (type)
		{
		case RewardType.DoubleCash:
			VideoAdHandler.instance.ShowAdvertisement(CallBackDoubleCash);
			break;
		case RewardType.RefillAmmo:
			VideoAdHandler.instance.ShowAdvertisement(CallBackRefillAmmo);
			break;
		case RewardType.DoublePackages:
			VideoAdHandler.instance.ShowAdvertisement(CallBackDoublePackages);
			break;
		case RewardType.CustomCallback:
			if (cb == null)
			{
				Debug.LogError("No callback for reward video");
				break;
			}
			VideoAdHandler.instance.ShowAdvertisement(cb);
			break;
		}
	}

	public void SetAdCooldown()
	{
		lastAd = Time.realtimeSinceStartup;
	}

	public bool AdCooldownCheck()
	{
		// lastAd starts at 0, so no ad passes until 180 seconds of real time after startup. Real
		// time keeps counting while the game is paused.
		if (lastAd + 180f < Time.realtimeSinceStartup)
		{
			SetAdCooldown();
			return true;
		}
		return false;
	}

	private void OnDestroy()
	{
		DestroyBanner();
	}
}
