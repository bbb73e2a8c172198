/*
 * Shows a busy popup while purchases are restored. The text popup ad is locked in Awake and
 * unlocked in OnDestroy. When the restore reports a result, the popup destroys itself and opens
 * RestoreCompletedPopup with that result.
 */
using System;
using UniRx;
using UnityEngine;

public class RestoreProcessPopup : MonoBehaviour
{
    public static GameObject Create()
    {
        return (GameObject)Instantiate(Resources.Load("Popups/RestoreProcessPopup", typeof(GameObject)));
    }

    void Awake()
    {
        TextPopupAd.Current.LockBy(this);

        PaymentManager.Restore()
            .Subscribe(success =>
            {
                // The popup is destroyed before the result popup is created, so OnDestroy releases
                // the ad lock as part of the same cleanup.
                Destroy(gameObject);
                RestoreCompletedPopup.Create(success);
            })
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        TextPopupAd.Current.UnlockBy(this);
    }
}
