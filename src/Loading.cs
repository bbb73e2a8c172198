/*
 * Startup screen that logs in, initializes asset bundle paths, and then either downloads bundles
 * or goes straight to world selection. Start hides the progress bar, subscribes to login
 * completion, and requests login; completion starts the OnLoginCompleted coroutine. During a
 * download, progress drives the bar fill and each emitted count updates the counter label. Android
 * back quits the app from this screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Linq;

public class Loading : MonoBehaviour
{
    public Text loadingCounterText;

    public GameObject progressBarObject;

    public Image progressBar;

    private IDisposable escapeDisposable;

    private void Awake()
    {
        IObservable<Unit> escape;
        escapeDisposable = AndroidBackButtonUtil.BeginObserve(this, out escape);
        escape
            .Subscribe(_ =>
            {
                Application.Quit();
            })
            .AddTo(gameObject);
    }

    private void OnDestroy()
    {
        DisposableHelper.Dispose(ref escapeDisposable);
    }

    void Start()
    {
        progressBarObject.SetActive(false);

        LoginManager.Instance.OnCompletedAsObservable()
            .Subscribe(_ =>
            {
                StartCoroutine(OnLoginCompleted());
            })
            .AddTo(this);

        LoginManager.Instance.RequestLogin();
    }

    private IEnumerator OnLoginCompleted()
    {
        // AssetBundlePathを初期化する
        yield return AssetBundleLoader.InitializeAsync().ToYieldInstruction();

        if (LoginManager.Instance.ShouldDownloadAssetBundles)
        {
            DownloadAssetBundles();
        }
        else
        {
            ScreenManager.GotoSelectWorldScreen();
        }
    }

    private void UpdateCounter(int count, int maxCount)
    {
        // For example, after 2 of 6 bundles the label reads "[2/6]".
        loadingCounterText.text = string.Format("[{0}/{1}]", count, maxCount);
    }

    private void DownloadAssetBundles()
    {
        progressBarObject.SetActive(true);

        progressBar.fillAmount = 0f;

        // 必須アセット
        var assetList = new List<string> { "backgrounds", "collection", "stageimages", "voices" };

        // pack
        var packs = PackMetadataContainer.Load().packs;
        assetList.AddRange(packs.Select(pack => pack.Id.ToLower()));

        UpdateCounter(0, assetList.Count);

        var progress = new Progress<float>(x =>
        {
            progressBar.fillAmount = x;
        });

        // Each emitted count is shown against the full list length; the completion callback runs
        // only after every bundle succeeds.
        BundleDownloadRequest.DownloadAssetBundlesAsync(assetList.ToArray(), progress)
            .Subscribe(count => UpdateCounter(count, assetList.Count),
                       _ =>
                       {
                           // On any error the user gets a communication error, and its callback
                           // reruns the whole method, resetting the bar to 0 and the counter to 0
                           // of total.
                           NativeMessage.ShowCommunicationError(() =>
                           {
                               DownloadAssetBundles();
                           });
                       },
                       () =>
                       {
                           LoginManager.Instance.OnAssetBundlesDownloaded();
                           // After downloads are recorded, the screen waits half a second before
                           // leaving; the timer is tied to this object's lifetime.
                           Observable.Timer(TimeSpan.FromSeconds(0.5))
                               .Subscribe(_ =>
                               {
                                   ScreenManager.GotoSelectWorldScreen();
                               })
                               .AddTo(gameObject);
                       })
            .AddTo(gameObject);
    }
}
