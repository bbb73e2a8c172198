/*
 * Runs one purchase while showing a busy popup, and allows only one such popup at a time through
 * the static obj. Start locks the text popup ad and calls the purchase. When the result arrives,
 * it plays the close tween and then opens PurchaseCompletedPopup. OnDestroy releases the ad lock.
 */
using System;
using UniRx;
using UnityEngine;

public class PurchaseProcessPopup : MonoBehaviour
{
    /// <summary>
    /// Static so that Start can read the product id that Create stored before instantiation.
    /// </summary>
    private static string ProductId { get; set; }

    private static GameObject obj;

    public static GameObject Object
    {
        get { return obj; }
    }

    [SerializeField] private PopupTween tween;

    public static GameObject Create(string productId)
    {
        // While a popup exists, further Create calls return that popup and ignore the new
        // productId.
        if (obj == null)
        {
            ProductId = productId;
            obj = (GameObject)Instantiate(Resources.Load("Popups/PurchaseProcessPopup", typeof(GameObject)));
        }

        return obj;
    }

    void OnDestroy()
    {
        TextPopupAd.Current.UnlockBy(this);
    }

    void Start()
    {
        TextPopupAd.Current.LockBy(this);

        GooglePaymentManager.Purchase(ProductId)
            .Subscribe(result =>
            {
                obj.GetComponent<PurchaseProcessPopup>().Close();
                PurchaseCompletedPopup.Create(result.IsSuccess);
            })
            .AddTo(this);
    }

    private void Close(Action callback = null)
    {
        tween.OnClose(() =>
        {
            // obj is cleared only after the close tween finishes, so Create called during the
            // animation still returns this instance.
            obj = null;
            Destroy(gameObject);

            if (callback != null)
            {
                callback();
            }
        });
    }
}
