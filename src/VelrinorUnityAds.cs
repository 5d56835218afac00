using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos through Unity Ads, shown in the reward zone.
/// </summary>
public class VelrinorUnityAds
{
	public static string ZoneRewardString = "rewardedVideo";

	public static bool isReady(string zone)
	{
		return Advertisement.IsReady(zone);
	}

	public static void ShowAds(string zone, ShowOptions options)
	{
		Advertisement.Show(zone, options);
	}
}
