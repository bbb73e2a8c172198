/*
 * A coin shop popup. On Start it assigns the first six products of the in-app purchase inventory
 * to its store item slots in order. It destroys itself on the close button or the back button,
 * whichever comes first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UniRx;

public class ShopCoin : MonoBehaviour {

    public Button closeButton;
    public CoinStoreItem[] storeItems;

    List<GoogleProductTemplate> products;
    private IDisposable backButtonDisposable;

    public static GameObject Create() {
		return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Popups/ShopCoin"));
    }

	void Awake() {
		IObservable<Unit> onBackButton;
		backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackButton);

		// Take(1) makes Close run once even if both sources fire.
		Observable.Merge(
			closeButton.DelayOnClickAsObservable(),
			onBackButton
		).Take(1).SubscribeWithState(this, (_, self) => {
			self.Close();
		}).AddTo(gameObject);
	}

	private void OnDestroy() {
		DisposableHelper.Dispose(ref backButtonDisposable);
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		SetCoinItems();
	}

    void Close() {
        UnityEngine.Object.Destroy(gameObject);
    }

	void SetCoinItems() {
		// Needs at least six entries in both storeItems and the inventory products; slot i gets
		// product i.
		storeItems[0].Product = AndroidInAppPurchaseManager.Client.Inventory.Products[0];
		storeItems[1].Product = AndroidInAppPurchaseManager.Client.Inventory.Products[1];
		storeItems[2].Product = AndroidInAppPurchaseManager.Client.Inventory.Products[2];
		storeItems[3].Product = AndroidInAppPurchaseManager.Client.Inventory.Products[3];
		storeItems[4].Product = AndroidInAppPurchaseManager.Client.Inventory.Products[4];
		storeItems[5].Product = AndroidInAppPurchaseManager.Client.Inventory.Products[5];
	}

}
