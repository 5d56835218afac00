/*
 * Creates, once, a persistent object holding a Reign banner ad, then shows it. Every later
 * visibility call sets the banner visible only when both the request asks for it and
 * Game.adsRemoved is zero; otherwise it hides the banner.
 */
using UnityEngine;
using Reign;

/// <summary>
/// Banner ad, shown only while ads have not been removed.
/// </summary>
public class AdsDemo : MonoBehaviour
{
	public static AdsDemo singleton;
	static Ad bannerAd;

	public static AdsDemo Create()
	{
		if (singleton == null)
		{
			GameObject adsDemoGO = new GameObject();
			singleton = adsDemoGO.AddComponent<AdsDemo>();
			singleton.name = "AdsDemo";
			bannerAd = AdManager.CreateAd(new AdDesc(), createdCallback);
			visibilityChangeAd(true);
			DontDestroyOnLoad(singleton);
		}
		return singleton;
	}

	static void createdCallback(bool succeeded)
	{
		if (!succeeded)
			Debug.LogError("The banner ad could not be created.");
	}

	public static void visibilityChangeAd(bool visible)
	{
		if (bannerAd != null)
		{
			bannerAd.Visible = visible && Game.adsRemoved == 0;
		}
	}
}
