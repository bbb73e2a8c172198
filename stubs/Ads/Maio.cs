// Stand-in for the maio SDK: a shown video plays to the end and closes, reported through its events on the frame loop.
using System;
using UnityEngine;

public static class Maio
{
    public static event Action<string, int, bool, string> OnFinishedAd;
    public static event Action<string> OnClosedAd;
    static bool started;

    public static void Start(string mediaId)
    {
        Debug.Log("[maio] start " + mediaId);
        started = true;
        OnFinishedAd = null; OnClosedAd = null; // a new boot (tests boot many in one process) drops the last one's listeners
    }

    public static bool CanShow() => started;

    public static void Show()
    {
        Debug.Log("[maio] show video");
        EngineHost.Post(() =>
        {
            OnFinishedAd?.Invoke("", 30, false, "");
            OnClosedAd?.Invoke("");
        });
    }
}
