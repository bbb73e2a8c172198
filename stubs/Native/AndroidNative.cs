// Stand-in for the Android Native plugin (Stan's Assets): native dialogs through the engine host, local notifications, share and store redirect, logged.
using System;
using UnityEngine;

public class AndroidMessage
{
    public event Action OnComplete;

    public static AndroidMessage Create(string title, string message)
    {
        var dialog = new AndroidMessage();
        EngineHost.ShowDialog(title, message, new[] { "OK" }, _ => dialog.OnComplete?.Invoke());
        return dialog;
    }
}

public enum AndroidDialogResult { POSITIVE, NEUTRAL, NEGATIVE }

public class AndroidRateUsPopUp
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        var popup = new AndroidRateUsPopUp();
        EngineHost.ShowDialog(title, message, new[] { yes, later, no }, answer =>
        {
            var result = (AndroidDialogResult)answer;
            if (result == AndroidDialogResult.POSITIVE) AndroidNativeUtility.RedirectToGooglePlayRatingPage(url);
            popup.ActionComplete?.Invoke(result);
        });
        return popup;
    }
}

public class AndroidNotificationBuilder
{
    internal readonly int id, seconds;
    internal readonly string title, message;

    public AndroidNotificationBuilder(int id, string title, string message, int seconds) { this.id = id; this.title = title; this.message = message; this.seconds = seconds; }
}

public class AndroidNotificationManager
{
    /// <summary>
    /// Only logs, as does the cancel below; the plugin schedules and cancels Android local
    /// notifications.
    /// </summary>
    public void ScheduleLocalNotification(AndroidNotificationBuilder n) => Debug.Log($"[Notifications] schedule #{n.id} in {n.seconds} s: {n.title} / {n.message}");
    public void CancelAllLocalNotifications() => Debug.Log("[Notifications] cancel all");
}

public static class AndroidSocialGate
{
    /// <summary>
    /// Only logs; the plugin opens Android's share chooser.
    /// </summary>
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern) =>
        Debug.Log($"[Share] to '{packageNamePattern}': {message}" + (texture != null ? $" with image {texture.width}x{texture.height}" : ""));
}

public static class AndroidNativeUtility
{
    /// <summary>
    /// Only logs the address; the plugin opens the store page.
    /// </summary>
    public static void RedirectToGooglePlayRatingPage(string url) => Debug.Log("[Store] open " + url);
}
