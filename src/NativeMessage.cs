/*
 * Wraps native Android dialogs that show fixed text and call back when the user closes them. Every
 * message overload ends in Show with subject, body and callback, which adds the callback to the
 * popup's OnComplete event.
 */
using System;
using UnityEngine;

public class NativeMessage
{
    /// <summary>
    /// Supplies a do-nothing callback for callers that need no notification.
    /// </summary>
    public static void Show(string subject, string body)
    {
        Show(subject, body, () =>
        {
        });
    }

	public static void Show(string subject, string body, Action onComplete)
    {
        var androidPopup = AndroidMessage.Create(subject, body);
        androidPopup.OnComplete += onComplete;
    }

    public static void ShowInvalidVersion(Action onComplete)
    {
        // A null callback is replaced with a do-nothing action before it reaches Show.
        NativeMessage.Show("アップデートのお知らせ", "新機能をお楽しみいただくために最新バージョンへのアップデートが必要です。", onComplete ?? (() => { }));
    }

    public static void ShowCommunicationError(Action onMessageClose)
    {
        NativeMessage.Show("エラー", "通信に失敗しました。", onMessageClose ?? (() => { }));
    }

    public static void ShowRateUsPopUp(Action<AndroidDialogResult> onComplete)
    {
        // The title, message, rating page and three button labels go to AndroidRateUsPopUp, and
        // the chosen result arrives through ActionComplete.
        var dialog = AndroidRateUsPopUp.Create("楽しんでくれてるかな？",
                                               "よければ、レビューをお願いします♪",
                                               GOOGLE_RATING_PAGE,
                                               "楽しい！",
                                               "後で書くよ！",
                                               "普通です"
                                              );
        dialog.ActionComplete += onComplete;
    }

    public const string GOOGLE_RATING_PAGE = "https://play.google.com/store/apps/details?id=com.torlenor.miveno.korokorogudetama.app";
}
