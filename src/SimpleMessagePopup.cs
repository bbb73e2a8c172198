/*
 * The base popup: it loads a prefab from Resources/Popups by name and closes on either the close
 * button or the Android back key. Subclasses use the protected Create, then fill in their own
 * fields through GetComponent. A subclass that overrides Awake or OnDestroy must call the base
 * version, or it loses closing and back-key cleanup.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SimpleMessagePopup : MonoBehaviour
{
    public Button closeButton;

    private IDisposable backButtonDisposable;

    protected static GameObject Create(string prefabName)
    {
        return Instantiate(Resources.Load<GameObject>("Popups/" + prefabName));
    }

    protected virtual void Awake()
    {
        IObservable<Unit> onBackKeyDown;
        this.backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackKeyDown);

        this.closeButton.DelayOnClickAsObservable()
            .Merge(onBackKeyDown)
            .Take(1)
            .SubscribeWithState(this, (_, self) => self.Close())
            .AddTo(gameObject);
    }

    protected virtual void OnDestroy()
    {
        DisposableHelper.Dispose(ref this.backButtonDisposable);
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
