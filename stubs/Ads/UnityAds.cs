// Stand-in for Unity Ads: initialises, and a shown video reports Finished through its result callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("[UnityAds] initialize " + gameId + (testMode ? " (test mode)" : ""));
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[UnityAds] show " + placementId);
            // Every show reports Finished in this stub; Unity Ads reports Failed or Skipped as the
            // viewing went.
            EngineHost.Post(() => options.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
