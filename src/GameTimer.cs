/*
 * Counts down a set number of minutes from a start moment set by ResetTimer and publishes the
 * remaining time each frame through TimeLeft. The start moment is stored under saveKey when the
 * app pauses or quits, so the countdown resumes after a restart. Awake must run first, because it
 * picks the duration and reloads the start.
 */
using System;
using UniRx;
using UnityEngine;

public class GameTimer : MonoBehaviour
{
    [SerializeField] int dueMinutes;
    [SerializeField] int dueMinutesForAndroid;
    [SerializeField] string saveKey;

    // ゲーム開始からのタイマー
    TimeSpan fullTimeSpan;
    // ゲーム開始した日
    DateTime? startDateTime;

    public ReactiveProperty<TimeSpan> TimeLeft
        = new ReactiveProperty<TimeSpan>(TimeSpan.Zero);

    public bool IsTimerExpired
    {
        // True whenever no start moment is held: before the first ResetTimer when nothing was
        // saved, and after the countdown reaches zero.
        get { return startDateTime == null; }
    }

    void Awake()
    {
        // iPhone builds use dueMinutes; every other platform uses dueMinutesForAndroid.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            fullTimeSpan = new TimeSpan(0, dueMinutes, 0);
        } else {
            fullTimeSpan = new TimeSpan(0, dueMinutesForAndroid, 0);
        }
        startDateTime = LoadStartTime(saveKey);
    }

    void Update()
    {
        UpdateTimeLeft();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) {
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void UpdateTimeLeft()
    {
        // 経過時間（nullの場合は経過時間が0）
        var elapsedTime = startDateTime == null ? TimeSpan.Zero : DateTime.Now - startDateTime.Value;

        // 初期値 - 経過時間
        TimeLeft.Value = fullTimeSpan - elapsedTime;

        // 計測終了
        if (TimeLeft.Value.TotalSeconds <= 0) {
            // Clearing the start makes IsTimerExpired true. Later frames then report the full
            // duration, since elapsed time counts as zero without a start.
            startDateTime = null;
            TimeLeft.Value = TimeSpan.Zero;
        }
    }

    public void ResetTimer()
    {
        startDateTime = DateTime.Now;
    }

    DateTime? LoadStartTime(string key)
    {
        return ES2.Exists(key) ? DateTime.FromBinary(ES2.Load<long>(key)) : (DateTime?)null;
    }

    void Save()
    {
        if (startDateTime.HasValue) {
            ES2.Save(startDateTime.Value.ToBinary(), saveKey);
        }
    }
}
