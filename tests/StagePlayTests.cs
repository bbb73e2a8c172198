/*
 * Plays stages entered through StageTest.Enter and checks failure, retry and exit, the pause panel
 * and its ad, support items, gimmicks, item hit sounds, disappearing bars, screenshot sharing,
 * help, and the stage test scene. Physics contacts are simulated with EngineHost.Contact and
 * Separate, followed by a run so the stage can react. Touch bundles this for the Sphere.
 * Assertions read GUIController state, objects found by name, and the sound, ad, share and error
 * lines in the output log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Playing a stage: failure, retry and exit, pause, support items, gimmicks, screenshot, help, the stage test scene.
public class StagePlayTests : StageTest
{
    static Rigidbody2D Ball => Find("Sphere").GetComponent<Rigidbody2D>();
    /// <summary>
    /// Simulates the ball hitting the named object, then runs the given time, by default 0.1 s, so
    /// the reaction shows.
    /// </summary>
    static void Touch(string name, float seconds = 0.1f) { EngineHost.Contact(Find("Sphere"), Find(name)); EngineHost.Run(seconds); }

    static void Fail()
    {
        // Each play spends a ball, so from the starting 3 this takes three play/stop rounds to end
        // the attempt.
        while (Balls != "0") { Tap("playButton"); Tap("stopButton"); }
    }

    [Fact]
    public void FailureOffersOneVideoPerAttemptThenRetryOrExit()
    {
        Enter();
        Tap("playButton");
        Touch("Coin1");
        Tap("stopButton");
        Fail();
        Assert.True(Gui.failurePanel.gameObject.activeSelf);
        Assert.Contains("sound: failureSound", output);
        // The video returns one ball and hides the failure panel; a second failure in the same
        // attempt offers no video.
        Tap("videoButton");
        Assert.Equal("1", Balls);
        Assert.False(Gui.failurePanel.gameObject.activeSelf);
        Fail();
        Assert.False(EngineHost.Tap("videoButton"));

        var lives = Lives;
        // Retry asks for confirmation; after OK it costs one life and restores picked-up objects
        // such as Coin1.
        Tap("retryButton");
        Tap("okButton");
        Assert.Equal(lives - 1, Lives);
        Assert.True(Find("Coin1").activeSelf);
        Fail();
        Tap("videoButton");
        Fail();
        RetryWithNoLifeOpensLifeShortageAndExitLeaves();
    }

    [Fact]
    public void RetryRemovesPlacedItemsRefillsBallsAndResetsSwitches()
    {
        Enter("Pack1-13", "GimmickStage");
        Tap("itemHolder1", 0.1f);
        Tap("playButton");
        Touch("Switcher");
        Tap("stopButton");
        var lives = Lives;
        // Called directly, not through the buttons. The assertions show the same effects: a life
        // spent, placed items removed, slot crosses cleared, balls back to 3, and switched blocks
        // restored.
        Gui.OnRetryButtonClicked();
        EngineHost.Run(0.1f);
        Assert.Null(Find("FixedBar(Clone)"));
        Assert.False(Gui.itemHoldersGroup.transform.Find("itemHolder1/cross").gameObject.activeSelf);
        Assert.Equal((lives - 1, "3"), (Lives, Balls));
        Assert.True(Find("Block").activeSelf);
        Assert.NotNull(Object.FindObjectOfType<LoadingStage>());
        Gui.OnExitButtonClicked();
        EngineHost.Run(1);
        Assert.Equal("SelectStage", Screen);
    }

    [Fact]
    public void PausePanelByButtonOrBackHidesTheRectangleUnderPopups()
    {
        Enter();
        // Sets the rectangle proportion so that this test sees the pause rectangle ad shown.
        PlayerPrefsAdControl.SetRectangleProportion("100");
        const string shown = "[AdMob] show medium rectangle YOUR_ADMOB_PAUSE_RECTANGLE_AD_UNIT_ID at Center";
        Tap("pauseButton");
        var panel = Object.FindObjectOfType<PausePanel>();
        Assert.Equal("パック1 - 1", panel.title.text);
        // Each step is checked by the last log line. Opening the life shop over the panel hides
        // the rectangle, and closing that popup shows it again.
        Assert.Equal(shown, output.Last());
        Tap("shopLifeButton");
        Assert.Equal(shown.Replace("show", "hide"), output.Last());
        Tap("closeButton");
        Assert.Equal(shown, output.Last());
        Tap("closeButton");
        Assert.False(panel.gameObject.activeSelf);
        // Back reopens the closed pause panel and closes it again.
        Back();
        Assert.True(panel.gameObject.activeSelf);
        Back();
        Assert.False(panel.gameObject.activeSelf);
        Tap("pauseButton");
        Tap("exitButton");
        Assert.Equal("SelectStage", Screen);
    }

    [Fact]
    public void SupportItemCostsThirtyFillsTheSeventhSlotOncePerAttempt()
    {
        Enter();
        Tap("supportButton");
        Assert.Equal(("コンベヤー", "30"), (Gui.supportItemPanel.itemName2.text, Gui.supportItemPanel.cost2.text));
        var coins = Coins;
        // The item costs 30, so with too few coins the shortage popup opens and nothing is
        // charged.
        Tap("button2");
        Assert.NotNull(Object.FindObjectOfType<CoinShortagePopup>());
        Assert.Equal(coins, Coins);
        Tap("closeButton");
        UserCoinData.Instance.GainCoins(40);
        Tap("button2");
        // After gaining 40, the 30-coin purchase leaves the old balance plus 10.
        Assert.Equal(coins + 10, Coins);
        Assert.False(Gui.supportItemPanel.gameObject.activeSelf);
        Tap("extraItemHolder", 0.1f);
        Assert.NotNull(Find("Conveyer(Clone)"));
        // The support button stays off for the rest of the attempt.
        Assert.False(EngineHost.Tap("supportButton"));
        Gui.OnRetryButtonClicked();
        EngineHost.Run(0.1f);
        // A retry re-enables it and removes the extra holder.
        Assert.True(Gui.supportButton.interactable);
        Assert.False(Find("extraItemHolder"));
        // Show takes item ids in slot order, so slot 2 now names the second id.
        Gui.supportItemPanel.Show("ExtendableBar", "DisappearBar", "RisingBar");
        Assert.Equal("消える棒", Gui.supportItemPanel.itemName2.text);
    }

    [Fact]
    public void GimmicksMoveAndChangeTheBall()
    {
        Enter("Pack1-13", "GimmickStage");
        Tap("playButton");
        var sphere = Find("Sphere").GetComponent<Sphere>();
        // Mid-warp the inner sphere is faded. After 0.15 s more the ball has landed at (4, 0, 0)
        // and the warp-out sound has played.
        Touch("Warp", 0.05f);
        Assert.True(sphere.transform.Find("InnerSphere").GetComponent<SpriteRenderer>().color.a < 1);
        EngineHost.Run(0.15f);
        Assert.Equal(new Vector3(4, 0, 0), sphere.transform.position);
        Assert.Contains("sound: SEs/warp_out", output);
        Touch("PositionChanger");
        Assert.Equal(new Vector3(4, -3, 0), sphere.transform.position);
        Touch("SpeedUp");
        // SpeedUp adds a constant downward force of 2.
        Assert.Equal(new Vector2(0, -2), sphere.GetComponent<ConstantForce2D>().force);
        Touch("SphereSwitcher");
        // SphereSwitcher flips gravity.
        Assert.Equal(-1, Ball.gravityScale);
        Touch("Awakening");
        Assert.True(sphere.IsAwakening);
        Touch("Prickle");
        // Prickle throws the ball upward at speed 10.
        Assert.Equal(10, Ball.velocity.magnitude, 3);
        Assert.True(Ball.velocity.y > 0);
        Touch("Star");
        Touch("StarOfPoint");
        // These pickups disappear once touched.
        Assert.DoesNotContain(new[] { "SpeedUp", "SphereSwitcher", "Awakening", "Star", "StarOfPoint" }, n => Find(n));

        Touch("Switcher");
        Assert.False(Find("Block"));
        Assert.Equal(1, Find("AppearanceBlock").GetComponent<SpriteRenderer>().color.a);
        // The rotation is still under way after 0.1 s. It reaches 180° after a further second.
        Assert.InRange(Find("RotationBlock").transform.eulerAngles.z, 1, 179);
        EngineHost.Run(1);
        Assert.Equal(180, Find("RotationBlock").transform.eulerAngles.z, 1);
        Tap("stopButton");
        // Stop brings back the pickups used up during play.
        Assert.True(Find("SphereSwitcher") && Find("StarOfPoint"));
    }

    [Fact]
    public void ItemsReactToTheBallWithHitSounds()
    {
        Enter("Pack1-13", "GimmickStage");
        // Places the items from holders 1 to 5.
        foreach (var n in Enumerable.Range(1, 5)) Tap("itemHolder" + n, 0.1f);
        Tap("playButton");
        Touch("Accelerator(Clone)");
        Assert.Equal(new Vector2(0, 0.6f), Ball.velocity);
        Touch("RisingBar(Clone)");
        Assert.Equal(-0.6f, Find("RisingBar(Clone)").GetComponent<Rigidbody2D>().gravityScale);
        Touch("Conveyer(Clone)");
        Assert.Equal(-2, Ball.velocity.x, 3);
        Touch("FixedBar(Clone)");
        Assert.Equal("sound: SEs/metal", output.Last());
        // The ball must be separated before touching again so that a fresh contact registers.
        // Right after the metal hit, the source still holds the metal clip; after 1 s apart, the
        // ball sound plays.
        EngineHost.Separate(Find("Sphere"), Find("Conveyer(Clone)"));
        Touch("Conveyer(Clone)");
        Assert.Equal("SEs/metal", Find("Sphere").GetComponent<AudioSource>().clip.name);
        EngineHost.Separate(Find("Sphere"), Find("Conveyer(Clone)"));
        EngineHost.Run(1);
        Touch("Conveyer(Clone)");
        Assert.Equal("sound: SEs/ball", output.Last());
    }

    [Fact]
    public void ABrokenBarComesBackOnStopAndPlayIsOn()
    {
        Enter("Pack1-13", "GimmickStage");
        Tap("itemHolder2", 0.1f);
        Tap("playButton");
        var bar = Find("DisappearBar(Clone)");
        // A 1 s contact breaks the bar. Play stays enabled while it is gone, and stop restores it.
        Touch("DisappearBar(Clone)", 1);
        Assert.False(bar.activeSelf);
        Assert.True(Gui.playButton.interactable);
        Tap("stopButton");
        Assert.True(bar.activeSelf);
        Assert.True(Gui.playButton.interactable);

        // A stop before the break lands cancels it.
        EngineHost.Separate(Find("Sphere"), bar);
        Tap("playButton");
        // Stopping only 0.1 s after contact leaves the bar active with gravity scale 0.
        Touch("DisappearBar(Clone)");
        Tap("stopButton");
        Assert.True(bar.activeSelf);
        Assert.Equal(0, bar.GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void ScreenShotGoesIntoThePopupAndToTheShares()
    {
        Enter();
        Tap("ScreenShot");
        var popup = Object.FindObjectOfType<ScreenShotPopup>();
        // The popup shows the shot at 480×270, while the shared image is 960×540.
        Assert.Equal(new Vector2(480, 270), popup.image.rectTransform.sizeDelta);
        Tap("facebook");
        Tap("twitter");
        Assert.Equal(new[] { "face", "twi" }, output.Where(l => l.StartsWith("[Share]") && l.EndsWith("#演算パズルゲーム with image 960x540"))
            .Select(l => l.Split('\'')[1]));
        Tap("closeButton");
        Assert.False(popup);
    }

    [Fact]
    public void HelpOpensAndClosesByButtonOrBack()
    {
        Enter();
        Tap("helpButton");
        Tap("closeButton");
        Assert.Null(Object.FindObjectOfType<HelpPopup>());
        Tap("helpButton");
        Assert.NotNull(Object.FindObjectOfType<HelpPopup>());
        Back();
        Assert.Null(Object.FindObjectOfType<HelpPopup>());
    }

    [Fact]
    public void StageTestSceneOpensTheStageWithoutSpendingBalls()
    {
        StartToWorldSelect();
        // Boots straight into the StageUnitTest scene for the given stage id, which is stored
        // under "stage_id".
        Boot.Start(data, "Pack1-13");
        EngineHost.Run(1);
        Assert.Equal(("StageUnitTest", "Pack1-13"), (SceneManager.GetActiveScene().name, PlayerPrefs.GetString("stage_id")));
        Assert.NotNull(Find("GimmickStage(Clone)"));
        // Pause and screenshot cannot be tapped in this scene.
        Assert.False(EngineHost.Tap("pauseButton") || EngineHost.Tap("ScreenShot"));
        Tap("playButton");
        // Play leaves the ball count at 3.
        Assert.Equal("3", Balls);

        Boot.Start(data, "Pack9-01");
        EngineHost.Run(1);
        // An unknown stage id only logs an error.
        Assert.Contains("error: Stage `Pack9-01' not found", output);
    }
}
