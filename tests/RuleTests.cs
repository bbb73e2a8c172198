/*
 * Tests components on their own, without booting the game: each test builds only the objects it
 * needs on a freshly reset host. EngineTest gives each test its own data folder and resets the
 * shared engine before and after. Restart resets on the same folder, so newly made components read
 * back what was saved. The three test classes cover state changes and their events, the login
 * streak and its rewards, and what survives quits and restarts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets its own data folder and a fresh scene; the engine is one static world.
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// A unique folder per test keeps saves from leaking between tests.
    /// </summary>
    protected readonly string data = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));

    protected EngineTest() { EngineHost.Reset(data); }

    /// <summary>
    /// Resets first so the next test starts from an empty scene, then removes the folder and
    /// everything in it.
    /// </summary>
    public void Dispose() { EngineHost.Reset(data); Directory.Delete(data, true); }

    /// <summary>
    /// Name and tag are both the given string and are set before the component is added.
    /// </summary>
    protected static T Make<T>(string tag) where T : Component => new GameObject(tag) { tag = tag }.AddComponent<T>();

    // A restart: new scene on the same data folder.
    protected void Restart() { EngineHost.Reset(data); }
}

public class StateManagerTests : EngineTest
{
    /// <summary>
    /// Each state logs its entry with its name and any packId parameter, and logs its exit. The log
    /// is static, so the constructor clears it for each test.
    /// </summary>
    class Probe : MonoBehaviour, IState
    {
        public static List<string> log = new List<string>();
        public void OnEnter(Hashtable parameters) { log.Add("enter " + name + parameters?["packId"]); }
        public void OnExit() { log.Add("exit " + name); }
    }

    readonly StateManager manager;

    public StateManagerTests()
    {
        Probe.log.Clear();
        manager = new GameObject("ScreenManager").AddComponent<StateManager>();
        // Four child states, whose object names are the names ChangeState is given.
        manager.states = new[] { "Title", "SelectWorld", "SelectStage", "Stage" }.Select(n =>
        {
            var state = new GameObject(n);
            state.AddComponent<Probe>();
            state.transform.parent = manager.transform;
            return state;
        }).ToArray();
    }

    [Fact]
    public void ChangeLeavesTheOldStateThenEntersTheNew()
    {
        var changed = new List<string>();
        // The first change has no from state, so it reads ">Title".
        manager.stateChanged += (s, e) => changed.Add(e.from + ">" + e.to);
        manager.ChangeState("Title");
        var state = manager.ChangeState("SelectStage", new Hashtable { { "packId", "p1" } });
        Assert.Equal("SelectStage", state.name);
        Assert.Same(state, manager.current);
        // The old state exits before the new one enters, and the parameter table reaches OnEnter.
        Assert.Equal(new[] { "enter Title", "exit Title", "enter SelectStagep1" }, Probe.log);
        Assert.Equal(new[] { ">Title", "Title>SelectStage" }, changed);
        // lastStateName is the state left most recently.
        Assert.Equal("Title", manager.lastStateName);
    }

    [Fact]
    public void ReservedAndLastNamesLeadBack()
    {
        manager.ChangeState("SelectWorld");
        // Reserving the current state keeps its name, SelectWorld, for later.
        manager.reserved = manager.current;
        manager.ChangeState("SelectStage");
        manager.ChangeState("Stage");
        // Going to the reserved state leaves Stage as the last one, so lastStateName leads
        // straight back to it.
        Assert.Equal("SelectWorld", manager.ChangeState(manager.reservedStateName).name);
        Assert.Equal("Stage", manager.ChangeState(manager.lastStateName).name);
    }

    [Fact]
    public void UnknownOrCancelledChangeKeepsTheState()
    {
        manager.ChangeState("Title");
        // An unknown name returns null; with no reservation, the reserved name gives null as well.
        Assert.Null(manager.ChangeState("Nowhere"));
        manager.reserved = null;
        Assert.Null(manager.ChangeState(manager.reservedStateName));
        // A stateChanging handler that sets cancel blocks the change. Null is returned, no exit is
        // logged, Title stays current, and lastStateName stays null because only the first change
        // happened.
        manager.stateChanging += (s, e) => e.cancel = e.to == "Stage";
        Assert.Null(manager.ChangeState("Stage"));
        Assert.Equal("Title", manager.current.name);
        Assert.Null(manager.lastStateName);
        Assert.Equal(new[] { "enter Title" }, Probe.log);
    }
}

public class DailyBonusTests : EngineTest
{
    LoginBonusData login;
    UserCoinData coins;
    LifeData lives;
    BonusManager bonus;

    /// <summary>
    /// The data holders are made before BonusManager, which pays into them.
    /// </summary>
    void Boot()
    {
        login = Make<LoginBonusData>("LoginBonusData");
        coins = Make<UserCoinData>("UserCoinData");
        lives = Make<LifeData>("LifeData");
        bonus = Make<BonusManager>("BonusManager");
    }

    [Fact]
    public void FirstLoginOfADayPaysOnceAndIsSaved()
    {
        Boot();
        // The first check of the day pays; a second check that day does not, and after a restart
        // the saved date still blocks it.
        Assert.True(bonus.CheckLoginBonus());
        Assert.False(bonus.CheckLoginBonus());
        Restart();
        Boot();
        Assert.False(bonus.CheckLoginBonus());
        Assert.Equal(DateTime.Today, login.LastUpdatedAt.Value.Date);
        Assert.Equal(1, login.ConsecutiveLoginDays);
        Assert.Equal(1, login.TotalLoginDays);
        // The day-1 reward is one NumberOfCoin.
        Assert.Equal(1, coins.NumberOfCoin.Value);
    }

    // Day 4 pays 5 lives, day 1 one soysauce (NumberOfCoin), day 7 and on 10 coins (NumberOfCard).
    [Theory]
    [InlineData(1, 3, 4, 0, 10, 10)]
    [InlineData(3, 5, 1, 1, 10, 5)]
    [InlineData(1, 7, 7, 0, 20, 5)]
    public void ConsecutiveDaysFollowTheLastLogin(int daysAgo, int before, int after, int soysauce, int cards, int life)
    {
        Boot();
        // Yesterday with 3 days gives 4 (5 lives on the base 5 make 10). Three days ago breaks the
        // streak back to day 1 and one soysauce. Yesterday with 7 stays at 7 and pays 10 cards (10
        // to 20). TotalLoginDays goes from 9 to 10 in every row.
        login.LastUpdatedAt = DateTime.Now.AddDays(-daysAgo);
        login.ConsecutiveLoginDays = before;
        login.TotalLoginDays = 9;
        Assert.True(bonus.CheckLoginBonus());
        Assert.Equal(after, login.ConsecutiveLoginDays);
        Assert.Equal(10, login.TotalLoginDays);
        Assert.Equal(new[] { soysauce, cards, life }, new[] { coins.NumberOfCoin.Value, coins.NumberOfCard.Value, lives.NumberOfLife.Value });
    }
}

public class SaveTests : EngineTest
{
    [Fact]
    public void CardCountsSurviveARestart()
    {
        // Seeds the saved card table: stage id to a CardData for pack p1 or p2 with card counts 3,
        // 2 and 1.
        ES2.Save(new Dictionary<string, CardData> { ["1-1"] = CardData.Create("p1", 3), ["1-2"] = CardData.Create("p1", 2), ["2-1"] = CardData.Create("p2", 1) }, "card_data");
        Make<GoogleAnalyticsV3>("GA");
        var cards = Make<StageCardData>("StageCoinData");
        cards.ObtainOneCard("1-1", 0);
        cards.ObtainOneCard("1-2", 0);
        cards.ObtainOneCard("1-2", 1);
        cards.SetSolved("1-1");
        cards.SetSolved("1-2");
        // Save then restart, so a new StageCardData reads the table back.
        cards.Save();
        Restart();
        cards = Make<StageCardData>("StageCoinData");
        // Three cards obtained in all, 1-1 has 2 of its 3 left, both p1 stages are solved, 1-2 is
        // complete with both its cards, and p2 is untouched.
        Assert.Equal(3, cards.GetNumberOfCards());
        Assert.Equal(2, cards.CardDatas["1-1"].NumberOfCardLeft());
        Assert.Equal(2, cards.GetNumberOfSolvedForPack("p1"));
        Assert.Equal(1, cards.GetNumberOfCompletedForPack("p1"));
        Assert.Equal(0, cards.GetNumberOfSolvedForPack("p2"));
    }

    [Fact]
    public void CoinsAndLivesSavedOnQuitComeBack()
    {
        var coins = Make<UserCoinData>("UserCoinData");
        var lives = Make<LifeData>("LifeData");
        coins.GainCoins(5);
        coins.GainOneCard();
        coins.UnlockCollectionItem(3);
        coins.MarkRewardedCode("A1");
        coins.InvitationCode = "C1";
        coins.InvitationsCount.Value = 2;
        lives.ConsumeOneLife();
        // Nothing was saved by hand; Quit does the saving.
        EngineHost.Quit();
        Restart();
        coins = Make<UserCoinData>("UserCoinData");
        lives = Make<LifeData>("LifeData");
        Assert.Equal(5, coins.NumberOfCoin.Value);
        // 10 starting cards plus one.
        Assert.Equal(11, coins.NumberOfCard.Value);
        Assert.Equal(1, coins.CountUnreadCollectionItems());
        Assert.True(coins.RewardedCodeExists("A1"));
        Assert.Equal(("C1", 2), (coins.InvitationCode, coins.InvitationsCount.Value));
        Assert.Equal(4, lives.NumberOfLife.Value);
        EngineHost.Step();
        // The spent life's recovery timer resumes from the save: 14 to 15 minutes after the step.
        Assert.InRange(lives.RecoveryTimeLeft.Value.TotalMinutes, 14, 15);
    }

    // Lives come back one per 15 minutes away, up to the max; the part-interval carries on.
    [Theory]
    [InlineData(40, 4, 5)]
    [InlineData(200, 5, 0)]
    public void LivesComeBackForTimeAway(int minutesAway, int expected, int minutesLeft)
    {
        var lives = Make<LifeData>("LifeData");
        // Three spent from 5 leave 2.
        for (var i = 0; i < 3; i++) lives.ConsumeOneLife();
        EngineHost.Quit();
        // Overwrites the saved timer start as if the app had been closed that long. 40 minutes is
        // two full 15-minute intervals (2 to 4) with 10 minutes carried, leaving 5. 200 minutes
        // would give 13 lives but stops at 5 with no time left.
        ES2.Save(DateTime.Now.AddMinutes(-minutesAway).ToBinary(), "start_count_time");
        Restart();
        lives = Make<LifeData>("LifeData");
        EngineHost.Step();
        Assert.Equal(expected, lives.NumberOfLife.Value);
        Assert.Equal(minutesLeft, Math.Round(lives.RecoveryTimeLeft.Value.TotalMinutes));

        // Filled up, the timer ends: the next life spent starts a full interval.
        lives.GainLifes(5 - expected);
        lives.ConsumeOneLife();
        EngineHost.Step();
        Assert.Equal(15, Math.Round(lives.RecoveryTimeLeft.Value.TotalMinutes));
    }

    [Fact]
    public void APackAddedSinceTheSaveStartsLocked()
    {
        // The save lists only Pack1, so Pack2, missing from it, reads as locked.
        ES2.Save(new List<PackData> { PackData.Create("Pack1", true, false) }, "pack_data");
        var packs = Make<PackDataCollection>("PackDataCollection");
        Assert.True(packs.IsUnlocked("Pack1"));
        Assert.False(packs.IsUnlocked("Pack2"));
    }
}
