/*
 * Keeps a capped life count and refills one life per 15 minutes of wall-clock time while below the
 * cap, publishing lives, cap and time to the next life as reactive properties. Awake loads saved
 * values, defaulting to a cap of 5 and a full count, then RecoveryLife credits lives earned while
 * the app was closed. Update runs the live countdown from startCountDateTime, which ConsumeOneLife
 * starts and which is cleared once lives reach the cap. Save writes the state on pause or quit.
 */
using System;
using UnityEngine;
using UniRx;

public class LifeData : SingletonMonoBehaviourFast<LifeData>
{
    /// <summary>
    /// Sets both recoveryTime and the seconds per life in RecoveryLife, so changing it keeps the
    /// two in step.
    /// </summary>
    static readonly int RECOVERY_MINUTES = 15;

    // ライフ回復の時間
    static readonly TimeSpan recoveryTime = new TimeSpan(0, RECOVERY_MINUTES, 0);

    // ライフ回復計測開始
    DateTime? startCountDateTime;

    // ライフの最大値
    public IntReactiveProperty MaxLife { get; private set; }

    public IntReactiveProperty NumberOfLife { get; private set; }

    // 回復までの時間
    public ReactiveProperty<TimeSpan> RecoveryTimeLeft { get; private set; }

    readonly string SAVE_PATH_MAX_LIFE = "max_life";
    readonly string SAVE_PATH_NUMBER_OF_LIFE = "number_of_life";
    readonly string SAVE_PATH_START_COUNT_TIME = "start_count_time";

    protected override void Awake()
    {
        var maxLife = ES2.Exists(SAVE_PATH_MAX_LIFE) ? ES2.Load<int>(SAVE_PATH_MAX_LIFE) : 5;
        var numberOfLife = ES2.Exists(SAVE_PATH_NUMBER_OF_LIFE) ? ES2.Load<int>(SAVE_PATH_NUMBER_OF_LIFE) : maxLife;
        startCountDateTime = ES2.Exists(SAVE_PATH_START_COUNT_TIME) ? DateTime.FromBinary(ES2.Load<Int64>(SAVE_PATH_START_COUNT_TIME)): (DateTime?)null;

        MaxLife = new IntReactiveProperty(maxLife);
        NumberOfLife = new IntReactiveProperty(numberOfLife);
        RecoveryTimeLeft = new ReactiveProperty<TimeSpan>(TimeSpan.Zero);
        RecoveryLife();
    }

    void Update()
    {
        // ライフ満タンなら回復しない。
        if (NumberOfLife.Value >= MaxLife.Value)
            return;

        // 経過時間（nullの場合は経過時間が0）
        var elapsedTime = startCountDateTime == null ? TimeSpan.Zero : DateTime.Now - startCountDateTime.Value;

        // With no start moment this stays at the full 15 minutes and no life is added.
        RecoveryTimeLeft.Value= recoveryTime - elapsedTime;

        // 計測経過時間が回復時間に達したら
        if (RecoveryTimeLeft.Value.TotalSeconds <= 0) {
            // ライフの数を増やす
            NumberOfLife.Value += 1;
            // ライフの最大値未満なら計測を開始する
            if (NumberOfLife.Value < MaxLife.Value) {
                // The next countdown starts from now, not from the moment the last one was due.
                startCountDateTime = DateTime.Now;
            } else { //ライフの最大値以上あれば計測を終了する
                startCountDateTime = null;
                RecoveryTimeLeft.Value= TimeSpan.Zero;
            }
        }
    }

    public void ConsumeOneLife()
    {
        NumberOfLife.Value -= 1;
        // ライフを減らしたら計測を行っていなければ開始する
        if (startCountDateTime == null)
            startCountDateTime = DateTime.Now;
    }

    public void GainLifes(int numberOfGainLife)
    {
        // Not capped, so lives can exceed MaxLife; Update then stops refilling and the timer ends.
        NumberOfLife.Value += numberOfGainLife;
        // Reaching the cap stops the countdown; below the cap a running countdown keeps its start.
        if (NumberOfLife.Value >= MaxLife.Value)
            startCountDateTime = null;
    }

    public bool HaveMoreThanZeroLife()
    {
        return NumberOfLife.Value > 0;
    }

    /// <summary>
    /// 最大ライフと残りのライフの差
    /// </summary>
    /// <returns></returns>
    public int LifeDifference()
    {
        // Negative when lives exceed MaxLife, as can happen after GainLifes.
        return LifeData.Instance.MaxLife.Value - LifeData.Instance.NumberOfLife.Value;
    }

    /// <summary>
    /// ライフが最大かの判定
    /// </summary>
    /// <returns></returns>
    public bool IsLifeMax()
    {
        return LifeData.Instance.NumberOfLife.Value == LifeData.Instance.MaxLife.Value;
    }

    /// <summary>
    /// ライフ全回復までの時間を返す
    /// </summary>
    /// <returns></returns>
    public TimeSpan RecoveryAllLifeTimeLeft()
    {
        var recoveryLeftTime = LifeData.Instance.RecoveryTimeLeft.Value;

        // 残りのライフ回復に要する時間を足す
        for (int i = 1; i < LifeData.Instance.LifeDifference(); i++) {
            recoveryLeftTime += recoveryTime;
        }

        return recoveryLeftTime;
    }


    /// <summary>
    /// アプリがサスペンドになった場合にセーブを行う
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            Save();
    }

    /// <summary>
    /// アプリケーション終了時にセーブを行う
    /// </summary>
    void OnApplicationQuit()
    {
        Save();
    }

    /// <summary>
    /// データをセーブする
    /// </summary>
    public void Save()
    {
        ES2.Save(MaxLife.Value, SAVE_PATH_MAX_LIFE);
        ES2.Save(NumberOfLife.Value, SAVE_PATH_NUMBER_OF_LIFE);
        // Without a running countdown no start time is written.
        if (startCountDateTime.HasValue)
            ES2.Save(startCountDateTime.Value.ToBinary(), SAVE_PATH_START_COUNT_TIME);
    }

    /// <summary>
    /// 経過時間分ライフを回復させる
    /// </summary>
    void RecoveryLife()
    {
        if (startCountDateTime == null)
            return;

        TimeSpan timeSinceCountStart = DateTime.Now - startCountDateTime.Value;
        // Counts the whole recovery periods since the start: 40 minutes gives 2400 / 900 = 2.67,
        // floored to 2.
        int recoveryLifeNumber = (int)Math.Floor(timeSinceCountStart.TotalSeconds / (RECOVERY_MINUTES*60));
        for (int i = 0; i < recoveryLifeNumber; i++) {
            // Each credit stops at the cap, so surplus periods add nothing.
            if (NumberOfLife.Value < MaxLife.Value)
                NumberOfLife.Value += 1;
        }

        // Below the cap, the start moves forward only by the credited periods, which keeps the
        // partial one. In the 40-minute example it moves 30 minutes, leaving 10 minutes elapsed
        // and 5 to go.
        if (NumberOfLife.Value >= MaxLife.Value)
            startCountDateTime = null;
        else
            startCountDateTime = startCountDateTime.Value.AddSeconds((double)recoveryLifeNumber * RECOVERY_MINUTES * 60);
    }
}
