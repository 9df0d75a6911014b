/*
 * Wraps the Upsight SDK as a persistent singleton for interstitial content at one placement. Start
 * initializes with the Android credentials, enables debug logging, sends an app-open request and
 * registers for push. Each resume sends another app-open. A successful open triggers a preload,
 * and preload success sets HasAd, which AdManager reads. Display clears HasAd, and every dismissal
 * starts a new preload. OnEnable and OnDisable add and remove the same eight event handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpsightAdsState : MonoBehaviour {
	public static UpsightAdsState instance;
	
	string androidGameServiceProjectId = "YOUR_GCM_PROJECT_ID";
	string androidAppToken = "YOUR_UPSIGHT_ANDROID_APP_TOKEN";
	string androidAppSecret = "YOUR_UPSIGHT_ANDROID_APP_SECRET";

	string iosAppToken = "YOUR_UPSIGHT_IOS_APP_TOKEN";
	string iosAppSecret = "YOUR_UPSIGHT_IOS_APP_SECRET";

	string location = "default";

	/// <summary>
	/// Public so AdManager can read it, hidden from the Inspector because only the events below set
	/// it.
	/// </summary>
	[HideInInspector]
	public bool HasAd;
	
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

	void Start () {
		// Initialize the plugin.
		Upsight.init(androidAppToken,androidAppSecret,androidGameServiceProjectId);
		
		
		// Let the SDK know the application has launched
		Upsight.setLogLevel(UpsightLogLevel.Debug);
		Upsight.requestAppOpen();
		Upsight.registerForPushNotifications();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Only a resume (pauseStatus false) sends the open request; pausing sends nothing.
		if (!pauseStatus)
			Upsight.requestAppOpen();
	}

	public void CacheAd()
	{
		Upsight.preloadContentRequest(location,null);
	}

	public void ShowAd()
	{
		Upsight.sendContentRequest(location,true,true,null);
	}
	void OnEnable ()
	{
		// Listen to all impression-related events
		UpsightManager.openRequestSucceededEvent += openRequestSucceededEvent;
		UpsightManager.contentWillDisplayEvent += contentWillDisplayEvent;
		UpsightManager.contentPreloadSucceededEvent += contentPreloadSucceededEvent;
		UpsightManager.contentDismissedEvent += contentDismissedEvent;
		UpsightManager.openRequestFailedEvent += openRequestFailedEvent;
		UpsightManager.contentRequestFailedEvent += contentRequestFailed;
		UpsightManager.trackInAppPurchaseSucceededEvent += trackInAppPurchaseSucceededEvent;
		UpsightManager.trackInAppPurchaseFailedEvent += trackInAppPurchaseFailedEvent;
	}
	
	void OnDisable ()
	{
		UpsightManager.openRequestSucceededEvent -= openRequestSucceededEvent;
		UpsightManager.contentWillDisplayEvent -= contentWillDisplayEvent;
		UpsightManager.contentPreloadSucceededEvent -= contentPreloadSucceededEvent;
		UpsightManager.contentDismissedEvent -= contentDismissedEvent;
		UpsightManager.openRequestFailedEvent -= openRequestFailedEvent;
		UpsightManager.contentRequestFailedEvent -= contentRequestFailed;
		UpsightManager.trackInAppPurchaseSucceededEvent -= trackInAppPurchaseSucceededEvent;
		UpsightManager.trackInAppPurchaseFailedEvent -= trackInAppPurchaseFailedEvent;
	}
	
	
	void trackInAppPurchaseSucceededEvent ()
	{
	}
	
	
	void trackInAppPurchaseFailedEvent( string error )
	{
	}
	
	void openRequestSucceededEvent( Dictionary<string, object> dict )
	{
		// An accepted open is the point where the first preload starts.
		CacheAd();
	}
	
	void openRequestFailedEvent( string error )
	{
	}
	
	
	void contentWillDisplayEvent( string placementID )
	{
		GoogleAnalytics.instance.TrackEvent("Advertisement", AdManager.AnalyticsStrings.InterstitialShown, AdManager.AnalyticsStrings.Upsight);
		// Cleared when content is about to display, so AdManager will not pick Upsight again until
		// the next preload succeeds.
		HasAd = false;
	}
	
	void contentPreloadSucceededEvent( string placement )
	{
		HasAd = true;
	}
	
	void contentDismissedEvent( string placement, string dismissType )
	{
		// Launch is counted as a click with value 1. NoThanks, BackButton and background
		// dismissals send nothing. Any other type is logged and tracked as "Dismiss-" plus the
		// type.
		if(dismissType == UpsightDismissType.Launch)
		{
			GoogleAnalytics.instance.TrackEvent("Advertisement", AdManager.AnalyticsStrings.InterstitialClicked, AdManager.AnalyticsStrings.Upsight,1);
		}
		else if(dismissType == UpsightDismissType.NoThanks ||
		        dismissType ==UpsightDismissType.BackButton ||
		        dismissType == UpsightDismissType.ApplicationBackgroundTriggeredDismiss)
		{
			//ignored as no analytics event should be dispatched
		}
		else		
		{
			Debug.Log(string.Format( " Upsight contentDismissedEvent. placement: {0}, dismissType: {1}", placement, dismissType ));
			GoogleAnalytics.instance.TrackEvent("Advertisement", "Dismiss-"+dismissType, AdManager.AnalyticsStrings.Upsight);
		}
		
		// Every dismissal, whatever its type, starts a preload for the next showing.
		CacheAd();
	}
	
	
	void contentRequestFailed (string placement, string error)
	{
	}
}
