// Stands in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an interstitial never finishes
// loading unless a test's own call says so.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		/// <summary>Only a test's own call sets this.</summary>
		public static bool testLoaded;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { }
		public bool IsLoaded() { return testLoaded; }
		public void Show() { if (testLoaded) Console.WriteLine("interstitial shown"); }
	}
}
