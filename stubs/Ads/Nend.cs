// Stand-in for the nend plugin: interstitials load and report shown; the banner component shows and hides.
using System;
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public enum NendAdInterstitialShowResult { AdShowSuccess }

    public class NendAdInterstitialShowEventArgs : EventArgs
    {
        public NendAdInterstitialShowResult ShowResult;
    }

    public class NendAdInterstitialClickEventArgs : EventArgs
    {
    }

    public class NendAdInterstitial
    {
        public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();
        public event EventHandler<NendAdInterstitialShowEventArgs> AdShown;
        // Raised only by a player's tap on the ad, which a headless run never makes.
        public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;

        public void Load(string apiKey, string spotId) => Debug.Log("[nend] load interstitial " + spotId);

        public void Show(string spotId)
        {
            Debug.Log("[nend] show interstitial " + spotId);
            EngineHost.Post(() => AdShown?.Invoke(this, new NendAdInterstitialShowEventArgs()));
        }
    }

    public class NendAdBanner : MonoBehaviour
    {
        public void Show() => Debug.Log("[nend] show banner " + name);
        public void Hide() => Debug.Log("[nend] hide banner " + name);
    }
}
