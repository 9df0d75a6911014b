// Stand-in for the Google Analytics for apps client (GoogleAnalyticsForApps). Not the client:
// written from this project's callers; the analytics server cannot be had, so each hit it would
// send is kept in `hits` as a readable line and logged.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsForApps
{
    public readonly string propertyId, appName, appVersion;
    /// <summary>Every hit, e.g. "event Advertisement/Show/Chartboost".</summary>
    public readonly List<string> hits = new List<string>();

    public GoogleAnalyticsForApps(string propertyId, string appName, string appVersion, MonoBehaviour owner)
    {
        this.propertyId = propertyId;
        this.appName = appName;
        this.appVersion = appVersion;
    }

    public void TrackSession(bool start) => Hit(start ? "session start" : "session end");

    public void TrackAppview(string screen) => Hit("appview " + screen);
    public void TrackEvent(string category, string action) => Hit("event " + category + "/" + action);
    public void TrackEvent(string category, string action, string label) => Hit("event " + category + "/" + action + "/" + label);
    public void TrackEvent(string category, string action, string label, int value) =>
        Hit("event " + category + "/" + action + "/" + label + "/" + value);
    public void TrackException(string description, bool fatal) => Hit((fatal ? "fatal exception " : "exception ") + description);

    void Hit(string hit)
    {
        hits.Add(hit);
        Debug.Log("[analytics " + propertyId + " " + appName + " " + appVersion + "] " + hit);
    }
}
