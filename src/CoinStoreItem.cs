/*
 * Shows a product's localized price on a button and opens the purchase popup for that product when
 * it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class CoinStoreItem : MonoBehaviour
{
    public Button button;
    public Text price;

    public GoogleProductTemplate Product { get; set; }

    void Start()
    {
        // Product has to be assigned before Start, which reads the price only once.
        price.text = Product.LocalizedPrice.ToString();
        button.DelayOnClickAsObservable().Subscribe(_ => {
			PurchasePopup.Create(Product);
		}).AddTo(this);
    }
}
