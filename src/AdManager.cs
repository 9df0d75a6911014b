/*
 * Routes ad requests to the network wrappers as a singleton that persists across scene loads. A
 * video is shown through UnityAdsState only when videoAd is active in the hierarchy and Unity Ads
 * reports it can show. An interstitial is gated by interstitialAd being active unless forced. It
 * then tries Chartboost, then Upsight, and otherwise asks both to cache. AnalyticsStrings holds
 * the labels the wrappers report.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {
	public static AdManager instance;
	public GameObject interstitialAd,videoAd;
	float timeStart;




	public class AnalyticsStrings
	{
		public const string InterstitialShown = "Show";
		public const string InterstitialClicked = "Click";
		public const string VideoStarted = "Started";
		public const string VideoCompleted = "Completed";
		public const string InstallReceived = "InstallReceived";
		public const string Chartboost = "Chartboost";
		public const string Revmob = "Revmob";
		public const string Upsight = "Upsight";
		public const string UnityGameAds = "UnityGameAds";
	}

	// Use this for initialization
	void Awake () 
	{
		// A later copy is destroyed so that instance always names the first one, which survives
		// scene loads.
		if(instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			timeStart = Time.time;
		}
	}






	public bool CanShowVideo()
	{
		return (videoAd != null && videoAd.activeInHierarchy);
	}


	public bool HasVideoAd()
	{
		return CanShowVideo() && UnityAdsState.instance.IsVideoAdAvailable();
	}

	public bool ShowVideo()
	{
		if(HasVideoAd())
		{
			UnityAdsState.instance.ShowVideo();
			return true;
		}
		return false;
	}

	//**********************************************************************************************
	// Interstitial Ad
	//**********************************************************************************************

	System.DateTime lastInterstitialAdShownTime;

	public bool CanShowInterstitial()
	{
		return interstitialAd != null ? interstitialAd.activeInHierarchy : false;
	}

	/// <summary>
	/// forceShow skips the interstitialAd check but not the per-network availability checks.
	/// </summary>
	public void ShowInterstitial(bool forceShow=false)
	{
		if(!CanShowInterstitial() && !forceShow)
		{
			return;
		}
		if(ChartBoostState.instance.HasAd())
		{
			ChartBoostState.instance.ShowAd();

		}else if(UpsightAdsState.instance.HasAd)
		{
			UpsightAdsState.instance.ShowAd();
			// After Upsight shows, Chartboost is asked to cache for a later request.
			ChartBoostState.instance.CacheAd();
		}
		else
		{
			// With no ad ready anywhere, nothing is shown; both networks only start caching.
			ChartBoostState.instance.CacheAd();
			UpsightAdsState.instance.CacheAd();
		}
	}
}
