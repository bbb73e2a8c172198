/*
 * Wraps AssetBundleManager coroutines as UniRx observables for stages, thumbnails, backgrounds,
 * collection images and voices. InitializeAsync sets the source address and waits for the manager
 * to initialize. Each loader loads one named asset from a fixed or pack-derived bundle, then emits
 * it once and completes, or reports an error.
 */
using System;
using UnityEngine;
using System.Collections;
using UniRx;

public static class AssetBundleLoader
{
	public static IObservable<Unit> InitializeAsync()
	{
		return Initialize().ToObservable();
	}

	public static IObservable<GameObject> LoadStageAsync(string packId, string assetName)
	{
		// Stage bundles are named by the lower-cased pack id.
		return Observable.FromCoroutine<GameObject>(observer => LoadAsset(observer, packId.ToLower(), assetName));
	}

	public static IObservable<Texture2D> LoadStageThumbnailAsync(string assetName)
	{
		return Observable.FromCoroutine<Texture2D>(observer => LoadAsset(observer, "stageimages", assetName));
	}

	public static IObservable<Texture2D> LoadBackgroundAsync(string assetName)
	{
		return Observable.FromCoroutine<Texture2D>(observer => LoadAsset(observer, "backgrounds", assetName));
	}

	public static IObservable<Texture2D> LoadCollectionImageAsync(string assetName)
	{
		return Observable.FromCoroutine<Texture2D>(observer => LoadAsset(observer, "collection", assetName));
	}

	public static IObservable<AudioClip> LoadVoiceAsync(string assetName)
	{
		return Observable.FromCoroutine<AudioClip>(observer => LoadAsset(observer, "voices", assetName));
	}

	static IEnumerator Initialize()
	{
        var url = "https://assets.example/";
		AssetBundles.AssetBundleManager.SetSourceAssetBundleURL(url);

		// The observable from InitializeAsync completes only after this initialization operation
		// finishes.
		yield return AssetBundles.AssetBundleManager.Initialize();
	}

	static IEnumerator LoadAsset<T>(IObserver<T> observer, string bundleName, string assetName) where T : UnityEngine.Object
	{
		// Assets load from the local download folder, not from the remote address set in
		// Initialize.
		AssetBundles.AssetBundleManager.BaseDownloadingURL = "file://" + BundleDownloadRequest.DownloadDirectory + "/";
		
		// The load is requested as UnityEngine.Object, so T is enforced only by the cast before
		// OnNext.
		AssetBundles.AssetBundleLoadAssetOperation request =
			AssetBundles.AssetBundleManager.LoadAssetAsync(bundleName, assetName, typeof(UnityEngine.Object));
		// A null operation is reported as an InvalidOperationException with no message, and
		// nothing is emitted.
		if (request == null) {
			observer.OnError(new System.InvalidOperationException());
			yield break;
		}
		
		yield return request;
		
		var asset = request.GetAsset<UnityEngine.Object>();
		// Unity's overloaded bool test also catches assets that were destroyed.
		if (!asset) {
			observer.OnError(new System.InvalidOperationException());
			yield break;
		}
		// Each subscriber receives exactly one value followed by completion.
		observer.OnNext((T)asset);
		observer.OnCompleted();
	}
}
