/*
 * Holds the last update moment and the consecutive and total login day counts. Awake loads them,
 * defaulting to null and zero, and Save writes them back on pause, on quit or when called
 * directly. Other code changes the values through the public setters; this class only loads and
 * stores them.
 */
using System;
using UnityEngine;
using UniRx;

public class LoginBonusData : SingletonMonoBehaviourFast<LoginBonusData>
{
    readonly string SAVE_PATH_LAST_UPDATED_AT = "last_updated_at";
    readonly string SAVE_PATH_CONSECUTIVE_LOGIN_DAYS = "consecutive_login_days";
    readonly string SAVE_PATH_TOTAL_LOGIN_DAYS = "total_login_days";

    public DateTime? LastUpdatedAt { get; set; }

    public int ConsecutiveLoginDays { get; set; }
    
    public int TotalLoginDays { get; set; }

    protected override void Awake()
    {
        // The moment is stored as the long from DateTime.ToBinary, which keeps its Kind when read
        // back with FromBinary.
        LastUpdatedAt = ES2.Exists(SAVE_PATH_LAST_UPDATED_AT) ? DateTime.FromBinary(ES2.Load<long>(SAVE_PATH_LAST_UPDATED_AT)) : (DateTime?)null;

        ConsecutiveLoginDays = ES2.Exists(SAVE_PATH_CONSECUTIVE_LOGIN_DAYS) ? ES2.Load<int>(SAVE_PATH_CONSECUTIVE_LOGIN_DAYS) : 0;

        TotalLoginDays = ES2.Exists(SAVE_PATH_TOTAL_LOGIN_DAYS) ? ES2.Load<int>(SAVE_PATH_TOTAL_LOGIN_DAYS) : 0;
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
        // A null moment deletes the stored key, so the next Awake loads null again instead of an
        // older saved value.
        if (LastUpdatedAt.HasValue)
            ES2.Save(LastUpdatedAt.Value.ToBinary(), SAVE_PATH_LAST_UPDATED_AT);
        else
            ES2.Delete(SAVE_PATH_LAST_UPDATED_AT);
        ES2.Save(ConsecutiveLoginDays, SAVE_PATH_CONSECUTIVE_LOGIN_DAYS);
        ES2.Save(TotalLoginDays, SAVE_PATH_TOTAL_LOGIN_DAYS);
    }
}
