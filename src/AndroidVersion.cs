/*
 * Walks the Java bridge from UnityPlayer's current activity to its PackageManager, asks it for
 * this package's PackageInfo with flags 0, then reads the versionCode field; each Java reference
 * is disposed by its own using block.
 */
using UnityEngine;

/// <summary>
/// Reads the installed package's versionCode through the Android Java bridge.
/// </summary>
public static class AndroidVersion
{
    public static int GetVersionCode()
    {
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
        using (var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", activity.Call<string>("getPackageName"), 0))
        {
            return packageInfo.Get<int>("versionCode");
        }
    }
}
