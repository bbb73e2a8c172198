// Stand-in for the AssetBundleManager sample: loads assets from downloaded bundle files (JSON lists of assets).
using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace AssetBundles
{
    public static class Utility
    {
        /// <summary>
        /// Fixed to Android in this stub; the sample's Utility answers the platform the game runs
        /// on or is built for.
        /// </summary>
        public static string GetPlatformName() => "Android";
    }

    public static class AssetBundleManager
    {
        public static string BaseDownloadingURL { get; set; } = "";

        public static void SetSourceAssetBundleURL(string url) => BaseDownloadingURL = url + Utility.GetPlatformName() + "/";

        // Bundles carry no manifest here, so there is nothing to fetch first.
        public static IEnumerator Initialize()
        {
            yield break;
        }

        /// <summary>
        /// The type argument is ignored in this stub, where the sample passes it on to the bundle's
        /// asset load.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundleName, string assetName, Type type) =>
            new AssetBundleLoadAssetOperation(BaseDownloadingURL + bundleName, assetName);
    }

    // Done one frame after it is first yielded; the asset is null if the bundle or the asset is missing.
    public class AssetBundleLoadAssetOperation : IEnumerator
    {
        readonly string url, assetName;
        UnityEngine.Object asset;
        bool done;

        internal AssetBundleLoadAssetOperation(string url, string assetName)
        {
            this.url = url;
            this.assetName = assetName;
        }

        public object Current => null;

        public bool MoveNext()
        {
            if (done)
            {
                return false;
            }
            asset = Load();
            done = true;
            return true;
        }

        public void Reset()
        {
        }

        public T GetAsset<T>() where T : UnityEngine.Object => asset as T;

        UnityEngine.Object Load()
        {
            var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (var e in doc.RootElement.EnumerateArray())
                    {
                        var name = e.GetProperty("name").GetString();
                        if (!string.Equals(name, assetName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        if (e.TryGetProperty("prefab", out var prefab))
                        {
                            return PrefabLoader.FromJson(prefab.GetRawText(), typeof(GameObject), name);
                        }
                        var art = typeof(UnityEngine.Object).Assembly.GetType("UnityEngine." + e.GetProperty("art").GetString());
                        return PrefabLoader.Placeholder(art, name);
                    }
                }
                Debug.LogError("[AssetBundles] no asset " + assetName + " in " + path);
            }
            catch (Exception ex) when (ex is IOException || ex is JsonException || ex is UnauthorizedAccessException)
            {
                Debug.LogError("[AssetBundles] cannot read " + path + ": " + ex.Message);
            }
            return null;
        }
    }
}
