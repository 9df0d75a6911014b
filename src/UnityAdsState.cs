/*
 * Wraps Unity Ads video as a persistent singleton. Only the first instance registers the start,
 * completion and campaign delegates. Availability needs both canShow and canShowAds. ShowVideo
 * plays at a fixed zone with animation, no offer screen and device orientation. Callbacks send
 * analytics, and only an unskipped completion grants the video bonus through CoinManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnityAdsState : MonoBehaviour {

	public static UnityAdsState instance;

	//for Unity IAds its all undefined
	static string location = "Default zone";
	bool videoAdAvailable;
	
	
	void Awake(){
		if(instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			// Runs only for the surviving instance, so the delegates are registered once.
			Initialize();
		}
	}

	public bool IsVideoAdAvailable()
	{
		Debug.Log("VideoAd Available = " + videoAdAvailable + " , " + UnityAds.canShow() + " , " + UnityAds.canShowAds());

		return UnityAds.canShow() && UnityAds.canShowAds();
	}
	

	public void ShowVideo()
	{
		string rewardItemKey = "";
		Dictionary<string, string> options = new Dictionary<string, string>();
		options.Add("openAnimated", "true");
		options.Add("noOfferScreen", "true");
		options.Add("useDeviceOrientationForVideo", "true");
		UnityAds.show(location,rewardItemKey,options);
	}

	void Initialize(){

		UnityAds.setVideoStartedDelegate(UnityAdsVideoStarted);
		UnityAds.setVideoCompletedDelegate(UnityAdsVideoCompleted);

		UnityAds.setCampaignsAvailableDelegate(UnityAdsCampaignsAvailable);
	}




	void UnityAdsCampaignsAvailable()
	{
	}

	void UnityAdsVideoStarted()
	{
		GoogleAnalytics.instance.TrackEvent("Advertisement", AdManager.AnalyticsStrings.VideoStarted, AdManager.AnalyticsStrings.UnityGameAds);
		// Also counts the view in the local VIDEO_AD_VIEWED counter.
		LocalAnalytics.instance.getEvent(LocalAnalytics.ProfilerEventType.VIDEO_AD_VIEWED).Increment();
	}

	void UnityAdsVideoCompleted(string rewardItemKey,bool skipped)
	{
		// The event value is 1 for a completed view and 0 for a skipped one.
		GoogleAnalytics.instance.TrackEvent("Advertisement", AdManager.AnalyticsStrings.VideoCompleted, AdManager.AnalyticsStrings.UnityGameAds,skipped?0:1);

		if(!skipped)
		{
			CoinManager.instance.AddBonusEvent(CoinEventsManager.BonusEvents.WatchVideoAd);
		}
	}
}
