/*
 * Shows the banner when the object starts, or hides it if hideBanner is set, and always hides it
 * when the object is disabled.
 */
using UnityEngine;

public class BannerAds : MonoBehaviour
{
	public bool hideBanner;

	private void Start()
	{
		if (hideBanner)
		{
			AdsMaster.instance.HideBanner();
		}
		else
		{
			AdsMaster.instance.ShowBanner();
		}
	}

	private void OnDisable()
	{
		AdsMaster.instance.HideBanner();
	}
}
