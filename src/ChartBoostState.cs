/*
 * Wraps the Chartboost binding as a persistent singleton that serves interstitials at a single
 * location. Enabling initializes the SDK, subscribes to CBManager events and requests a cached ad;
 * disabling unsubscribes and destroys the binding. The show event pauses the current scene through
 * its IFbUtil controller, or through Time.timeScale if none is found. Dismissal resumes the scene
 * and caches the next ad. Update passes Escape to the ad while one is visible.
 */
using UnityEngine;

public class ChartBoostState : MonoBehaviour 
{
	public static ChartBoostState instance;

	//*************
	bool hasAdCached;

	[System.Serializable]
	public class CBAppConfig
	{
		/// <summary>
		/// HasAd, ShowAd and CacheAd all use this single location.
		/// </summary>
		public static string location = "Default";
		public static string AndroidAppId="YOUR_CHARTBOOST_ANDROID_APP_ID";
		public static string AndroidAppSignature="YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";
		public static string IOSAppId="YOUR_CHARTBOOST_IOS_APP_ID";
		public static string IOSAppSignature="YOUR_CHARTBOOST_IOS_APP_SIGNATURE";	
	}


	void Awake(){
		if(instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}
	//*************

	float lastTimeScale;

	public bool HasAd()
	{
		return Chartboost.CBBinding.hasCachedInterstitial(CBAppConfig.location);
	}

	public void ShowAd()
	{
		Chartboost.CBBinding.showInterstitial(CBAppConfig.location);
	}

	public void CacheAd()
	{
		// Caching is requested only when none is already cached, so repeated calls do not stack
		// requests.
		if(!HasAd())
		{
			Chartboost.CBBinding.cacheInterstitial(CBAppConfig.location);
		}
	}


	void Initialize(){
		Chartboost.CBBinding.init(CBAppConfig.AndroidAppId,CBAppConfig.AndroidAppSignature);

		Chartboost.CBBinding.forceOrientation(ScreenOrientation.Portrait);
	}

	
	/// <summary>
	/// Forwards the application's pause and resume to the SDK.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		Chartboost.CBBinding.pause(paused);
	}

	void OnEnable()
	{
		Initialize();
		
		SubscribeEvents();

		//we need to do this so that after retry, Ad is cached again
		//Because it may have been already cached before and then after retry, it need to be cached once more
		hasAdCached = false;
		// Cache is requested on each enable, not once, so a re-enabled component fetches again.
		CacheAd();
	}

	public void Update()
	{
		if(Chartboost.CBBinding.isImpressionVisible())
		{
			// Escape goes to the SDK only while an ad is on screen; a true result from
			// onBackPressed means the ad closed.
			if(EscapeButtonCheck.IsEscape())
			{
				//if it returns true that means that ad was closed
				if(Chartboost.CBBinding.onBackPressed())
				{
					return;
				}
				else
				{
					Debug.Log("Chartboost not responding to back button");

				}
			}
		}
	}

	void OnDisable()
	{
		UnSubscribeEvents();
		Chartboost.CBBinding.destroy ();
	}

	void didFailToLoadInterstitialEvent(string location, Chartboost.CBManager.CBImpressionError error)
	{
		hasAdCached = false;
	}
	
	void doCustomPause(bool pause)
	{

		// GameController is tried first, then MainMenuController; both are used through IFbUtil
		// for HideGame and ShowGame.
		IFbUtil sceneController = FindObjectOfType<GameController>();
		if(sceneController==null)
		{
			sceneController = FindObjectOfType<MainMenuController>();
		}
		
		if(sceneController!=null)
		{
			if(pause)
			{
				sceneController.HideGame();
			}
			else
			{
				sceneController.ShowGame();
			}
		}
		else
		{
			Debug.Log("Could not find sceneController");
			
			if(pause)
			{
				// The current scale is saved so resume can restore it instead of assuming 1.
				lastTimeScale = Time.timeScale;
				//pause
				Time.timeScale=0;
			}
			else
			{
				//resume
				Time.timeScale = lastTimeScale;
			}
		}
	}


	void didDismissInterstitialEvent(string location)
	{
		doCustomPause(false);
		CacheAd();
	}
	
	void didCacheInterstitialEvent(string location)
	{
		hasAdCached = true;
	}
	
	void didShowInterstitialEvent(string location)
	{
		GoogleAnalytics.instance.TrackEvent("Advertisement", AdManager.AnalyticsStrings.InterstitialShown, AdManager.AnalyticsStrings.Chartboost);
		doCustomPause(true);
		hasAdCached = false;
	}
	
	void didClickInterstitialEvent(string location)
	{
		GoogleAnalytics.instance.TrackEvent("Advertisement",AdManager.AnalyticsStrings.InterstitialClicked,AdManager.AnalyticsStrings.Chartboost,1);
		hasAdCached = false;
	}

	/// <summary>
	/// Handlers are added to static CBManager events; the matching removals in UnSubscribeEvents
	/// stop a disabled instance from still receiving them.
	/// </summary>
	void SubscribeEvents()
	{
		Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent += didDismissInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent += didClickInterstitialEvent;
	}

	void UnSubscribeEvents()
	{
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent -= didDismissInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent -= didClickInterstitialEvent;
	}
}
