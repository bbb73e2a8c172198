/*
 * Help popup loaded from Resources. The close button or the Android back button destroys it, and
 * Take(1) makes that close run once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class HelpPopup : MonoBehaviour {
    public Button closeButton;
    IDisposable backButtonDisposable;

    public static HelpPopup Create() {
        HelpPopup prefab = Resources.Load<HelpPopup>("Popups/HelpPopup");
        return Instantiate<HelpPopup>(prefab);
    }

    void Awake() {
        IObservable<Unit> backButtonClick;
        backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out backButtonClick);
        Observable.Merge(closeButton.DelayOnClickAsObservable(),
                         backButtonClick)
                  .Take(1)
                  .SubscribeWithState(this, (_, self) => self.Close())
                  .AddTo(gameObject);
    }

    void OnDestroy() {
        // Disposing here ends the back-button observation even when the popup is destroyed some
        // other way.
        DisposableHelper.Dispose(ref backButtonDisposable);
    }

    void Close() {
        Destroy(gameObject);
    }
}
