/*
 * Registers, starts and shows an i-mobile inline banner at the bottom centre when the component
 * starts. It keeps the returned view id so Show and Hide can toggle that view's visibility. In the
 * editor every call returns early and nothing reaches the plugin.
 */
using UnityEngine;

public class IMobileBannerUser : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until Start has run outside the editor.
    /// </summary>
    private int viewId;

    //---------------------------
    // UnityMonoBehaviour
    //---------------------------

    private void Start()
    {
        if (Application.isEditor)
        {
            return;
        }

        IMobileSdkAdsUnityPlugin.registerInline("YOUR_IMOBILE_PUBLISHER_ID", "YOUR_IMOBILE_MEDIA_ID", "YOUR_IMOBILE_BANNER_SPOT_ID");
        IMobileSdkAdsUnityPlugin.start("YOUR_IMOBILE_BANNER_SPOT_ID");
        viewId = IMobileSdkAdsUnityPlugin.show("YOUR_IMOBILE_BANNER_SPOT_ID",
            IMobileSdkAdsUnityPlugin.AdType.BANNER,
            IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
            IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM);
    }

    //---------------------------
    // Exec
    //---------------------------

    public void Show()
    {
        if (Application.isEditor)
        {
            return;
        }

        IMobileSdkAdsUnityPlugin.setVisibility(viewId, true);
    }

    public void Hide()
    {
        if (Application.isEditor)
        {
            return;
        }

        IMobileSdkAdsUnityPlugin.setVisibility(viewId, false);
    }
}
