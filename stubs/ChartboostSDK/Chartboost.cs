// Stands in for the Chartboost ads SDK (ChartboostSDK): nothing is ever cached unless a test's own
// call says so; showing a cached rewarded video raises didCompleteRewardedVideo, unless a test's own
// call has the viewer close it early.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
		readonly string location;
		CBLocation(string location) { this.location = location; }
		public override string ToString() { return location; }
	}

	public class Chartboost : MonoBehaviour
	{
		static Chartboost instance;
		/// <summary>Only a test's own call sets these.</summary>
		public static bool testRewardedVideoCached, testInterstitialCached, testRewardedVideoClosedEarly;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void Create()
		{
			if (instance != null) return;
			instance = new GameObject("Chartboost").AddComponent<Chartboost>();
			DontDestroyOnLoad(instance);
		}
		public static void setShouldPauseClickForConfirmation(bool pause) { }
		public static void setAutoCacheAds(bool autoCache) { }
		public static void cacheRewardedVideo(CBLocation location) { }
		public static bool hasRewardedVideo(CBLocation location) { return testRewardedVideoCached; }
		public static void showRewardedVideo(CBLocation location)
		{
			if (!testRewardedVideoCached || testRewardedVideoClosedEarly) return;
			if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 0);
		}
		public static void cacheInterstitial(CBLocation location) { }
		public static bool hasInterstitial(CBLocation location) { return testInterstitialCached; }
		public static void showInterstitial(CBLocation location) { if (testInterstitialCached) Console.WriteLine("interstitial shown"); }
	}
}
