/*
 * Defines StageTest, the base for stage tests, and StageTests. The base enters a stage screen
 * directly, finds objects by name, reads the ball counter, and runs the shared retry-with-no-life
 * check. StageTests covers entering from the stage list and the tutorial, placing and dragging
 * items, play and stop, goal and clear rewards, the clear screen, pack unlocking and multi-goal
 * stages. Drag turns world coordinates into screen touches, and Clear plays and touches the goal
 * long enough to reach the Clear screen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Base of the stage tests: the stage screen entered as the start dialog does, and its displays.</summary>
public abstract class StageTest : GameTest
{
    protected static GUIController Gui => GUIController.Instance;
    protected static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// The ball counter as shown on screen, kept as a string such as "3".
    /// </summary>
    protected static string Balls => Find("numberOfBallText").GetComponent<Text>().text;

    protected void Enter(string stageId = "Pack1-01", string asset = "BlankStage")
    {
        StartToWorldSelect();
        // Goes straight to the stage screen with the stage id, pack "Pack1", the stage asset name
        // and an empty last argument. The one-second run lets the stage load.
        ScreenManager.GotoStageScreen(stageId, "Pack1", asset, "");
        EngineHost.Run(1);
    }

    /// <summary>With every life spent, retry opens LifeShortagePopup; closed, exit goes back to the stage list.</summary>
    protected static void RetryWithNoLifeOpensLifeShortageAndExitLeaves()
    {
        while (LifeData.Instance.HaveMoreThanZeroLife()) LifeData.Instance.ConsumeOneLife();
        // With no life left, retry opens the shortage popup instead of restarting. Closing it
        // leaves the stage's exit button usable.
        Tap("retryButton");
        Assert.NotNull(Find<LifeShortagePopup>());
        Tap("closeButton");
        Tap("exitButton");
        Assert.Equal("SelectStage", Screen);
    }
}

// Playing a stage: enter, items, play and stop, goal and clear, the clear screen.
public class StageTests : StageTest
{
    /// <summary>
    /// Matches against the text of EngineHost.Describe, so the check also sees rich-text tags.
    /// </summary>
    static bool Shows(string text) => EngineHost.Describe().Contains(text);

    // A finger from one world point to another (1 unit = 54 px from the screen centre).
    static void Drag(float x, float y, float toX, float toY)
    {
        // For example, world (1.5, 1) becomes screen (561, 324).
        EngineHost.Touch(480 + 54 * x, 270 + 54 * y);
        EngineHost.Drag(480 + 54 * toX, 270 + 54 * toY);
        EngineHost.Release();
        EngineHost.Run(0.1f);
    }

    static void Clear(string pickup = null)
    {
        Tap("playButton");
        if (pickup != null) EngineHost.Contact(Find("Sphere"), Find(pickup));
        EngineHost.Contact(Find("Sphere"), Find("Goal"));
        // 1.5 s is enough to reach Clear. The goal test shows the screen is still "Stage" at 1.1 s
        // and "Clear" at 1.3 s.
        EngineHost.Run(1.5f);
    }

    [Fact]
    public void EnterFromStageListShowsItemsBallsOverlayAndTutorial()
    {
        StartToWorldSelect();
        Tap("Pack1");
        Tap("Stage1");
        Tap("startButton", 2);
        Assert.Equal("Stage", Screen);
        Assert.Equal("Pack1-01", Object.FindObjectOfType<Stage>().StageId);
        var slots = Gui.itemHoldersGroup.GetComponentsInChildren<ItemHolder>(true).Select(h => h.gameObject.activeSelf);
        // Pack1-01 opens two of the seven item slots.
        Assert.Equal(new[] { true, true, false, false, false, false, false }, slots);
        Assert.Equal("3", Balls);
        Assert.Equal("bg_pack1", Gui.backgroundImage.sprite.name);
        Assert.True(Shows("ボールをゴールへ運ぼう！"));
        // The start button cannot be tapped yet. After another 4.5 s it can.
        Assert.False(EngineHost.Tap("startButton"));
        EngineHost.Run(4.5f);
        Tap("startButton", 3);
        Assert.Null(Object.FindObjectOfType<LoadingStage>());
        Assert.True(Shows("下のアイテムをタップして置いてみよう！"));
        Tap("touchDetector", 0.5f);
        Assert.True(Shows("<color=#ffffff00>"));
        Tap("touchDetector");
        Assert.True(Shows("準備ができたらプレイボタンを押してね！"));
        Tap("touchDetector");
        Assert.False(Gui.serifuManager.gameObject.activeSelf);

        // The tutorial again after a retry: one tap still moves on by one line.
        Gui.OnRetryButtonClicked();
        // After a retry the stage waits longer, so the test runs 6.5 s before tapping start.
        EngineHost.Run(6.5f);
        Tap("startButton", 3);
        Tap("touchDetector", 0.5f);
        Assert.True(Shows("<color=#ffffff00>"));
    }

    [Fact]
    public void ItemsArePlacedRemovedTurnedMovedAndStretched()
    {
        Enter();
        var slot = Gui.itemHoldersGroup.GetComponentInChildren<ItemHolder>();
        Tap("itemHolder1", 0.1f);
        // A placed item appears at the origin at z −2, and its slot shows a cross. A second tap on
        // the slot removes it.
        Assert.Equal(new Vector3(0, 0, -2), Find("FixedBar(Clone)").transform.position);
        Assert.True(slot.cross.gameObject.activeSelf);
        Tap("itemHolder1", 0.1f);
        Assert.Null(Find("FixedBar(Clone)"));
        Assert.False(slot.cross.gameObject.activeSelf);

        Tap("itemHolder1", 0.1f);
        var bar = Find("FixedBar(Clone)").transform;
        // Dragging from (1.5, 1) to (−1, 1.5) around the bar at the origin sweeps from 33.7° to
        // 123.7°, turning it by 90°.
        Drag(1.5f, 1, -1, 1.5f);
        Assert.Equal(90, bar.eulerAngles.z, 1);
        Tap("itemHolder2");
        var stretch = Find("ExtendableBar(Clone)").GetComponent<StretchBar>();
        // Dragging the bar's end moves the StretchBar's transform to that point at z −2.
        Drag(0, 0, -3, -2);
        var end = stretch.transform.position;
        Assert.Equal(-3, end.x, 3);
        Assert.Equal(-2, end.y, 3);
        Assert.Equal(-2, end.z, 3);
        Drag(-1.5f, -2, -0.5f, -2);
        Assert.Equal(4, stretch.body.transform.localScale.x, 3);
    }

    [Fact]
    public void BlockedItemHoldsPlayUntilMovedFree()
    {
        Enter();
        Tap("itemHolder1", 0.1f);
        var bar = Find("FixedBar(Clone)");
        // Moving the bar to (−5, 3) puts it next to the ball's start at (−6, 3). A contact there
        // marks the bar red and disables play until the two are separated.
        Drag(0, 0, -5, 3);
        EngineHost.Contact(bar, Find("Sphere"));
        EngineHost.Run(0.1f);
        Assert.False(Gui.playButton.interactable);
        Assert.Equal(Color.red, bar.transform.Find("body").GetComponent<SpriteRenderer>().color);
        Assert.False(EngineHost.Tap("playButton"));
        EngineHost.Separate(bar, Find("Sphere"));
        EngineHost.Run(0.1f);
        Assert.True(Gui.playButton.interactable);
    }

    [Fact]
    public void PlaySpendsABallStopPutsBackAndNoBallDoesNothing()
    {
        Enter();
        Tap("itemHolder1", 0.1f);
        var bar = Find("FixedBar(Clone)");
        var sphere = Find("Sphere").GetComponent<Rigidbody2D>();
        Tap("playButton");
        // Play spends one of the 3 balls, makes the sphere dynamic and the bar solid. The retry
        // arrow appears only after 2.5 s.
        Assert.Equal("2", Balls);
        Assert.False(sphere.isKinematic);
        Assert.False(bar.GetComponent<Collider2D>().isTrigger);
        Assert.False(Gui.retryArrow.activeSelf);
        EngineHost.Run(2.5f);
        Assert.True(Gui.retryArrow.activeSelf);

        // Both are moved away so the test can see stop put them back: the bar to (0, 0, −2) and
        // the ball to (−6, 3, 0).
        bar.transform.position = sphere.transform.position = new Vector3(3, -4, 0);
        Tap("stopButton");
        Assert.False(Gui.retryArrow.activeSelf);
        Assert.True(sphere.isKinematic);
        Assert.Equal(new Vector3(0, 0, -2), bar.transform.position);
        Assert.Equal(new Vector3(-6, 3, 0), sphere.transform.position);

        // Two more rounds spend the last 2 balls, and then play does nothing.
        for (var i = 0; i < 2; i++) { Tap("playButton"); Tap("stopButton"); }
        Assert.Equal("0", Balls);
        Tap("playButton");
        Assert.False(Gui.IsPlaying.Value);
    }

    [Fact]
    public void GoalClearsOnceSavesPickupsPaysThreeThenOpensClear()
    {
        Enter();
        var (coins, cards) = (Coins, UserCoinData.Instance.NumberOfCard.Value);
        Tap("playButton");
        var (sphere, goal) = (Find("Sphere"), Find("Goal"));
        EngineHost.Contact(sphere, Find("Coin1"));
        // Touching the goal, separating and touching again still clears only once. Coins rise by
        // exactly 3, and Coin1 adds one card.
        EngineHost.Contact(sphere, goal);
        EngineHost.Separate(sphere, goal);
        EngineHost.Contact(sphere, goal);
        EngineHost.Run(0.1f);
        Assert.True(Gui.clearSign.enabled);
        Assert.Equal(coins + 3, Coins);
        Assert.Equal(cards + 1, UserCoinData.Instance.NumberOfCard.Value);
        var saved = ES2.LoadDictionary<string, CardData>("card_data")["Pack1-01"];
        Assert.True(saved.isClear);
        // The save records the stage as cleared, with only the first of three cards taken.
        Assert.Equal(new[] { true, false, false }, saved.gotCards);
        EngineHost.Run(1);
        Assert.Equal("Stage", Screen);
        EngineHost.Run(0.2f);
        Assert.Equal("Clear", Screen);
    }

    [Fact]
    public void RetryFromClearSpendsALifeAndARepeatClearPaysOne()
    {
        Enter();
        Clear();
        var (coins, lives) = (Coins, LifeData.Instance.NumberOfLife.Value);
        Tap("retryButton");
        Tap("okButton");
        Assert.Equal("Stage", Screen);
        Assert.Equal(lives - 1, LifeData.Instance.NumberOfLife.Value);
        // With cards 1 and 2 already held, picking up Coin1 completes the set. That shows the
        // completion image, and a repeat clear pays 1 coin instead of 3.
        foreach (var i in new[] { 1, 2 }) StageCardData.Instance.ObtainOneCard("Pack1-01", i);
        Clear("Coin1");
        Assert.Equal(coins + 1, Coins);
        Assert.True(Object.FindObjectOfType<ClearScreen>().transform.Find("completionImage").gameObject.activeSelf);
    }

    [Fact]
    public void ClearScreenShowsPickupsAndLeadsOn()
    {
        Enter();
        StageCardData.Instance.ObtainOneCard("Pack1-01", 1);
        StageCardData.Instance.ObtainOneCard("Pack1-01", 2);
        Clear();
        var clear = Object.FindObjectOfType<ClearScreen>().transform;
        Assert.True(Shows("パック1 - 1"));
        // Cards 1 and 2 are shown at full alpha and card 3 at half, so the completion image stays
        // hidden.
        Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { "coin1", "coin2", "coin3" }.Select(c => clear.Find(c).GetComponent<Image>().color.a));
        Assert.False(clear.Find("completionImage").gameObject.activeSelf);
        Tap("nextButton");
        Assert.True(Shows("パック1 - 2"));
        Tap("closeButton");
        RetryWithNoLifeOpensLifeShortageAndExitLeaves();
    }

    [Fact]
    public void TwelfthSolvedStageUnlocksNextPackAfterTheRatingPrompt()
    {
        Enter();
        // Marks Pack1-03 to Pack1-12 solved; clearing 01 then makes 11. The rating prompt appears,
        // but Pack2 stays locked.
        foreach (var n in Enumerable.Range(3, 10)) StageCardData.Instance.SetSolved($"Pack1-{n:00}");
        Clear();
        Assert.Single(output, l => l.StartsWith("dialog: 楽しんでくれてるかな？"));
        Tap("楽しい！");
        Assert.True(UserCoinData.Instance.IsRateUsCompleted);
        Assert.False(PackDataCollection.Instance.IsUnlocked("Pack2"));

        Tap("nextButton");
        Tap("startButton", 2);
        // Clearing Pack1-02 makes the twelfth solved stage, which unlocks Pack2. The rating prompt
        // is not shown again.
        Clear();
        Assert.True(PackDataCollection.Instance.IsUnlocked("Pack2"));
        Assert.True(Shows("パック2が解放されました！"));
        Assert.Single(output, l => l.StartsWith("dialog: 楽しんでくれてるかな？"));
    }

    [Fact]
    public void MultiGoalStageNeedsEveryGoal()
    {
        Enter("Pack1-15", "MultiGoalStage");
        Tap("playButton");
        EngineHost.Contact(Find("Sphere"), Find("Goal1"));
        EngineHost.Run(0.1f);
        // One goal of two is not enough to clear.
        Assert.False(Gui.clearSign.enabled);
        EngineHost.Contact(Find("Sphere"), Find("Goal2"));
        EngineHost.Run(1.5f);
        Assert.Equal("Clear", Screen);
        Assert.False(EngineHost.Tap("nextButton"));
    }
}
