/*
 * Fetches login metadata for the installed version code, then either shows a maintenance notice,
 * forces a store update, or starts the game. RequestLogin drives the whole flow and calls itself
 * again when a maintenance or communication error dialog is closed. Completion is signalled
 * through an AsyncSubject, so subscribers that arrive later still receive the value.
 * ShouldDownloadAssetBundles compares the fetched data revision with the one saved in PlayerPrefs,
 * and OnAssetBundlesDownloaded saves the new revision.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UniRx;

public class LoginManager : SingletonMonoBehaviourFast<LoginManager>
{
    /// <summary>
    /// Set from the metadata during RequestLogin and zero until then.
    /// </summary>
    int downloadedDataRevision;

    public static int LocalDataRevision
    {
        get
        {
            // Returns 0 when nothing has been saved; the setter saves to disk immediately.
            return PlayerPrefs.GetInt("DataRevision", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DataRevision", value);
            PlayerPrefs.Save();
        }
    }

    public bool ShouldDownloadAssetBundles
    {
        get
        {
            // For example, a server revision of 5 against a stored 3 gives true, and equal values
            // give false.
            return this.downloadedDataRevision > LoginManager.LocalDataRevision;
        }
    }

    AsyncSubject<Unit> onCompletedSubject = new AsyncSubject<Unit>();

    public IObservable<Unit> OnCompletedAsObservable()
    {
        return onCompletedSubject.AsObservable();
    }


    public void OnAssetBundlesDownloaded()
    {
        // Only moves the stored revision forward, so a smaller fetched value never lowers it.
        if (this.downloadedDataRevision > LoginManager.LocalDataRevision)
        {
            LoginManager.LocalDataRevision = this.downloadedDataRevision;
        }
    }

    public void RequestLogin()
    {
        string url = string.Format("https://metadata.example/data?name={0}&ver={1}", GetMetadataName(), GetMetadataVersion());
        Debug.Log("metadata url=" + url);
        var request = UnityWebRequest.Get(url);
        request.SendAsync().ContinueWith(req =>
        {
            // Network errors and any status other than 200 become an error, which goes to the
            // error handler below and its retry dialog.
            if (req.isError || req.responseCode != 200)
            {
                return Observable.Throw<UnityWebRequest>(new InvalidOperationException());
            }

            return Observable.Return(req);
        }).Subscribe(req =>
        {
            var json = req.downloadHandler.text;

            var metadata = JsonUtility.FromJson<Metadata>(json);

            var isMaintenance = bool.Parse(metadata.maintenance);
            if (isMaintenance)
            {
                NativeMessage.Show("メンテナンスのお知らせ", "ただいまメンテナンス中です。申し訳ありませんが、少し時間を置いて再度プレイしてください。", () =>
                {
                    // Closing the maintenance dialog starts a fresh request.
                    this.RequestLogin();
                });
                return;
            }
            // For example, an installed version code of 12 against a min_version_code of 15 sends
            // the user to the store, while 15 or higher continues.
            var isUpdated = AndroidVersion.GetVersionCode() >= int.Parse(metadata.min_version_code);
            if (!isUpdated)
            {
                RedirectToStore();
                return;
            }
            this.downloadedDataRevision = int.Parse(metadata.data_revision);

            // 広告方針読込
            PlayerPrefsAdControl.SetBannerProportion(metadata.ad_banner);
            PlayerPrefsAdControl.SetRectangleProportion(metadata.ad_rectangle);
            PlayerPrefsAdControl.SetInterstitialProportion(metadata.ad_interstitial);
            PlayerPrefsAdControl.SetVideoProportion(metadata.ad_video);
            // Saves the ad proportions written above in a single flush.
            PlayerPrefs.Save();

            // ゲーム開始
            onCompletedSubject.OnNext(Unit.Default);
            // Completing the subject makes the single value available to current and later
            // subscribers.
            onCompletedSubject.OnCompleted();
        }, er =>
        {
            NativeMessage.ShowCommunicationError(() =>
            {
                this.RequestLogin();
            });
        });
    }

    /// <summary>
    /// Shows the update-required dialog and opens the rating page when it closes, without retrying
    /// login.
    /// </summary>
    static void RedirectToStore()
    {
        // アップデートのお知らせ
        NativeMessage.ShowInvalidVersion(() =>
        {
            AndroidNativeUtility.RedirectToGooglePlayRatingPage(NativeMessage.GOOGLE_RATING_PAGE);
        });
    }

    static string GetMetadataName()
    {
        var metaName = "korokorogudetama";

        metaName += "_android";

        return metaName;
    }

    /// <summary>
    /// The same version code is sent as the ver parameter and compared against min_version_code.
    /// </summary>
    static string GetMetadataVersion()
    {
        return AndroidVersion.GetVersionCode().ToString();
    }

    /// <summary>
    /// JsonUtility fills these public fields by name from the response, and every value arrives as
    /// a string to be parsed by the caller.
    /// </summary>
    [Serializable]
    public class Metadata
    {
        public string maintenance;
        public string min_version_code;
        public string data_revision;
        public string ad_banner;
        public string ad_rectangle;
        public string ad_interstitial;
        public string ad_video;
    }
}
