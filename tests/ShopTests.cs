/*
 * Drives the shop and purchase flows through the GameTest harness: billing setup, coin purchases
 * with and without payment, the extra pack unlock, buying lives with coins, the life shortage
 * popup, and iOS restore and purchase. Each test starts the game, taps UI objects by name, and
 * advances simulated time with EngineHost.Run. It then checks coins, lives, ES2 saves and the
 * lines collected in the shared output log. A purchase fails unless
 * Billing.ApproveNextPurchaseForTest is called before it, so every purchase that should succeed is
 * preceded by that call.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Shops and purchases: billing start, coin shop, extra pack, life shop, life shortage, restore.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// The Android purchase client. Tests call ApproveNextPurchaseForTest on it right before each
    /// purchase that should be paid.
    /// </summary>
    static AndroidInAppPurchaseManager Billing => AndroidInAppPurchaseManager.Client;
    /// <summary>
    /// Joins the text of every Text under the first T found with "|", in child order, so one
    /// assertion checks a whole popup. An empty Text still adds a field, which is why a success
    /// reads "購入しました|".
    /// </summary>
    static string Texts<T>() where T : Component => string.Join("|", Find<T>().GetComponentsInChildren<Text>().Select(t => t.text));

    /// <summary>
    /// Brings the balance to exactly the given coins by spending the current Coins and then gaining
    /// the amount, and then buys Life5. With 50 coins the next test ends at 10 coins and 10 lives,
    /// so Life5 costs 40; with 39 it cannot be bought.
    /// </summary>
    void BuyFiveLivesWith(int coins)
    {
        StartToWorldSelect();
        UserCoinData.Instance.UseCoins(Coins);
        UserCoinData.Instance.GainCoins(coins);
        Tap("LifeStoreButton");
        Tap("Life5");
        Tap("execButton");
    }

    [Fact]
    public void BillingStartAddsTheProductsWithTitlesAndPrices()
    {
        StartGame();
        Assert.True(GooglePaymentManager.isInited);
        // Each entry is the last dot-separated part of the SKU, then the title, then the localized
        // price, in inventory order.
        Assert.Equal(new[] { "shouyu_100 しょうゆ 100 ¥120", "shouyu_220 しょうゆ 220 ¥240", "shouyu_450 しょうゆ 450 ¥480",
            "shouyu_1250 しょうゆ 1250 ¥1,200", "shouyu_2000 しょうゆ 2000 ¥1,800", "shouyu_3000 しょうゆ 3000 ¥2,400",
            "extra_pack1 スペシャル追加Box ¥360" },
            Billing.Inventory.Products.Select(p => p.SKU.Split('.').Last() + " " + p.Title + " " + p.LocalizedPrice));
    }

    [Fact]
    public void UnpaidCoinPurchaseFailsAndGivesNoCoins()
    {
        StartToWorldSelect();
        var coins = Coins;
        Tap("CoinStoreButton");
        Assert.Equal("¥120|¥240|¥480|¥1,200|¥1,800|¥2,400", Texts<ShopCoin>());
        Tap("Shouyu450");
        Assert.Equal("しょうゆ 450", Find<PurchasePopup>().itemName.text);
        // EngineHost.Tap plus explicit runs let the test catch the processing popup while it is up
        // at 0.4 s and see it gone one second later.
        EngineHost.Tap("execButton");
        EngineHost.Run(0.4f);
        Assert.NotNull(PurchaseProcessPopup.Object);
        EngineHost.Run(1);
        Assert.Null(PurchaseProcessPopup.Object);
        Assert.Equal("購入に失敗しました|時間をおいてもう一度\nお試しください", Texts<PurchaseCompletedPopup>());
        Assert.Equal(coins, Coins);
        // With no payment, nothing is consumed, so no consume line may appear.
        Assert.DoesNotContain(output, l => l.StartsWith("[Billing] consume"));
    }

    [Fact]
    public void PaidPurchaseGivesEachProductsCoinsSavesAndConsumes()
    {
        StartToWorldSelect();
        Tap("CoinStoreButton");
        var total = Coins;
        foreach (var amount in new[] { 100, 220, 450, 1250, 2000, 3000 })
        {
            // Approval is needed on every round; without it this purchase would fail like the
            // unpaid test.
            Billing.ApproveNextPurchaseForTest();
            Tap("Shouyu" + amount);
            // The 1.5 s run gives the purchase time to finish and open the completed popup.
            Tap("execButton", 1.5f);
            // The total accumulates across rounds: starting from C, after 100 and 220 it must be C
            // + 320.
            Assert.Equal(total += amount, Coins);
            Assert.Equal(total, ES2.Load<int>("number_of_coin"));
            // Single over the whole log, so each SKU is consumed exactly once even though the loop
            // buys six products.
            Assert.Single(output, l => l.StartsWith("[Billing] consume ") && l.EndsWith("shouyu_" + amount));
            Assert.Equal("購入しました|", Texts<PurchaseCompletedPopup>());
            // The popup is destroyed so the next round's Texts and Find read the new popup, not
            // this one.
            Object.Destroy(Find<PurchaseCompletedPopup>().gameObject);
        }
    }

    [Fact]
    public void ExtraPackStaysLockedUnpaidAndUnlocksWhenPaid()
    {
        StartToWorldSelect();
        var pack = PackDataCollection.Instance.GetPackData("SPack1");
        Tap("ExtraWorldButton");
        Tap("lockedPackButton");
        Assert.Equal("「スペシャル」追加Boxを\n購入しますか？|¥360", Texts<UnlockExtraPackPopup>());
        // The first attempt has no approval, so the pack must stay locked and the failure text
        // must show.
        Tap("purchaseButton", 1.5f);
        Assert.False(pack.IsUnlocked.Value);
        Assert.Equal("購入に失敗しました", Find<PurchaseCompletedPopup>().GetComponentInChildren<Text>().text);

        Billing.ApproveNextPurchaseForTest();
        Tap("lockedPackButton");
        Tap("purchaseButton", 1.5f);
        Assert.True(pack.IsUnlocked.Value);
        // Tap returns true only if the button can be tapped, which here means the pack is now
        // open.
        Assert.True(EngineHost.Tap("packButton"));
        Assert.True(UserCoinData.Instance.CollectionItemUnlockFlags[86]);
        // The unlock must also be saved in the "pack_data" list, not only held in memory.
        Assert.True(ES2.LoadList<PackData>("pack_data").Single(p => p.PackId == "SPack1").IsUnlocked.Value);
        Assert.Contains(output, l => l.StartsWith("Cousume Responce: 0"));
    }

    [Fact]
    public void LifeShopSpendsExactlyEnoughCoinsForLives()
    {
        BuyFiveLivesWith(50);
        // 50 − 40 leaves 10 coins, and the lives go from 5 to 10.
        Assert.Equal((10, 10), (Coins, Lives));
        Tap("Life1");
        Tap("execButton");
        // Life1 costs the last 10 coins, so the balance reaches exactly 0 and no shortage popup
        // may open.
        Assert.Equal((0, 11), (Coins, Lives));
        Assert.Null(Find<CoinShortagePopup>());
    }

    [Fact]
    public void TooFewCoinsForLivesOpensCoinShortageThenCoinShop()
    {
        BuyFiveLivesWith(39);
        // At 39, one short of 40, nothing is spent. The shortage popup opens instead of the
        // recovery popup.
        Assert.Equal((39, 5), (Coins, Lives));
        Assert.Null(Find<RecoveryLifePopup>());
        Assert.NotNull(Find<CoinShortagePopup>());
        Tap("execButton");
        Assert.Null(Find<CoinShortagePopup>());
        Assert.NotNull(Find<ShopCoin>());
    }

    [Fact]
    public void LifeShortageVideoGivesFiveLivesAndRestartsItsTimer()
    {
        StartToWorldSelect();
        var timer = GameObject.FindWithTag("life_recovery_timer").GetComponent<GameTimer>();
        // Starting from the five lives the game begins with, this spends every life.
        for (var i = 0; i < 5; i++) LifeData.Instance.ConsumeOneLife();
        var popup = LifeShortagePopup.Create().GetComponent<LifeShortagePopup>();
        var closed = 0;
        popup.ObserveCloseClick().Subscribe(_ => closed++);
        EngineHost.Run(0.1f);
        Assert.True(timer.IsTimerExpired);
        Assert.True(popup.videoButton.gameObject.activeSelf);
        // The video refills to 5 lives and restarts the recovery timer. That shows as
        // IsTimerExpired going false.
        Tap("videoButton");
        Assert.Equal(5, Lives);
        Assert.False(timer.IsTimerExpired);
        Assert.Null(Find<LifeShortagePopup>());

        LifeData.Instance.ConsumeOneLife();
        popup = LifeShortagePopup.Create().GetComponent<LifeShortagePopup>();
        popup.ObserveCloseClick().Subscribe(_ => closed++);
        EngineHost.Run(0.1f);
        // With a video already watched, the second popup hides its video button.
        Assert.False(popup.videoButton.gameObject.activeSelf);
        Tap("closeButton");
        // Only the close button counted. Closing by video did not raise ObserveCloseClick on the
        // first popup.
        Assert.Equal(1, closed);
        LifeShortagePopup.Create();
        EngineHost.Run(0.1f);
        // Escape closes the popup as well; the half-second run lets it go away.
        EngineHost.Key(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.Null(Find<LifeShortagePopup>());
        LifeShortagePopup.Create();
        // The popup's exec button leads on to the life shop.
        Tap("execButton");
        Assert.Null(Find<LifeShortagePopup>());
        Assert.NotNull(Find<ShopLife>());
    }

    [Fact]
    public void RestoreButtonHidesAndRestoreAndIOSPurchaseWorkWhenCalled()
    {
        StartToWorldSelect();
        var coins = Coins;
        Tap("CoinStoreButton");
        var restore = GameObject.Find("RestoreButton");
        // The restore button is hidden by disabling both its Button and its Image.
        Assert.False(restore.GetComponent<Button>().enabled || restore.GetComponent<Image>().enabled);

        // PaymentManager is the iOS path, called directly here; it initialises with zero products.
        PaymentManager.init();
        EngineHost.Run(0.1f);
        Assert.Contains("StoreKit Init Succeeded Available products count: 0", output);
        RestoreProcessPopup.Create();
        EngineHost.Run(0.1f);
        Assert.Null(Find<RestoreProcessPopup>());
        Assert.Equal("復元|復元に成功しました", Texts<RestoreCompletedPopup>());

        IOSStoreKitResult result = null;
        // buyItem reports its outcome through an observable. Here it fails and the balance must
        // not change.
        PaymentManager.buyItem(PaymentManager.carrot1).Subscribe(r => result = r);
        EngineHost.Run(0.1f);
        Assert.Equal(InAppPurchaseState.Failed, result.State);
        Assert.Equal(coins, Coins);
    }
}
