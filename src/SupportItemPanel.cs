/*
 * A panel that offers three support items for 30 coins each and places the chosen one in the extra
 * item holder. Show fills in the icons and names and opens the panel, unless an item is already
 * placed. OnEnable and OnDisable connect the three buy buttons only while the panel is active.
 * showDisposable holds the close path for the current showing. When IsSupportItemPlaced turns
 * false, the subscription made in Start clears the extra holder.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class SupportItemPanel : MonoBehaviour {
	public ItemHoldersGroup itemHoldersGroup;
	public ItemHolder extraItemHolder;
	public Image icon1;
	public Image icon2;
	public Image icon3;
	public Text itemName1;
	public Text itemName2;
	public Text itemName3;
	public Text cost1;
	public Text cost2;
	public Text cost3;
	public Button button1;
	public Button button2;
	public Button button3;
	public Button closeButton;

	private const int supportItemCost = 30;
	private string itemString1;
	private string itemString2;
	private string itemString3;
	private IDisposable buttonConnections;
	private IDisposable showDisposable;

	public void Show(string itemString1, string itemString2, string itemString3) {
		// Show does nothing while a support item is placed, so only one item can be bought until
		// the flag is reset.
		if (GUIController.Instance.IsSupportItemPlaced.Value) {
			return;
		}
		this.itemString1 = itemString1;
		this.itemString2 = itemString2;
		this.itemString3 = itemString3;
		icon1.sprite = itemHoldersGroup.IconSprite(itemString1);
		icon1.SetNativeSize();
		icon2.sprite = itemHoldersGroup.IconSprite(itemString2);
		icon2.SetNativeSize();
		icon3.sprite = itemHoldersGroup.IconSprite(itemString3);
		icon3.SetNativeSize();
		itemName1.text = ItemName(itemString1);
		itemName2.text = ItemName(itemString2);
		itemName3.text = ItemName(itemString3);
		gameObject.SetActive(true);

		IObservable<Unit> onBackButton;
		var backButtonObservation = AndroidBackButtonUtil.BeginObserve(this, out onBackButton);

		var closeSubscription = Observable.Merge(
			closeButton.DelayOnClickAsObservable(),
			onBackButton
		).Take(1).SubscribeWithState(this, (_, self) => {
			self.Hide();
		});

		// Hide or OnDestroy releases the back-button observation and the close subscription
		// together.
		showDisposable = StableCompositeDisposable.Create(backButtonObservation, closeSubscription);
	}

	void OnDestroy() {
		DisposableHelper.Dispose(ref showDisposable);
		DisposableHelper.Dispose(ref buttonConnections);
	}

	// Use this for initialization
	void Start() {
		cost1.text = supportItemCost.ToString();
		cost2.text = supportItemCost.ToString();
		cost3.text = supportItemCost.ToString();

		// Where(v => !v) reacts only to false values and clears the extra holder each time the
		// placed flag goes false.
		GUIController.Instance.IsSupportItemPlaced.Where(v => !v).Subscribe(_ => {
			itemHoldersGroup.SetItemHolder(extraItemHolder, null);
		}).AddTo(this);
	}

	void OnEnable() {
		// The handlers read the item strings at click time, so they use the values from the latest
		// Show.
		var connection1 = button1.DelayOnClickAsObservable().SubscribeWithState(this, (_, self) => {
			self.PlaceSupportItem(self.itemString1);
		});
		var connection2 = button2.DelayOnClickAsObservable().SubscribeWithState(this, (_, self) => {
			self.PlaceSupportItem(self.itemString2);
		});
		var connection3 = button3.DelayOnClickAsObservable().SubscribeWithState(this, (_, self) => {
			self.PlaceSupportItem(self.itemString3);
		});
		buttonConnections = StableCompositeDisposable.Create(connection1, connection2, connection3);
	}

	void OnDisable() {
		DisposableHelper.Dispose(ref buttonConnections);
	}

	void PlaceSupportItem(string subItem) {
		// With fewer than 30 coins, the shortage popup opens and nothing is spent. Otherwise the
		// coins are taken before the flag is set and the item is placed.
		if (UserCoinData.Instance.NumberOfCoin.Value < supportItemCost) {
			CoinShortagePopup.Create();
			return;
		}
		UserCoinData.Instance.UseCoins(supportItemCost);

		GUIController.Instance.IsSupportItemPlaced.Value = true;
		itemHoldersGroup.SetItemHolder(extraItemHolder, subItem);
		Hide();
	}

	void Hide() {
		gameObject.SetActive(false);
		DisposableHelper.Dispose(ref showDisposable);
	}

	string ItemName(string itemString) {
		// Enum.Parse throws for a string that is not an ItemHoldersGroup.Item name, and an item
		// without a case here gets a null name.
		switch (System.Enum.Parse(typeof(ItemHoldersGroup.Item), itemString) as ItemHoldersGroup.Item?) {
			case ItemHoldersGroup.Item.ExtendableBar:
				return "のびる棒";
			case ItemHoldersGroup.Item.DisappearBar:
				return "消える棒";
			case ItemHoldersGroup.Item.Conveyer:
				return "コンベヤー";
			case ItemHoldersGroup.Item.RisingBar:
				return "上がる棒";
			case ItemHoldersGroup.Item.FixedBar:
				return "固定の棒";
			case ItemHoldersGroup.Item.Accelerator:
				return "ジャンプ台";
		}
		return null;

	}
}
