/*
 * Shows a text message that closes on either the close button or the Android back key, whichever
 * comes first. The text is set by Create after instantiation.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour
{
    public Text message;
    public Button closeButton;

    private IDisposable backButtonDisposable;

    public static MessagePopup Create(string message)
    {
        var popup = Instantiate(Resources.Load<MessagePopup>("Popups/MessagePopup"));
        // Awake already ran during Instantiate, and it does not touch the text, so setting the
        // message here still works.
        popup.message.text = message;
        return popup;
    }

    void Awake()
    {
        IObservable<Unit> onBackKeyDown;
        this.backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackKeyDown);

        this.closeButton.DelayOnClickAsObservable()
            .Merge(onBackKeyDown)
            .Take(1)
            .SubscribeWithState(this, (_, self) => self.Close())
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref this.backButtonDisposable);
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
