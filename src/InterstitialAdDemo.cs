/*
 * Keeps one Google Mobile Ads interstitial ready on a persistent object. Create starts the first
 * load. showAdClicked shows the ad only once AdCachedStatus finds it loaded, then straight away
 * builds and loads a fresh one, so no ad object is shown twice.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Full-screen ad between games; one is requested up front and again after each showing.
/// </summary>
public class InterstitialAdDemo : MonoBehaviour
{
	public static InterstitialAdDemo singleton;
	static InterstitialAd interstitial;
	public static string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	public static InterstitialAdDemo Create()
	{
		if (singleton == null)
		{
			GameObject adGO = new GameObject();
			singleton = adGO.AddComponent<InterstitialAdDemo>();
			singleton.name = "InterstitialAdDemo";
			cacheAd();
			DontDestroyOnLoad(singleton);
		}
		return singleton;
	}

	public static void cacheAd()
	{
		interstitial = new InterstitialAd(adUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public static bool AdCachedStatus()
	{
		return interstitial != null && interstitial.IsLoaded();
	}

	public static void showAdClicked()
	{
		if (AdCachedStatus())
		{
			interstitial.Show();
			cacheAd();
		}
	}
}
