/*
 * A popup shown when the player has no lives left. It offers three ways out: close, open the life
 * shop, or watch a video ad for lives. The close button and the Android back key share one stream,
 * and only its first event counts. That event destroys the popup and then notifies anyone who
 * called ObserveCloseClick. The video button is shown or hidden on each tick of the life-recovery
 * timer.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class LifeShortagePopup : MonoBehaviour
{
    public Button execButton;
    public Button closeButton;
    public Button videoButton;

    public PopupTween tween;

    private Subject<Unit> closeClick;
    private IDisposable backButtonDisposable;

    public static GameObject Create()
    {
        return Instantiate(Resources.Load<GameObject>("Popups/LifeShortagePopup"));
    }

    public IObservable<Unit> ObserveCloseClick()
    {
        // The subject is made lazily, so no close event is sent unless something subscribed.
        return closeClick ?? (closeClick = new Subject<Unit>());
    }

    void Awake()
    {
        IObservable<Unit> onBackKeyDown;
        backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackKeyDown);

        this.closeButton.DelayOnClickAsObservable()
            .Merge(onBackKeyDown)
            .Take(1)
            .SubscribeWithState(this, (_, self) =>
                {
                    // Unity's Destroy takes effect at the end of the frame. The subject is
                    // therefore still alive for the OnNext below, and OnDestroy disposes it
                    // afterwards.
                    self.Close();

                    if (self.closeClick != null)
                    {
                        self.closeClick.OnNext(Unit.Default);
                    }
                })
            .AddTo(gameObject);

        this.execButton.DelayOnClickAsObservable()
            .SubscribeWithState(this, (_, self) =>
            {
                self.Close();
                ShopLife.Create();
            })
            .AddTo(gameObject);

        var timer = GameObject.FindWithTag("life_recovery_timer").GetComponent<GameTimer>();
        // On each tick, the video button stays hidden while lives are full. Otherwise it is
        // visible only once the recovery timer has expired.
        timer.TimeLeft
            .Subscribe(span =>
            {
                if (LifeData.Instance.IsLifeMax())
                {
                    this.videoButton.gameObject.SetActive(false);
                    return;
                }

                this.videoButton.gameObject.SetActive(timer.IsTimerExpired);
            })
            .AddTo(gameObject);

        this.videoButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
            {
                this.Close();
                // The ad callback adds 5 lives. The timer is reset at once, not when the ad ends,
                // so the button stays hidden until it expires again.
                VideoAdSwitcher.Show(() => LifeData.Instance.GainLifes(5));
                timer.ResetTimer();
            })
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableSubjectHelper.Dispose(ref this.closeClick);
        DisposableHelper.Dispose(ref this.backButtonDisposable);
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
