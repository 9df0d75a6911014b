// Stand-in for the Unity Ads video SDK (static UnityAds). Not the SDK: written from this project's
// callers; it plays one video at a time and calls the delegates the SDK would.
using System;
using System.Collections.Generic;

public static class UnityAds
{
    // ---- host side ----
    /// <summary>Whether there are videos; turning it on calls the campaigns-available delegate.</summary>
    public static bool adsAvailable
    {
        get { return available; }
        set { bool appeared = value && !available; available = value; if (appeared) campaignsAvailable?.Invoke(); }
    }
    public static bool playing { get; private set; }
    static string rewardItemKey;
    static bool available = true;
    static Action videoStarted, campaignsAvailable;
    static Action<string, bool> videoCompleted;

    /// <summary>The playing video ends, watched or skipped; false if none plays.</summary>
    public static bool FinishVideo(bool skipped)
    {
        if (!playing) return false;
        playing = false;
        videoCompleted?.Invoke(rewardItemKey, skipped);
        return true;
    }

    public static void Reset()
    {
        available = true;
        playing = false;
        rewardItemKey = null;
        videoStarted = campaignsAvailable = null;
        videoCompleted = null;
    }

    // ---- the SDK's members ----
    public static bool canShow() => available && !playing;
    public static bool canShowAds() => available && !playing;

    public static bool show(string zoneId, string rewardItemKey, Dictionary<string, string> options)
    {
        if (!canShow()) return false;
        UnityAds.rewardItemKey = rewardItemKey;
        playing = true;
        videoStarted?.Invoke();
        return true;
    }

    public static void setVideoStartedDelegate(Action action) => videoStarted = action;
    public static void setVideoCompletedDelegate(Action<string, bool> action) => videoCompleted = action;

    /// <summary>Called at once if there are videos already, as after the SDK's first fetch.</summary>
    public static void setCampaignsAvailableDelegate(Action action)
    {
        campaignsAvailable = action;
        if (available) action?.Invoke();
    }
}
