// Stand-in for the i-mobile plugin: spots register, start and show; full-screen spots report ready, shown and closed to the observer objects by message.
using System.Collections.Generic;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
    public enum AdType { BANNER, MEDIUM_RECTANGLE }
    public enum AdAlignPosition { CENTER }
    public enum AdValignPosition { BOTTOM, MIDDLE }

    static readonly HashSet<string> observers = new HashSet<string>();
    static int lastViewId;

    public static void registerInline(string publisherId, string mediaId, string spotId) => Debug.Log("[i-mobile] register inline " + spotId);
    public static void registerFullScreen(string publisherId, string mediaId, string spotId) => Debug.Log("[i-mobile] register full screen " + spotId);
    public static void addObserver(string gameObjectName) => observers.Add(gameObjectName);

    /// <summary>
    /// start posts ready to each observer immediately; the real SDK reports ready only after an ad
    /// has loaded.
    /// </summary>
    public static void start(string spotId)
    {
        Debug.Log("[i-mobile] start " + spotId);
        Notify("imobileSdkAdsSpotDidReady", spotId);
    }

    /// <summary>
    /// show posts shown and then closed without displaying anything; the real SDK sends close when
    /// the player dismisses the ad.
    /// </summary>
    public static void show(string spotId)
    {
        Debug.Log("[i-mobile] show full screen " + spotId);
        Notify("imobileSdkAdsSpotDidShow", spotId);
        Notify("imobileSdkAdsSpotDidClose", spotId);
    }

    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign)
    {
        Debug.Log($"[i-mobile] show {type} {spotId} at {align} {valign}: view {++lastViewId}");
        return lastViewId;
    }

    public static void setVisibility(int viewId, bool visible) => Debug.Log($"[i-mobile] view {viewId} " + (visible ? "shown" : "hidden"));

    static void Notify(string method, string spotId)
    {
        foreach (var observer in observers) AdMessages.Send(observer, method, spotId);
    }
}
