/*
 * Shows a message with OK and close buttons. Close or the Android back button destroys the popup,
 * while OK only emits to subscribers of ObserveOKClick and leaves the popup in place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ConfirmPopup : MonoBehaviour {
    public Text message;
    public Button okButton;
    public Button closeButton;
    IObservable<Unit> okClick;
    IObservable<Unit> closeClick;
    IDisposable backButtonDisposable;

    public IObservable<Unit> ObserveOKClick() {
        // Caching the Shared observable means Awake's close handler and every outside subscriber
        // share one click subscription per button.
        return okClick ?? (okClick = okButton.DelayOnClickAsObservable().Share());
    }

    public IObservable<Unit> ObserveCloseClick() {
        return closeClick ?? (closeClick = closeButton.DelayOnClickAsObservable().Share());
    }

    public static ConfirmPopup Create(string message) {
        ConfirmPopup prefab = Resources.Load<ConfirmPopup>("Popups/ConfirmPopup");
        ConfirmPopup instance = Instantiate<ConfirmPopup>(prefab);
        instance.message.text = message;

        return instance;
    }

    void Awake() {
        IObservable<Unit> backButtonClick;
        backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out backButtonClick);
        // Take(1) makes Close run once even if the close click and the back button both fire.
        Observable.Merge(ObserveCloseClick(),
                         backButtonClick)
                  .Take(1)
                  .SubscribeWithState(this, (_, self) => self.Close())
                  .AddTo(gameObject);
    }

    void OnDestroy() {
        // Ends the back-button observation begun in Awake.
        DisposableHelper.Dispose(ref backButtonDisposable);
    }

    void Close() {
        Destroy(gameObject);
    }
}
