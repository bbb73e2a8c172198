/*
 * Loads a nend interstitial in Start and shows it on request through the shared NendAdInterstitial
 * instance. Its handlers are attached in OnEnable and detached in OnDisable, so they only react
 * while this component is enabled.
 */
using UnityEngine;
using NendUnityPlugin.AD;
using System;

public class NendInterstitial : MonoBehaviour, IInterstitial
{
    private const string API_KEY = "YOUR_NEND_API_KEY";
    private const string SPOT_ID = "YOUR_NEND_SPOT_ID";

    void Start()
    {
        NendAdInterstitial.Instance.Load(API_KEY, SPOT_ID);
    }

    void OnEnable()
    {
        NendAdInterstitial.Instance.AdShown += OnShowInterstitialAd;
        NendAdInterstitial.Instance.AdClicked += OnClickInterstitialAd;
    }

    void OnDisable()
    {
        NendAdInterstitial.Instance.AdShown -= OnShowInterstitialAd;
        NendAdInterstitial.Instance.AdClicked -= OnClickInterstitialAd;
    }

    public void Show ()
    {
        // Uses the same SPOT_ID that Start loaded.
        NendAdInterstitial.Instance.Show(SPOT_ID);
    }

    public void OnClickInterstitialAd(object sender, NendAdInterstitialClickEventArgs args)
    {
        Debug.Log("Receive Click Event");
        if (OnDidClose != null)
        {
            OnDidClose(this, EventArgs.Empty);
        }
    }

    public void OnShowInterstitialAd(object sender, NendAdInterstitialShowEventArgs args)
    {
        Debug.Log("Receive Show Event: " + args.ShowResult);

        // インタースティシャル広告を見たらコインがもらえる
        if (args.ShowResult == NendAdInterstitialShowResult.AdShowSuccess)
        {
            // Only a successful show grants the coin; other ShowResult values are just logged.
            UserCoinData.Instance.GainOneCoin();
        }
    }

    public event EventHandler<EventArgs> OnDidClose;
}
