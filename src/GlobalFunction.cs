using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Purchases, ads and store links. Banner and interstitial ads are skipped once ads are removed;
/// the rewarded video is always offered.
/// </summary>
public static class GlobalFunction
{
	public static bool isRemoveAds = PlayerPrefs.GetInt("removeads") == 1;

	public static void purchase(int typePack, UnityEvent myEvent)
	{
		PurchaseInappHandler.instance.Purchase(myEvent, typePack);
	}

	public static void showBannerAds(bool show)
	{
		if(isRemoveAds && show)
		{
			return;
		}
		AdNetwork.Ads.ShowBanner(show);
		DataPrefab.isBanner = show ? 1 : 0;
	}

	public static void showInterAds()
	{
		if(isRemoveAds)
		{
			return;
		}
		AdNetwork.Ads.ShowInterstitial();
	}

	public static void videoButtonClicked(UnityEvent onWatched)
	{
		AdNetwork.Ads.ShowRewardedVideo(() => onWatched.Invoke());
	}

	public static void rateButton()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public static void moreGameButton()
	{
		Application.OpenURL("market://search?q=pub:" + Application.companyName);
	}
}
