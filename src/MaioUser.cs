/*
 * Drives maio rewarded video through static calls. Start starts the SDK and hooks its finish and
 * close events; Show stores the caller's two callbacks in static fields, mutes audio and plays the
 * video, and the event handlers later restore audio on finish and invoke the stored callbacks.
 */
using System;
using UniRx;
using UnityEngine;

public class MaioUser : MonoBehaviour
{
    private static readonly string mediaId = "YOUR_MAIO_MEDIA_ID";

    /// <summary>
    /// Set by each Show and never cleared, so they stay in place until the next Show replaces them.
    /// </summary>
    private static Action OnCompleted;
    private static Action OnClosed;

    void Start()
    {
        Maio.Start(mediaId);

        // 動画再生完了時に呼ばれるデリゲートを登録
        Maio.OnFinishedAd += (zoneId, playTime, skipped, rewardParam) => 
        {
            // スレッド問題への対応                                                                                          
            Observable.NextFrame(FrameCountType.Update).
                Subscribe(_ => {
                    AudioManager.Instance.PlayOrMute(true);

                    if (OnCompleted != null)
                        OnCompleted();
                });
        };

        // 広告が消された際に呼ばれるデリゲート
        Maio.OnClosedAd += (zoneId) => 
        {
            // スレッド問題への対応
            Observable.NextFrame(FrameCountType.Update).
                Subscribe(_ => {
                    if (OnClosed != null)
                        OnClosed();
                });
        };
    }

    public static void Show(Action OnVideoCompleted, Action OnVideoClosed)
    {
        OnCompleted = OnVideoCompleted;
        OnClosed = OnVideoClosed;

        AudioManager.Instance.PlayOrMute(false);
        // 準備できていたら動画再生
        Maio.Show();
    }

    /// <summary>
    /// 動画が再生可能かどうか
    /// </summary>
    /// <returns></returns>
    public static bool CanShow()
    {
        return Maio.CanShow();
    }
}
