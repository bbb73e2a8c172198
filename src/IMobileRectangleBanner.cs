/*
 * Wraps one IMobileSdkAdsUnityPlugin medium-rectangle banner, picked by adType as the
 * loading-stage or pause spot. Start registers and creates the ad centered on screen, keeps the
 * returned view id, then hides it, so the banner stays invisible until Show is called; Show and
 * Hide only toggle that view's visibility. Every entry point returns at once in the Unity editor.
 */
using UnityEngine;

public class IMobileRectangleBanner : MonoBehaviour
{
    public enum AdType
    {
        /// <summary>
        /// ローディングステージでの表示
        /// </summary>
        Loading,

        /// <summary>
        /// ポーズ画面での表示
        /// </summary>
        Pause
    }

    private const string PUBLISHER_ID = "YOUR_IMOBILE_PUBLISHER_ID";
    private const string MEDIA_ID = "YOUR_IMOBILE_MEDIA_ID";
    private const string SPOT_ID_LOADING = "YOUR_IMOBILE_SPOT_ID_LOADING";
    private const string SPOT_ID_PAUSE = "YOUR_IMOBILE_SPOT_ID_PAUSE";

    public AdType adType;
    /// <summary>
    /// Id of the created ad view; still 0 if Show or Hide run before Start.
    /// </summary>
    private int viewId;
    
    void Start()
    {
        if (Application.isEditor)
            return;

        string spotId = GetSpotId(adType);
        
        IMobileSdkAdsUnityPlugin.registerInline(PUBLISHER_ID, MEDIA_ID, spotId);
        IMobileSdkAdsUnityPlugin.start(spotId);
        viewId = IMobileSdkAdsUnityPlugin.show(spotId, IMobileSdkAdsUnityPlugin.AdType.MEDIUM_RECTANGLE,
            IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.MIDDLE);

        Hide();
    }

    public void Show()
    {
        if (Application.isEditor) return;

        IMobileSdkAdsUnityPlugin.setVisibility(viewId, true);
    }

    public void Hide()
    {
        if (Application.isEditor) return;

        IMobileSdkAdsUnityPlugin.setVisibility(viewId, false);
    }

    private static string GetSpotId(AdType type)
    {
        switch (type)
        {
            case AdType.Loading:
                return SPOT_ID_LOADING;
            case AdType.Pause:
                return SPOT_ID_PAUSE;
            default:
                // Reached only for values outside the two enum members.
                return null;
        }
    }
}
