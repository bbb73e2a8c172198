/*
 * Schedules Android local notifications whenever the app is paused, and cancels all pending ones
 * at start and on resume. On pause it first adds a lives-full notice if lives are short, then five
 * reminders at fixed delays. Outside the editor, each scheduled notification gets a fresh id.
 */
using UnityEngine;

public class NotificationRegistration : MonoBehaviour
{
    const string TITLE = "ころころぐでたま";
    const string NOTIFICATION_24_HOURS = "デイリーボーナスがもらえるよ！";
    const string NOTIFICATION_3_DAYS = "ぐでたまと遊ぼう！";
    const string NOTIFICATION_7_DAYS = "ぐでたまで脳トレしてみる？";
    const string NOTIFICATION_14_DAYS = "ぐでたまを集めてみる？";
    const string NOTIFICATION_30_DAYS = "ころころぐでたま遊んでね！";
    const string NOTIFICATION_FULL_LIFE = "ライフが全回復しました！";

    void Start()
    {
        if (Application.isEditor)
        {
            return;
        }
        CancelAll();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            OnPause();
        }
        else
        {
            OnUnpause();
        }
    }

    void OnPause()
    {
        SetLocalForLifeData();

        // Delays are in seconds: 24 * 60 * 60 = 86400 for one day, up to 30 days = 2592000, well
        // inside int range.
        ScheduleLocalNotification(TITLE, NOTIFICATION_24_HOURS, 24 * 60 * 60);
        ScheduleLocalNotification(TITLE, NOTIFICATION_3_DAYS, 3 * 24 * 60 * 60);
        ScheduleLocalNotification(TITLE, NOTIFICATION_7_DAYS, 7 * 24 * 60 * 60);
        ScheduleLocalNotification(TITLE, NOTIFICATION_14_DAYS, 14 * 24 * 60 * 60);
        ScheduleLocalNotification(TITLE, NOTIFICATION_30_DAYS, 30 * 24 * 60 * 60);
    }

    void OnUnpause()
    {
        CancelAll();
    }

    void ScheduleLocalNotification(string title, string message, int seconds)
    {
        // Every Android call returns early in the editor.
        if (Application.isEditor)
        {
            return;
        }

        var notification = new AndroidNotificationBuilder(
            SA.Common.Util.IdFactory.NextId,
            title,
            message,
            seconds
        );
        SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(notification);
    }

    void CancelAll()
    {
        if (Application.isEditor)
        {
            return;
        }
        SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
    }

    void SetLocalForLifeData()
    {
        if (Application.isEditor)
        {
            return;
        }

        // Only scheduled when lives are short; the remaining full-recovery time is truncated to
        // whole seconds, so 90.7 s becomes 90.
        if (LifeData.Instance.LifeDifference() > 0)
        {
            var leftTime = LifeData.Instance.RecoveryAllLifeTimeLeft();
            ScheduleLocalNotification(TITLE, NOTIFICATION_FULL_LIFE, (int)leftTime.TotalSeconds);
        }
    }

}
