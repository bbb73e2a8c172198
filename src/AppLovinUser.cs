/*
 * Wraps the AppLovin rewarded interstitial: Start registers this GameObject's name as the
 * listener, initialises the SDK and preloads an ad. Show stores the two callbacks and plays the
 * ad, and the event strings routed to onAppLovinEventReceived decide which callback runs. Each
 * callback is cleared after it fires, so it runs at most once per Show.
 */
using System;
using UnityEngine;

public class AppLovinUser : MonoBehaviour
{
    /// <summary>
    /// Static so the callbacks stored by the static Show stay available until the instance receives
    /// the event; a second Show before then replaces them.
    /// </summary>
    private static Action OnCompleted;
    private static Action OnClosed;

    //---------------------------
    // UnityMonoBehaviour
    //---------------------------

    private void Start()
    {
        var plugin = AppLovin.getDefaultPlugin();
        plugin.setAdListener(this.gameObject.name);
        plugin.setSdkKey("YOUR_APPLOVIN_SDK_KEY");
        plugin.initializeSdk();

        AppLovin.LoadRewardedInterstitial();
    }

    //---------------------------
    // Public static method
    //---------------------------

    public static void Show(Action OnVideoCompleted, Action OnVideoClosed)
    {
        OnCompleted = OnVideoCompleted;
        OnClosed = OnVideoClosed;

        // Audio is muted here and unmuted when a reward is approved or the video closes.
        AudioManager.Instance.PlayOrMute(false);
        AppLovin.ShowRewardedInterstitial();
    }

    public static bool IsReady()
    {
        return AppLovin.IsIncentInterstitialReady();
    }

    //---------------------------
    // AppLovinCallbacks
    //---------------------------

    private void onAppLovinEventReceived(string ev)
    {
        Debug.LogWarning("AppLovin: " + ev);

        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            AudioManager.Instance.PlayOrMute(true);
            if (OnCompleted != null)
            {
                OnCompleted();
                OnCompleted = null;
            }
        }
        else if (ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED"))
        {
            // Do Nothing.
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Requests the next ad as soon as one is dismissed, so a later Show has one to play.
            AppLovin.LoadRewardedInterstitial();
            AudioManager.Instance.PlayOrMute(true);

            if (OnClosed != null)
            {
                OnClosed();
                OnClosed = null;
            }
        }
    }
}
