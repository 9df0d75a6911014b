// Stand-in for the Upsight ads SDK (Upsight, UpsightManager, UpsightLogLevel, UpsightDismissType).
// Not the SDK: written from this project's callers; it keeps the preloaded and the displayed
// content and raises UpsightManager's events.
using System;
using System.Collections.Generic;

public enum UpsightLogLevel { Debug }

public static class UpsightDismissType
{
    public const string Launch = "Launch", NoThanks = "NoThanks", BackButton = "BackButton",
        ApplicationBackgroundTriggeredDismiss = "ApplicationBackgroundTriggeredDismiss",
        ContentUnitTriggered = "ContentUnitTriggered", CloseButtonTriggered = "CloseButtonTriggered";
}

public static class Upsight
{
    // ---- host side ----
    /// <summary>While false, open and content requests fail.</summary>
    public static bool online = true;
    /// <summary>While false, preloads fail.</summary>
    public static bool adsAvailable = true;
    public static string displayedPlacement;
    static string token;
    static readonly HashSet<string> preloaded = new HashSet<string>();

    /// <summary>The user dismisses the displayed content (a UpsightDismissType); false if none.</summary>
    public static bool UserDismiss(string dismissType)
    {
        string placement = displayedPlacement;
        displayedPlacement = null;
        if (placement != null) UpsightManager.Dismissed(placement, dismissType);
        return placement != null;
    }

    public static void Reset()
    {
        online = adsAvailable = true;
        token = displayedPlacement = null;
        preloaded.Clear();
        UpsightManager.Clear();
    }

    // ---- the SDK's members ----
    public static void init(string token, string secret, string gcmProjectId)
    {
        Upsight.token = token;
    }

    /// <summary>
    /// An empty body here; the SDK sets how much it logs.
    /// </summary>
    public static void setLogLevel(UpsightLogLevel level) { }
    /// <summary>
    /// An empty body here; the SDK registers the device for push notifications.
    /// </summary>
    public static void registerForPushNotifications() { }

    public static void requestAppOpen()
    {
        if (token == null || !online)
            UpsightManager.OpenFailed(token == null ? "Upsight.init has not been called" : "The network is unreachable");
        else
            UpsightManager.Opened(new Dictionary<string, object> { ["token"] = token, ["opened"] = true });
    }

    public static void preloadContentRequest(string placement, Dictionary<string, object> parameters)
    {
        if (!online || !adsAvailable)
            UpsightManager.RequestFailed(placement, online ? "No content available" : "The network is unreachable");
        else
        {
            preloaded.Add(placement);
            UpsightManager.Preloaded(placement);
        }
    }

    /// <summary>Displays the preloaded content, using it up; else the request fails.</summary>
    public static void sendContentRequest(string placement, bool showsOverlayImmediately, bool shouldAnimate,
        Dictionary<string, object> parameters)
    {
        if (displayedPlacement != null || !preloaded.Remove(placement))
            UpsightManager.RequestFailed(placement, displayedPlacement != null ? "Content is already displayed" : "No content preloaded");
        else
        {
            displayedPlacement = placement;
            UpsightManager.WillDisplay(placement);
        }
    }
}

public static class UpsightManager
{
    public static event Action<Dictionary<string, object>> openRequestSucceededEvent;
    public static event Action<string> openRequestFailedEvent, contentWillDisplayEvent, contentPreloadSucceededEvent;
    public static event Action<string, string> contentDismissedEvent, contentRequestFailedEvent;
    // No purchase is tracked by the callers, so these two never fire.
    public static event Action trackInAppPurchaseSucceededEvent { add { } remove { } }
    public static event Action<string> trackInAppPurchaseFailedEvent { add { } remove { } }

    internal static void Opened(Dictionary<string, object> d) => openRequestSucceededEvent?.Invoke(d);
    internal static void OpenFailed(string error) => openRequestFailedEvent?.Invoke(error);
    internal static void WillDisplay(string placement) => contentWillDisplayEvent?.Invoke(placement);
    internal static void Preloaded(string placement) => contentPreloadSucceededEvent?.Invoke(placement);
    internal static void Dismissed(string placement, string type) => contentDismissedEvent?.Invoke(placement, type);
    internal static void RequestFailed(string placement, string error) => contentRequestFailedEvent?.Invoke(placement, error);

    internal static void Clear()
    {
        openRequestSucceededEvent = null;
        openRequestFailedEvent = contentWillDisplayEvent = contentPreloadSucceededEvent = null;
        contentDismissedEvent = contentRequestFailedEvent = null;
    }
}
