/*
 * Requests an AdMob interstitial on Start and, whenever it closes, destroys it and requests a new
 * one, so Show acts on the latest ad.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobInterstitial : MonoBehaviour, IInterstitial
{
    private InterstitialAd interstitial;

    //---------------------------
    // Method
    //---------------------------

    private void Start()
    {
        // Show is only safe after Start has created the ad.
        RequestInterstitial();
    }

    /// <summary>
    /// The close handler calls this method again, replacing the field and subscribing on the new
    /// ad.
    /// </summary>
    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");

        // 広告リクエストを作成する
        AdRequest request = new AdRequest.Builder().Build();

        // 広告をロードする
        interstitial.LoadAd(request);

        // 広告を閉じた時
        interstitial.OnAdClosed += (sender, e) => { interstitial.Destroy(); RequestInterstitial(); };
    }

    public void Show()
    {
        interstitial.Show();
    }
}
