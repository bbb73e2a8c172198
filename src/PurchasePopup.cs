/*
 * Asks the player to confirm buying a Google Play product. Create sets the product after
 * instantiation. Start writes the product title, minus a fixed suffix, into the label. Confirming
 * closes this popup and starts PurchaseProcessPopup with the product's SKU. Closing, or the back
 * key, just destroys it.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PurchasePopup : MonoBehaviour
{
    public Text itemName;
    public Button execButton;
    public Button closeButton;

    public PopupTween tween;

    private IDisposable backButtonDisposable;
    /// <summary>
    /// Set by Create after Awake has already run, so it is only read in Start and in the purchase
    /// click handler.
    /// </summary>
    private GoogleProductTemplate Product { get; set; }

    public static GameObject Create(GoogleProductTemplate product)
    {
        var obj = Instantiate(Resources.Load<GameObject>("Popups/PurchasePopup"));
        obj.GetComponent<PurchasePopup>().Product = product;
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

        this.execButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
            {
                Close();
                PurchaseProcessPopup.Create(Product.SKU);
            })
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref this.backButtonDisposable);
    }

    void Start()
    {
        itemName.text = Product.Title.Replace(" (ころころ obmemex)", string.Empty);
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
