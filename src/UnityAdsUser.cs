/*
 * Plays Unity Ads rewarded video in the rewardedVideo placement. Start initializes the SDK once,
 * after checking the game id and platform support; Show stores a completion callback, mutes audio
 * and starts the ad, and HandleShowResult restores audio and runs the callback only when the video
 * finished.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsUser : MonoBehaviour
{
    static readonly string ZONE_ID = "rewardedVideo";

    private const string unityADsgameId = "YOUR_UNITY_ADS_GAME_ID";
	
    [SerializeField]
    private bool enableTestMode;

    /// <summary>
    /// Cleared after it runs, so one finished video rewards once; a skipped or failed show leaves
    /// it set until the next Show replaces it.
    /// </summary>
    private static Action OnCompleted;

    void Start()
    {
        if (string.IsNullOrEmpty(unityADsgameId))
        {
            Debug.LogError("UnityAds: Failed to initialize Unity Ads. Game ID is null or empty.");
            return;
        }

        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("UnityAds: Unable to initialize Unity Ads. Platform not supported.");
            return;
        }

        if (Advertisement.isInitialized)
        {
            Debug.Log("UnityAds: already initialized.");
            return;
        }

        Debug.Log(string.Format("UnityAds GameID {0} with TestMode {1}.", unityADsgameId, enableTestMode));
        Advertisement.Initialize(unityADsgameId, enableTestMode);
    }

    public static void Show(Action OnVideoCompleted)
    {
        OnCompleted = OnVideoCompleted;

        AudioManager.Instance.PlayOrMute(false);

        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = HandleShowResult;

        Advertisement.Show(ZONE_ID, showOptions);
    }

    /// <summary>
    /// Checks the same placement Show uses, so callers can test it before calling Show.
    /// </summary>
    public static bool IsReady()
    {
        return Advertisement.IsReady(ZONE_ID);
    }

    private static void HandleShowResult(ShowResult result)
    {
        // Audio comes back on for every result, not only completion.
        AudioManager.Instance.PlayOrMute(true);

        switch (result)
        {
            case ShowResult.Finished:
                Debug.LogWarning("UnityAds: Video completed");
                if (OnCompleted != null)
                {
                    OnCompleted();

                    OnCompleted = null;
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("UnityAds: Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogWarning("UnityAds: Video failed to show.");
                break;
        }
    }
}
