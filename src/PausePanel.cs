/*
 * Pause overlay. Show activates it with the stage title and wires close and Android back to Hide,
 * keeping those subscriptions in showDisposable until Hide or destruction. Retry asks for
 * confirmation when lives remain and otherwise opens the life shortage popup. Exit hands off to
 * GUIController and the shop button opens the life shop. The pause rectangle banner is toggled
 * around each popup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PausePanel : MonoBehaviour {
    public Text title;
    public Button retryButton;
    public Button exitButton;
    public Button closeButton;
    public Button shopLifeButton;

    IDisposable showDisposable;

    public void Show(string packId, string stageId) {
        if (BannerSwitcher.Instance) {
            BannerSwitcher.Instance.Hide();
        }

        gameObject.SetActive(true);
        title.text = StageString.StageName(packId, stageId);

        IObservable<Unit> backButtonClick;
        var backButtonObservation = AndroidBackButtonUtil.BeginObserve(this, out backButtonClick);
        var closeSubscription = Observable.Merge(closeButton.DelayOnClickAsObservable(),
            backButtonClick)
            .Take(1)
            .SubscribeWithState(this, (_, self) => self.Hide());

        // Bundled so that Hide or OnDestroy can end both the back observation and the close
        // subscription with one dispose.
        showDisposable = StableCompositeDisposable.Create(backButtonObservation, closeSubscription);
    }

    public void Hide() {
        gameObject.SetActive(false);
        RectangleBannerSwitcher.HideOnPause();
        DisposableHelper.Dispose(ref showDisposable);
    }

    /// <summary>
    /// Runs on each activation, including the SetActive(true) in Show, so every pause shows the
    /// interstitial and the banner.
    /// </summary>
    void OnEnable() {
        InterstitialSwitcher.Show("pause");
        RectangleBannerSwitcher.ShowOnPause();
    }

    void Awake() {
        retryButton.DelayOnClickAsObservable().Subscribe(_ => {
            if (LifeData.Instance.HaveMoreThanZeroLife()) {
                // The banner is hidden while a popup covers the panel and restored when that popup
                // is confirmed or closed.
                RectangleBannerSwitcher.HideOnPause();
                var popup = ConfirmPopup.Create("リトライには\nライフを1消費します。\nよろしいですか？");
                popup.ObserveOKClick().Subscribe(__ => {
                    RectangleBannerSwitcher.ShowOnPause();
                    Hide();
                    GUIController.Instance.OnRetryButtonClicked();
                    // ConfirmPopup does not destroy itself on OK, so it is destroyed here after
                    // the retry starts.
                    Destroy(popup.gameObject);
                });
                popup.ObserveCloseClick().Subscribe(__ => {
                    RectangleBannerSwitcher.ShowOnPause();
                });
            } else {
                RectangleBannerSwitcher.HideOnPause();

                var popup = LifeShortagePopup.Create().GetComponent<LifeShortagePopup>();
                popup.ObserveCloseClick().Subscribe(x => {
                    RectangleBannerSwitcher.ShowOnPause();
                }).AddTo(this);
            }
        }).AddTo(this);

        exitButton.DelayOnClickAsObservable().Subscribe(_ => {
            Hide();
            GUIController.Instance.OnExitButtonClicked();
        }).AddTo(this);

        shopLifeButton.DelayOnClickAsObservable().Subscribe(_ => {
            RectangleBannerSwitcher.HideOnPause();
            ShopLife.Create(() => {
                RectangleBannerSwitcher.ShowOnPause();
            });
        });
    }

    void OnDestroy() {
        DisposableHelper.Dispose(ref showDisposable);
    }
}
