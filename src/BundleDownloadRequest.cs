/*
 * Downloads a list of asset bundles one at a time from a platform-specific base URL and writes
 * each one to a Downloads folder under persistent data. RequestAsync gives a deferred observable
 * for each download, Concat runs them in order, and the result emits a running 1-based count as
 * each file is saved to disk. The optional progress object is shared by all downloads.
 */
using System;
using System.IO;
using System.Linq;
using UniRx;

public static class BundleDownloadRequest
{
    public static string DownloadDirectory
    {
        get
        {
            // Downloaded files are written here, one file per asset name.
            return Path.Combine(UnityEngine.Application.persistentDataPath, "Downloads");
        }
    }

    static string BaseUrl
    {
        get
        {
            // The base URL ends in a slash, so asset names are appended to it directly.
            return "https://bundles.example/" + AssetBundles.Utility.GetPlatformName() + "/";
        }
    }

    public static IObservable<int> DownloadAssetBundlesAsync(
        string[] assetNames,
        Progress<float> progress = null
    )
    {
        // Select is lazy, so no request starts until the returned observable is subscribed.
        var downloadRequests = assetNames.Select(x => RequestAsync(BaseUrl + x, progress));
        var counter = Observable.Range(1, assetNames.Length);

        // Concat starts each download only after the previous one completes, and the zip pairs the
        // nth bytes with the nth asset name and count; for example, names a and b emit 1 after a
        // is written, then 2.
        return downloadRequests
            .Concat()
            .ZipIntoTuple(assetNames.ToObservable(), counter)
            .Select(tuple =>
            {
                var bytes = tuple.Item1;
                var assetName = tuple.Item2;
                var count = tuple.Item3;
                // The folder is checked for every file and created on the first write if it is
                // missing.
                if (!Directory.Exists(BundleDownloadRequest.DownloadDirectory))
                {
                    Directory.CreateDirectory(BundleDownloadRequest.DownloadDirectory);
                }

                var dataFilePath = Path.Combine(BundleDownloadRequest.DownloadDirectory, assetName);
                // Overwrites any existing file with the same name.
                File.WriteAllBytes(dataFilePath, bytes);
                return count;
            });
    }

    static IObservable<byte[]> RequestAsync(string url, Progress<float> progress = null)
    {
        // Create defers the work, so the progress reset and the timestamped URL happen at
        // subscription time.
        return Observable.Create<byte[]>(observer =>
        {
            if (progress != null)
            {
                progress.Report(0);
            }

            // The tick value makes each request URL unique, so cached responses are not reused.
            url = url + "?time=" + DateTime.Now.Ticks;
            return ObservableWWW.GetAndGetBytes(url, null, progress).SubscribeWithState(
                observer, (x, obs) =>
                {
                    obs.OnNext(x);
                }, (e, obs) =>
                {
                    obs.OnError(e);
                }, obs =>
                {
                    obs.OnCompleted();
                });
        });
    }
}
