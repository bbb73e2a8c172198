/*
 * Sends the screen manager back one view on the first press of either this Button or the Android
 * back button, then stops listening.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;

public class BackButton : MonoBehaviour
{
    IDisposable backButtonDisposable;

    void Awake () {

        IObservable<Unit> backButton;
        backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out backButton);

        Observable.Merge(
                this.GetComponent<Button>().DelayOnClickAsObservable(),
                backButton)
            .Take(1)
            .Subscribe(_ =>
            {
                ScreenManager.Instance.GoToLastView();
            })
            .AddTo(gameObject);
    }

    /// <summary>
    /// Ends the back-button observation begun in Awake, which is not tied to the GameObject the way
    /// the merged subscription is.
    /// </summary>
    void OnDestroy()
    {
        DisposableHelper.Dispose(ref backButtonDisposable);
    }
}
