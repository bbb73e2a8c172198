/*
 * Offers the special extra pack for sale. Create stores the product id after Awake. Start reads it
 * to show the title and the product's localized price from the in-app purchase inventory.
 * Confirming closes this popup and starts PurchaseProcessPopup for that product.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UnlockExtraPackPopup : MonoBehaviour
{
    public Button closeButton;
    public Button purchaseButton;

    public Text title;
    public Text price;

    private string productId;
    private IDisposable backButtonDisposable;

    public static GameObject Create(string productId)
    {
        var obj = Instantiate(Resources.Load<GameObject>("Popups/UnlockExtraPackPopup"));
        var popup = obj.GetComponent<UnlockExtraPackPopup>();
        popup.productId = productId;
        return obj;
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

        this.purchaseButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
            {
                Close();
                PurchaseProcessPopup.Create(productId);
            })
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref this.backButtonDisposable);
    }

    void Start()
    {
        // The pack label is a fixed string, so the title is the same whatever productId is.
        title.text = string.Format("「{0}」追加Boxを\n購入しますか？", "スペシャル");
        // First throws InvalidOperationException when no inventory product has this SKU. The price
        // therefore requires the product to be in the loaded inventory already.
        price.text = AndroidInAppPurchaseManager.Client.Inventory.Products.First(p => p.SKU == productId).LocalizedPrice;
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
