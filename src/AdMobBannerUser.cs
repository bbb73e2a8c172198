/*
 * Creates and loads a bottom-anchored AdMob banner when the component starts, then exposes Show
 * and Hide so the banner switcher can toggle it.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobBannerUser : MonoBehaviour
{
    private static BannerView bannerView;

    private void Start()
    {
        // 本番用バナー広告
        bannerView = new BannerView(
            "YOUR_ADMOB_BANNER_AD_UNIT_ID",
            AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void Show()
    {
        bannerView.Show();
    }

    public void Hide()
    {
        bannerView.Hide();
    }
}
