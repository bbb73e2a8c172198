/*
 * Drives the sticker collection and the gacha from world select by tapping named UI objects, then
 * reads the UI components and UserCoinData. OpenCollection unlocks items before opening the
 * screen, so the screen is built with them in place. Slot objects are tapped by 1-based names
 * ("Slot1" is slot index 0 and item 0). Tap's second argument is how long the host runs
 * afterwards, which gacha draws and item views need to finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Collection and gacha, from world select.</summary>
public class CollectionTests : GameTest
{
    static UserCoinData User => UserCoinData.Instance;
    /// <summary>
    /// Slot i of the current page; after paging right, the same indices hold the second page's
    /// items.
    /// </summary>
    static CollectionUISlot Slot(int i) => Find<CollectionUI>().slots[i];

    void OpenCollection(params int[] unlocked)
    {
        StartToWorldSelect();
        foreach (var i in unlocked) User.UnlockCollectionItem(i);
        Tap("CollectionButton");
    }

    [Fact]
    public void ButtonOpensCollectionAndBadgeCountsUnreadOnClose()
    {
        StartToWorldSelect();
        var button = Find<CollectionButton>();
        Assert.False(button.badge.activeSelf);
        User.UnlockCollectionItem(0);
        User.UnlockCollectionItem(1);
        Tap("CollectionButton");
        Assert.NotNull(Find<CollectionScreen>());
        Tap("closeButton");
        Assert.Null(Find<CollectionScreen>());
        // The badge refreshes on close and counts unlocked items not yet viewed, two here.
        Assert.True(button.badge.activeSelf);
        Assert.Equal("2", button.badgeText.text);

        Tap("CollectionButton");
        // Viewing item 0 and closing both screens leaves one unread.
        Tap("Slot1", 2);
        Tap("closeButton");
        Tap("closeButton");
        Assert.Equal("1", button.badgeText.text);
        Assert.Equal(1, User.CountUnreadCollectionItems());
    }

    [Fact]
    public void BrowseShowsPagesCountsAndLockedItems()
    {
        OpenCollection(0);
        var ui = Find<CollectionUI>();
        // One unlocked item gives page 1 of 2 and 1 of 5 stickers; only that slot is tappable and
        // flagged new.
        Assert.Equal("1 / 2", ui.pageNumber.text);
        Assert.Equal("1/5", ui.numberOfStickers.text);
        Assert.False(ui.leftButton.interactable);
        Assert.True(Slot(0).button.interactable);
        Assert.True(Slot(0).newImage.enabled);
        Assert.Equal("", Slot(0).unlockCondition.text);
        Assert.False(Slot(1).button.interactable);
        Assert.Equal("ガチャで手に入る", Slot(1).unlockCondition.text);
        // A locked slot takes no tap.
        Assert.False(EngineHost.Tap("Slot2"));

        Tap("rightButton");
        Assert.Equal("2 / 2", ui.pageNumber.text);
        Assert.False(ui.rightButton.interactable);
        Assert.Equal("スペシャルを\nかいほうする", Slot(1).unlockCondition.text);
        // Page two reuses slot indices for other items, with their own unlock texts.
        Assert.False(Slot(2).filmImage.enabled);
    }

    [Fact]
    public void ViewingAnItemMarksItReadAndPlaysItsVoice()
    {
        OpenCollection(0);
        Assert.Contains("sound: collectionBGM", output);
        // Viewing marks the item read, clears its new flag, opens the effect and plays its voice
        // once; tapping the reward icon plays it again.
        Tap("Slot1", 2);
        Assert.True(User.IsCollectionItemRead(0));
        Assert.False(Slot(0).newImage.enabled);
        Assert.NotNull(Find<CollectionEffectController>());
        Assert.Single(output, "sound: item01");
        Tap("rewardIcon", 2);
        Assert.Equal(2, output.Count(l => l == "sound: item01"));
        Tap("closeButton");
        Assert.Null(Find<CollectionEffectController>());
        // Cleared so the check below sees only what closing the collection plays.
        output.Clear();
        Tap("closeButton");
        Assert.Contains("sound: defaultBGM", output);
    }

    [Fact]
    public void CoinHandlePaysAHundredUnlocksAGachaItemAndGreysWhenShort()
    {
        StartToWorldSelect();
        User.NumberOfCoin.Value = 100;
        Tap("CollectionButton");
        Tap("gachaButton");
        var gacha = Find<Gacha>();
        Assert.True(gacha.handleSoysauceButton.enabled);
        // Four seconds let the draw finish. The soysauce handle takes all 100 NumberOfCoin (saved
        // at once), leaves the 10 NumberOfCard alone and unlocks exactly one item, not item 86.
        Tap("handleSoysauceButton", 4);
        Assert.Contains("sound: gachaClip", output);
        Assert.NotNull(Find<GachaEffectController>());
        Assert.Equal(0, ES2.Load<int>("number_of_coin"));
        Assert.Equal(10, User.NumberOfCard.Value);
        Assert.Single(User.CollectionItemUnlockFlags, f => f);
        Assert.False(User.IsCollectionItemUnlocked(86));

        // With 0 left the soysauce handle is disabled and grey while the coin handle stays
        // enabled; no popup appears because items remain.
        Tap("closeButton", 2);
        Assert.False(gacha.handleSoysauceButton.enabled);
        Assert.Equal(Color.grey, gacha.handleSoysauceButton.GetComponent<Image>().color);
        Assert.True(gacha.handleCoinButton.enabled);
        Assert.Null(Find<MessagePopup>());
    }

    [Fact]
    public void ATapWhileTheGachaPlaysIsIgnored()
    {
        StartToWorldSelect();
        User.NumberOfCoin.Value = 200;
        Tap("CollectionButton");
        Tap("gachaButton");
        // The second tap lands 0.1 s into the first draw and is ignored, so only one 100 is
        // charged: 200 becomes 100.
        Tap("handleSoysauceButton", 0.1f);
        Tap("handleSoysauceButton", 4);
        Assert.Equal(100, Coins);
    }

    [Fact]
    public void LastGachaItemCongratulatesAndGreysBothHandles()
    {
        // With items 0 to 2 unlocked, item 3 is the last gacha item; the coin handle draws it and
        // takes NumberOfCard from 10 to 0.
        OpenCollection(0, 1, 2);
        User.GainCoins(1000);
        Tap("gachaButton");
        Tap("handleCoinButton", 4);
        Assert.True(User.IsCollectionItemUnlocked(3));
        Assert.Equal(0, User.NumberOfCard.Value);
        Tap("closeButton", 2);
        // After the effect closes, a congratulation popup appears and both handles are disabled,
        // even with 1000 NumberOfCoin.
        Assert.StartsWith("おめでとう！", Find<MessagePopup>().message.text);
        var gacha = Find<Gacha>();
        Assert.False(gacha.handleCoinButton.enabled);
        Assert.False(gacha.handleSoysauceButton.enabled);
        Assert.False(User.IsCollectionItemUnlocked(86));
    }

    [Fact]
    public void UnlockingTheSpecialPackUnlocksItsItem()
    {
        StartToWorldSelect();
        // Unlocking SPack1 unlocks item 86, which counts toward the 1/5 sticker total.
        PackDataCollection.Instance.UnlockPack("SPack1");
        Assert.True(User.IsCollectionItemUnlocked(86));
        Tap("CollectionButton");
        Assert.Equal("1/5", Find<CollectionUI>().numberOfStickers.text);
    }
}
