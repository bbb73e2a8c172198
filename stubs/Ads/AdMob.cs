// Stand-in for the Google Mobile Ads (AdMob) plugin: banners load, show, hide and are destroyed; interstitials show, report closed and are destroyed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom, Center }

    public class AdSize
    {
        readonly string name;
        AdSize(string name) { this.name = name; }
        public static readonly AdSize Banner = new AdSize("banner"), MediumRectangle = new AdSize("medium rectangle");
        public override string ToString() => name;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string text;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { text = $"{size} {adUnitId} at {position}"; }
        /// <summary>
        /// LoadAd only logs here; the real plugin requests an ad over the network.
        /// </summary>
        public void LoadAd(AdRequest request) => Debug.Log("[AdMob] load " + text);
        public void Show() => Debug.Log("[AdMob] show " + text);
        public void Hide() => Debug.Log("[AdMob] hide " + text);
        public void Destroy() => Debug.Log("[AdMob] destroy " + text);
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Debug.Log("[AdMob] load interstitial " + adUnitId);
        public void Destroy() => Debug.Log("[AdMob] destroy interstitial " + adUnitId);

        /// <summary>
        /// This Show only logs and posts OnAdClosed through EngineHost.Post, even if LoadAd never
        /// ran; the real plugin raises it when the player dismisses a loaded ad.
        /// </summary>
        public void Show()
        {
            Debug.Log("[AdMob] show interstitial " + adUnitId);
            EngineHost.Post(() =>
            {
                Debug.Log("[AdMob] interstitial closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
