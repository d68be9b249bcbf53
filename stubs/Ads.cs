// Stand-in for the ad network (AdsManager) and the analytics service (AnalyticsManager): a rewarded
// video is always ready and counts as watched at once; events are logged.
using UnityEngine;

public enum RewardedAdsPlacement { SPIN, DAILY_CHALLENGE }

public class AdsManager : Singleton<AdsManager>
{
	public bool IsRewardAdReady()
	{
		return true;
	}

	public void ShowRewardedVideo(System.Action onWatched)
	{
		Debug.Log("Rewarded video shown");
		onWatched();
	}
}

public static class AnalyticsManager
{
	public static void LogEventPlayLevelCross(int pack, int level)
	{
		Debug.Log("Analytics: play " + pack + "-" + level);
	}

	public static void LogEventWatchRewardedAds(RewardedAdsPlacement placement)
	{
		Debug.Log("Analytics: rewarded ad " + placement);
	}
}
