/*
 * Walks the menus from world select by tapping named objects and using the back key, then reads
 * screen names, UI components and saved values. Data holders such as LifeData, LoginBonusData and
 * StageCardData are changed directly between taps to set up a case, and the screens are checked to
 * pick it up. Several checks read ES2 keys, so they assert what was saved, not only what is shown.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The menus: world and extra world, stage list, start dialog, lives, bonuses, settings, sound, back.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the Text on the active object with that name.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void WorldSelectPagesOpensPacksAndQuitsOnBack()
    {
        StartToWorldSelect();
        var world = Find<SelectWorld>();
        // Arrow visibility is read from alpha: on the first page the up arrow is hidden and the
        // down arrow shown.
        Assert.Equal(new[] { 0f, 1f }, new[] { world.upArrow.color.a, world.downArrow.color.a });
        // Pack2 cannot be tapped while it is locked.
        Assert.False(EngineHost.Tap("Pack2"));
        PackDataCollection.Instance.UnlockPack("Pack2");
        Tap("downArrow");
        Assert.Equal(new[] { 1f, 0f }, new[] { world.upArrow.color.a, world.downArrow.color.a });
        Tap("Pack2");
        Assert.Equal("パック2", Find<SelectStage>().packName.text);
        // A solve made while the stage list is open must show on world select after coming back.
        StageCardData.Instance.SetSolved("Pack2-03");
        Tap("backButton");
        // World select is rebuilt on return, so it is found again; it reopens on page 1, where
        // Pack2 shows 1 of 15 solved.
        world = Find<SelectWorld>();
        Assert.Equal((1, "1 / 15"), (world.scrollSnapRect.CurrentPage, world.packs[1].NumberOfSolved.text));
        Tap("ExtraWorldButton");
        Assert.Equal("SelectExtraWorld", Screen);
        Tap("backButton");
        // The back button leaves extra world, and the back key on world select requests quit.
        Back();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ExtraPackOffersItsUnlockThenOpensLikeANormalPack()
    {
        StartToWorldSelect();
        Tap("ExtraWorldButton");
        var pack = Find<StageExtraPackButton>();
        Assert.Equal("スペシャル", pack.lockedPackName.text);
        // While locked only the locked button shows, and it opens the unlock popup.
        Assert.False(pack.packButton.gameObject.activeSelf);
        Tap("lockedPackButton");
        Assert.NotNull(Find<UnlockExtraPackPopup>());
        Tap("closeButton");
        PackDataCollection.Instance.UnlockPack("SPack1");
        // The solved count updates as soon as the pack unlocks, without reopening the screen.
        Assert.Equal("0 / 15", pack.NumberOfSolved.text);
        Tap("packButton");
        Assert.Equal("SPack1", Find<SelectStage>().PackId);
        Tap("backButton");
        // Back from an extra pack returns to extra world, not world select.
        Assert.Equal("SelectExtraWorld", Screen);
    }

    [Fact]
    public void StageListShowsPickupsSolvedAndCompleteAndBackKeyReturns()
    {
        StartToWorldSelect();
        var cards = StageCardData.Instance;
        cards.ObtainOneCard("Pack1-01", 1);
        cards.SetSolved("Pack1-01");
        for (var i = 0; i < 3; i++) cards.ObtainOneCard("Pack1-02", i);
        cards.SetSolved("Pack1-02");
        Tap("Pack1");
        var list = Find<SelectStage>();
        Assert.Equal("パック1", list.packName.text);
        // One mark per card slot, x when that card object is active, then S, U or C for solved,
        // unsolved and complete. Pack1-01 with card 1 gives "-x-S", Pack1-02 with all three gives
        // "xxxSC", and untouched Pack1-03 gives "---U".
        string Marks(StageButton b) => string.Concat(b.leftCards.Select(c => c.gameObject.activeSelf ? "x" : "-")) +
            (b.solvedImage.enabled ? "S" : "") + (b.unsolvedImage.enabled ? "U" : "") + (b.completeImage.enabled ? "C" : "");
        Assert.Equal(new[] { "-x-S", "xxxSC", "---U" }, list.stageButtons.Take(3).Select(Marks));
        Back();
        Assert.Equal("SelectWorld", Screen);
    }

    [Fact]
    public void StartDialogShowsTheStageAndStartSpendsALifeIfAny()
    {
        StartToWorldSelect();
        var lives = LifeData.Instance.NumberOfLife;
        // With no lives, the start button must refuse.
        lives.Value = 0;
        Tap("Pack1");
        Tap("Stage2");
        var dialog = Find<ConfirmStartDialog>();
        Assert.Equal(new[] { "パック1 - 2", "3", "Pack1-02" }, new[] { dialog.stageTitle.text, dialog.coins.text, dialog.stageCapture.sprite.name });
        Tap("startButton");
        // Start opens the shortage popup, stays on the stage list and spends nothing.
        Assert.NotNull(Find<LifeShortagePopup>());
        Assert.Equal((0, "SelectStage"), (lives.Value, Screen));
        Tap("closeButton");
        lives.Value = 5;
        // The close button and the back key both dismiss the dialog.
        Tap("Stage2");
        Tap("closeButton");
        Assert.Null(Find<ConfirmStartDialog>());
        Tap("Stage2");
        Back();
        Assert.Null(Find<ConfirmStartDialog>());
        Tap("Stage2");
        Tap("startButton");
        // With lives, start spends one (5 to 4) and loads Pack1-02.
        Assert.Equal((4, "Pack1-02"), (lives.Value, Find<Stage>().StageId));
    }

    [Fact]
    public void HeaderShowsCountsAndTheStageListsStoreButtonsOpenTheShops()
    {
        StartToWorldSelect();
        // After the first day's bonus: 1 from the day-1 reward and 10 in numberOfCard.
        Assert.Equal(new[] { "1", "10" }, new[] { Text("numberOfCoin"), Text("numberOfCard") });
        Tap("Pack1");
        Tap("CoinStoreButton");
        Assert.NotNull(Find<ShopCoin>());
        Tap("closeButton");
        Tap("LifeStoreButton");
        Assert.NotNull(Find<ShopLife>());
    }

    [Fact]
    public void LifeDisplayShowsFullTimeToNextLifeOrExtraLives()
    {
        StartToWorldSelect();
        var display = Find<LifeDisplay>().transform;
        // v for each of hearts 1 to 5 at full alpha, a dot otherwise.
        string Hearts() => string.Concat(Enumerable.Range(1, 5).Select(i => display.Find(i.ToString()).GetComponent<Image>().color.a == 1 ? "v" : "."));
        Assert.Equal(("FULL", "vvvvv"), (Text("timer"), Hearts()));
        LifeData.Instance.ConsumeOneLife();
        LifeData.Instance.ConsumeOneLife();
        EngineHost.Run(1);
        // Two spent: three hearts, and after a second the timer is just under 15 minutes.
        Assert.Matches("^14:5[0-9]$", Text("timer"));
        Assert.Equal("vvv..", Hearts());
        LifeData.Instance.GainLifes(4);
        EngineHost.Step();
        // Gaining 4 on 3 lives makes 7, shown as 2 over the maximum of 5.
        Assert.Equal("+2", Text("timer"));
    }

    [Fact]
    public void FirstBonusPaysOnceOnTheNextStageListBeforeTheDailyBonus()
    {
        StartToWorldSelect();
        // With both bonuses due, the first-time bonus wins: opening a stage list pays 100 and
        // saves it at once (1 to 101).
        FirstSoysauceBonus.State = FirstSoysauceBonusState.Receivable;
        LoginBonusData.Instance.LastUpdatedAt = DateTime.Now.AddDays(-1);
        Tap("Pack1");
        Assert.Equal(101, ES2.Load<int>("number_of_coin"));
        Assert.StartsWith("初回ボーナス！\nしょうゆを100個", Find<MessagePopup>().message.text);
        Assert.Null(Find<DailyBonusPopup>());
        Tap("closeButton");
        Tap("backButton");
        // On the next stage list there is no message but the daily popup instead, and 101 becomes
        // 103.
        Tap("Pack1");
        Assert.Equal((false, true, 103), ((bool)Find<MessagePopup>(), (bool)Find<DailyBonusPopup>(), UserCoinData.Instance.NumberOfCoin.Value));
    }

    [Fact]
    public void DailyBonusPlaysTheDaysStampAndRewardOncePerDay()
    {
        StartGame();
        EngineHost.Run(3);
        // The startup flow opens the day-1 bonus.
        Assert.Equal("bonus_day1", Find<GachaEffectController>().rewardIcon.sprite.name);
        Assert.Contains("sound: fanfareClip", output);
        Tap("closeButton");
        Assert.Null(Find<DailyBonusPopup>());
        Assert.Equal(1, ES2.Load<int>("number_of_coin"));
        // Making yesterday day 3 makes today day 4: stamp index 3 pops to full scale, its icon
        // shows, and 5 lives bring the saved count to 10.
        LoginBonusData.Instance.LastUpdatedAt = DateTime.Now.AddDays(-1);
        LoginBonusData.Instance.ConsecutiveLoginDays = 3;
        Tap("ExtraWorldButton", 3);
        Assert.Equal(Vector3.one, Find<DailyBonusPopup>().stamps[3].balloon.localScale);
        Assert.Equal("bonus_day4", Find<GachaEffectController>().rewardIcon.sprite.name);
        Assert.Equal(10, ES2.Load<int>("number_of_life"));
        Tap("closeButton");
        // Same day again, so going back to world select shows no popup.
        Tap("backButton");
        Assert.Null(Find<DailyBonusPopup>());
    }

    [Fact]
    public void SerialCodeGivesCoinsAndLivesOnceAndLinksOpen()
    {
        StartToWorldSelect();
        Tap("SettingButton");
        Tap("serialCodeButton");
        // The code pays 30 and 10 at once and saves them: 1 to 31 and 5 to 15.
        Assert.Equal((31, 15), (ES2.Load<int>("number_of_coin"), ES2.Load<int>("number_of_life")));
        Assert.Equal("しょうゆ30個\nライフ10個\n\nを取得しました！", Find<MessagePopup>().message.text);
        Assert.Equal(Color.grey, Find<Setting>().serialCodeButton.GetComponent<Image>().color);
        Tap("closeButton");
        Tap("appStoreButton");
        Tap("recommendationButton");
        // Each link button opens one URL.
        Assert.Equal(2, output.Count(l => l.StartsWith("open url: https://play.google.com/") || l == "open url: http://studio.example/application/rollinggame/"));
        // The back key closes settings; reopening shows the code as used, and its button no longer
        // takes a tap.
        Back();
        Assert.Null(Find<Setting>());
        Tap("SettingButton");
        Assert.True(Find<Setting>().serialCodeDone.activeSelf);
        Assert.False(EngineHost.Tap("serialCodeButton"));
    }

    [Fact]
    public void SoundSwitchIsRememberedAndClicksWhenTurnedOn()
    {
        StartToWorldSelect();
        Tap("SettingButton");
        Tap("AudioSwitch");
        // Booting again on the same data brings back the muted volume.
        StartGame();
        EngineHost.Run(3);
        Assert.Equal(0f, AudioListener.volume);
        Tap("SettingButton");
        string Icon() => Find<AudioSwitch>().transform.Find("icon").GetComponent<Image>().sprite.name;
        Assert.Equal("offSprite", Icon());
        Assert.True(EngineHost.Tap("AudioSwitch"));
        // The click comes after the switch turns on: not yet at 0.1 s, heard by 0.2 s.
        EngineHost.Run(0.1f);
        Assert.DoesNotContain("sound: buttonSound", output);
        EngineHost.Run(0.1f);
        Assert.Contains("sound: buttonSound", output);
        Assert.Equal("onSprite", Icon());
    }

    [Fact]
    public void RouletteOpensItsBlankScreen()
    {
        StartToWorldSelect();
        ScreenManager.GotoRoulette();
        Assert.Equal("Roulette", Screen);
        // The Roulette state carries a ScreenState whose screen is set.
        Assert.NotNull(ScreenManager.Instance.stateManager.current.GetComponent<ScreenState>().screen);
    }
}
