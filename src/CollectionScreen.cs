/*
 * Shows the collection popup, created from the "Popups/Collection" prefab. On Start it plays the
 * collection music, hides the banner, and wires the close and gacha buttons. Closing, by button or
 * Android back, destroys the object. OnDestroy then undoes the Start changes: it plays the default
 * audio, shows the banner again, and publishes CollectionCloseMessage for any listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class CollectionScreen : MonoBehaviour
{
    public Button closeButton;

    public Button gachaButton;

    private IDisposable backButtonDisposable;

    public static GameObject Create()
    {
        var prefab = Resources.Load<GameObject>("Popups/Collection");
        return Instantiate(prefab);
    }

    void Start()
    {
        AudioManager.Instance.PlayCollectionBGM();
		BannerSwitcher.Instance.Hide();

        IObservable<Unit> escape;
        backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out escape);

        // Close
        Observable.Merge(
            closeButton.DelayOnClickAsObservable(),
            escape)
            .Take(1)
            .SubscribeWithState(this, (_, self) =>
            {
                // Take(1) above means only the first close or back press calls Close, so Destroy
                // runs once.
                self.Close();
            })
            .AddTo(gameObject);

        // Gacha
        gachaButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
            {
                Gacha.Create();
            })
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref backButtonDisposable);

        // The singletons are checked because they may already be destroyed when this object goes
        // away.
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayDefault();
        }

        if (BannerSwitcher.Instance)
        {
            BannerSwitcher.Instance.Show();
        }

        MessageBroker.Default.Publish(CollectionCloseMessage.Default);
    }

    void Close()
    {
        Destroy(gameObject);
    }
}
