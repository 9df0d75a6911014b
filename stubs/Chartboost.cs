// Stand-in for the Chartboost interstitial-ads SDK (CBBinding, CBManager). Not the SDK: written
// from this project's callers; it keeps the cached ads and the visible one and raises the events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Chartboost;

public static class CBBinding
{
    // ---- host side ----
    /// <summary>While false, caching fails with NoAdFound.</summary>
    public static bool adsAvailable = true;
    public static string visibleLocation;
    public static bool initialized;
    static readonly HashSet<string> cached = new HashSet<string>();

    /// <summary>The user closes the visible ad; false if there is none.</summary>
    public static bool UserDismiss()
    {
        string location = visibleLocation;
        visibleLocation = null;
        if (location != null) CBManager.Dismissed(location);
        return location != null;
    }

    /// <summary>The user clicks the visible ad, which then closes.</summary>
    public static bool UserClick()
    {
        if (visibleLocation != null) CBManager.Clicked(visibleLocation);
        return UserDismiss();
    }

    public static void Reset()
    {
        destroy();
        adsAvailable = true;
        CBManager.Clear();
    }

    // ---- the SDK's members ----
    public static void init(string appId, string appSignature)
    {
        initialized = true;
    }

    public static void forceOrientation(ScreenOrientation orientation) { }
    public static void pause(bool pause) { }
    public static bool hasCachedInterstitial(string location) => cached.Contains(location);
    public static bool isImpressionVisible() => visibleLocation != null;
    /// <summary>The back key closes a visible ad: true if it did.</summary>
    public static bool onBackPressed() => UserDismiss();

    public static void cacheInterstitial(string location)
    {
        if (!initialized || !adsAvailable)
            CBManager.Failed(location, initialized ? CBManager.CBImpressionError.NoAdFound : CBManager.CBImpressionError.SessionNotStarted);
        else
        {
            cached.Add(location);
            CBManager.Cached(location);
        }
    }

    /// <summary>Shows the cached ad, using it up; with none cached nothing happens.</summary>
    public static void showInterstitial(string location)
    {
        if (visibleLocation != null || !cached.Remove(location)) return;
        visibleLocation = location;
        CBManager.Shown(location);
    }

    public static void destroy()
    {
        cached.Clear();
        visibleLocation = null;
        initialized = false;
    }
}

public static class CBManager
{
    public enum CBImpressionError { NoAdFound, SessionNotStarted }

    public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
    public static event Action<string> didDismissInterstitialEvent, didCacheInterstitialEvent, didShowInterstitialEvent, didClickInterstitialEvent;

    internal static void Failed(string location, CBImpressionError error) => didFailToLoadInterstitialEvent?.Invoke(location, error);
    internal static void Cached(string location) => didCacheInterstitialEvent?.Invoke(location);
    internal static void Shown(string location) => didShowInterstitialEvent?.Invoke(location);
    internal static void Clicked(string location) => didClickInterstitialEvent?.Invoke(location);
    internal static void Dismissed(string location) => didDismissInterstitialEvent?.Invoke(location);

    internal static void Clear()
    {
        didFailToLoadInterstitialEvent = null;
        didDismissInterstitialEvent = didCacheInterstitialEvent = didShowInterstitialEvent = didClickInterstitialEvent = null;
    }
}
