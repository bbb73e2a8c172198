/*
 * Loads a centred medium-rectangle AdMob ad whose unit is picked by adType. It keeps the ad hidden
 * until Show is called and destroys the native view with the component.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobRectangleBanner : MonoBehaviour
{
    public enum AdType
    {
        Loading,
        Pause
    }

    /// <summary>
    /// Must be set before Start runs, since Start reads it once to choose the ad unit.
    /// </summary>
    public AdType adType;

    private BannerView bannerView;

    //---------------------------
    // Method
    //---------------------------

    public void Show()
    {
        bannerView.Show();
    }

    public void Hide()
    {
        bannerView.Hide();
    }

    /// <summary>
    /// Maps each AdType to its ad unit string; any value outside the two cases falls through to
    /// null.
    /// </summary>
    private static string GetAdUnitId(AdType type)
    {
        switch (type)
        {
            case AdType.Loading:
                return "YOUR_ADMOB_LOADING_RECTANGLE_AD_UNIT_ID";
            case AdType.Pause:
                return "YOUR_ADMOB_PAUSE_RECTANGLE_AD_UNIT_ID";
        }

        return null;
    }

    //---------------------------
    // UnityMonoBehaviour
    //---------------------------

    private void Start()
    {
        bannerView = new BannerView(GetAdUnitId(adType), AdSize.MediumRectangle, AdPosition.Center);

        // 本番用広告を読み込む
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        Hide();
    }

    private void OnDestroy()
    {
        bannerView.Destroy();
    }
}
