/*
 * Drives the ad, notification, analytics and kill-on-exception paths through the in-process engine
 * host and checks them mostly by matching or counting the lines the host prints into the inherited
 * output list. Ad shares are written with PlayerPrefsAdControl and the switchers are then called
 * directly, so each test sets its share string before the call it measures. Interstitial checks
 * first need ten solved Pack1 stages, which Solve marks. The last test also starts the host as a
 * separate process to read its exit code and full printed output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Ads, notifications, analytics and kill on exception, through the game's own calls.</summary>
public class AdTests : GameTest
{
    /// <summary>
    /// Regex alternation: a line counts as an interstitial when it holds either phrase, so networks
    /// that print different wording are counted together.
    /// </summary>
    const string Interstitial = "show interstitial|show full screen";

    /// <summary>
    /// The kill switch is turned off before the first frame so that a logged exception does not end
    /// the run, then one second of frames lets the title settle.
    /// </summary>
    void BootToTitle()
    {
        Boot.Start(data);
        KillAppOnException.Disable();
        EngineHost.Run(1);
    }

    /// <summary>
    /// Counts every output line so far that matches; tests take a count before and after an action
    /// and compare the two.
    /// </summary>
    int Count(string pattern) => output.Count(l => Regex.IsMatch(l, pattern));

    /// <summary>
    /// GameObject.Find only returns active objects, and Unity's object-to-bool conversion drops the
    /// misses, so the result names the banners currently showing.
    /// </summary>
    static string[] Banners() => new[] { "AdMob", "IMobile", "Nend" }.Where(n => GameObject.Find("Boot/BannerSwitcher/" + n)).ToArray();

    /// <summary>
    /// Interstitial lines printed by this one call: for example 0 when the visit is skipped and 1
    /// when an ad was shown.
    /// </summary>
    int Shows(string place)
    {
        var before = Count(Interstitial);
        InterstitialSwitcher.Show(place);
        return Count(Interstitial) - before;
    }

    /// <summary>
    /// Marks pack-01 up to pack-NN solved with a two-digit index, so Solve("Pack1", 10) covers
    /// Pack1-01 to Pack1-10.
    /// </summary>
    static void Solve(string pack, int stages)
    {
        for (var i = 1; i <= stages; i++) StageCardData.Instance.SetSolved($"{pack}-{i:00}");
    }

    [Fact]
    public void LoginStoresTheAdShares()
    {
        StartToWorldSelect();
        // Reset builds a new scene on the same data folder, so the shares read below must come
        // from what login saved, not from live objects.
        EngineHost.Reset(data);
        Assert.Equal(new[] { new[] { 40, 70 }, new[] { 50 }, new[] { 40, 70 }, new[] { 50, 100 } }, new[] { PlayerPrefsAdControl.GetBannerProportion(),
            PlayerPrefsAdControl.GetRectangleProportion(), PlayerPrefsAdControl.GetInterstitialProportion(), PlayerPrefsAdControl.GetVideoProportion() });
    }

    [Fact]
    public void FirstWorldSelectPicksOneBannerThatTheBonusPopupHidesAndShows()
    {
        StartToWorldSelect();
        // Exactly one of the three banners is active after the first world select.
        var picked = Assert.Single(Banners());
        // Only banner calls after world select appears are kept; the bonus popup hides the banner
        // and then shows it again, so those are the last two.
        var calls = output.SkipWhile(l => l != "screen: SelectWorld").Where(l => Regex.IsMatch(l, "(show|hide) banner|view \\d+ (shown|hidden)")).ToArray();
        Assert.Matches("hide|hidden", calls[calls.Length - 2]);
        Assert.Matches("show|shown", calls[calls.Length - 1]);
        // These shares would pick another network (100:100 picks the first, 0:0 the last, per the
        // next test), yet the banner stays the one already picked, so ActivateOneBanner does not
        // switch once a banner is active.
        PlayerPrefsAdControl.SetBannerProportion(picked == "AdMob" ? "0:0" : "100:100");
        BannerSwitcher.Instance.ActivateOneBanner();
        Assert.Equal(new[] { picked }, Banners());
    }

    [Fact]
    public void AdSharesAreCumulativePercentages()
    {
        // A share a:b is a pair of cumulative thresholds: a percent goes to the first network, b
        // minus a to the second, and the rest to the third. So 100:100 leaves only the first,
        // 0:100 only the second and 0:0 only the third.
        foreach (var (share, network) in new[] { ("100:100", "AdMob"), ("0:100", "IMobile"), ("0:0", "Nend") })
        {
            // Each round boots again so that ActivateOneBanner starts with no banner picked.
            BootToTitle();
            PlayerPrefsAdControl.SetBannerProportion(share);
            BannerSwitcher.Instance.ActivateOneBanner();
            Assert.Equal(new[] { network }, Banners());
        }
        Solve("Pack1", 10);
        PlayerPrefsAdControl.SetInterstitialProportion("50:50");
        // With ten Pack1 stages solved, one in three result visits shows, so 90 calls give 30.
        // 50:50 gives the second network a zero-width share, and the 30 split by chance between
        // AdMob and the third network, which the range 1 to 29 allows.
        for (var i = 0; i < 90; i++) InterstitialSwitcher.Show("result");
        Assert.Equal((30, 0), (Count(Interstitial), Count("i-mobile. show full")));
        Assert.InRange(Count("AdMob. show"), 1, 29);
    }

    [Fact]
    public void StageSelectVisitsShowInterstitialsThatGiveACoinOnIMobileCloseAndNendShow()
    {
        StartToWorldSelect();
        Solve("Pack1", 10);
        var coins = UserCoinData.Instance.NumberOfCoin;
        // In each round three stage-list visits make exactly one interstitial. The coin column
        // says whether that network pays one coin. The AdMob load count grows by 1 minus coin, so
        // only the AdMob round triggers another AdMob load.
        foreach (var (share, network, coin) in new[] { ("100:100", "AdMob", 0), ("0:100", "i-mobile", 1), ("0:0", "nend", 1) })
        {
            PlayerPrefsAdControl.SetInterstitialProportion(share);
            var (before, loads, shown) = (coins.Value, Count("AdMob. load interstitial"), Count(Interstitial));
            for (var i = 0; i < 3; i++)
            {
                Tap("Pack1");
                Tap("backButton");
            }
            Assert.Equal(shown + 1, Count(Interstitial));
            // The count runs over the whole test, so each network's line appears once in total
            // across the three rounds.
            Assert.Equal(1, Count($"^.{network}. ({Interstitial})"));
            Assert.Equal(before + coin, coins.Value);
            Assert.Equal(loads + 1 - coin, Count("AdMob. load interstitial"));
        }
    }

    [Fact]
    public void InterstitialWaitsForTenSolvedPack1StagesThenShowsEveryThirdVisitPerPlace()
    {
        BootToTitle();
        PlayerPrefsAdControl.SetInterstitialProportion("100:100");
        Solve("Pack2", 15);
        Solve("Pack1", 9);
        // Below the threshold nothing shows: nine Pack1 stages are too few, and fifteen Pack2
        // stages do not count toward it.
        Assert.Equal(0, Enumerable.Range(0, 6).Sum(_ => Shows("result") + Shows("pause")));
        Solve("Pack1", 10);
        // Nine rounds after the tenth Pack1 stage; each row holds one round's result and pause
        // counts.
        var visits = Enumerable.Range(0, 9).Select(_ => new[] { Shows("result"), Shows("pause") }).ToArray();
        foreach (var place in new[] { 0, 1 })
        {
            // Turns each round that showed into its 1-based round number, e.g. shows in rounds 2,
            // 5 and 8 give {2, 5, 8}. The assert needs three shows spaced three apart, counted
            // separately per place, with any starting offset.
            var shown = visits.Select((n, i) => n[place] * (i + 1)).Where(i => i > 0).ToArray();
            Assert.Equal(new[] { shown[0], shown[0] + 3, shown[0] + 6 }, shown);
        }
    }

    [Fact]
    public void RectangleShowsOnTheLoadingOverlayAndPauseSizedByNativeScale()
    {
        BootToTitle();
        // The rectangle share is a single number: "100" sends the rectangle to AdMob, and "0"
        // further down switches it to i-mobile.
        PlayerPrefsAdControl.SetRectangleProportion("100");
        ScreenManager.Instance.ShowLoadingStageScreen("");
        // One frame lets the loading overlay request its rectangle.
        EngineHost.Step();
        const string loading = "medium rectangle YOUR_ADMOB_LOADING_RECTANGLE_AD_UNIT_ID at Center";
        Assert.Equal("[AdMob] show " + loading, output.Last());
        Assert.Equal(new Vector2(300, 250), UnityEngine.Object.FindObjectOfType<FixBannerSize>().GetComponent<RectTransform>().sizeDelta);
        RectangleBannerSwitcher.HideOnLoadingStage();
        Assert.Equal("[AdMob] hide " + loading, output.Last());
        PlayerPrefsAdControl.SetRectangleProportion("0");
        // The i-mobile view id is the last word of the earliest output line containing "PAUSE at";
        // the shown and hidden lines below must name that same view.
        var view = "[i-mobile] view " + output.First(l => l.Contains("PAUSE at")).Split(' ').Last();
        RectangleBannerSwitcher.ShowOnPause();
        Assert.Equal(view + " shown", output.Last());
        RectangleBannerSwitcher.HideOnPause();
        Assert.Equal(view + " hidden", output.Last());
    }

    [Fact]
    public void VideoMutesSoundAndRewardsOnceOnThePickedNetworkOrItsFallback()
    {
        BootToTitle();
        // Counts reward callbacks across all rounds.
        var rewards = 0;
        // 0:100 asks twice at once: AppLovin first, then maio while AppLovin reloads.
        foreach (var (share, asks, maio, appLovin) in new[] { ("100:100", 1, 1, 0), ("0:100", 2, 2, 1), ("0:0", 1, 2, 1) })
        {
            PlayerPrefsAdControl.SetVideoProportion(share);
            // Rewards expected after this round: one per ask, and none for 0:0.
            var expected = rewards + (share == "0:0" ? 0 : asks);
            for (var i = 0; i < asks; i++) VideoAdSwitcher.Show(() => rewards++);
            // Straight after Show the volume is 0 while a reward is pending, and stays 1 when
            // nothing was shown (0:0).
            Assert.Equal(expected == rewards ? 1 : 0, AudioListener.volume);
            // Two seconds let the video finish: every ask has paid once and the volume is back to
            // 1.
            EngineHost.Run(2);
            Assert.Equal((expected, 1f), (rewards, AudioListener.volume));
            // Show counts are cumulative: 100:100 shows maio once, 0:100 adds one AppLovin and one
            // maio show, and 0:0 adds neither.
            Assert.Equal((maio, appLovin), (Count("maio. show video"), Count("AppLovin. show rewarded video")));
        }
    }

    [Fact]
    public void PauseSchedulesRemindersAndTheFullLifeNoticeResumeCancels()
    {
        BootToTitle();
        // Boot cancels pending notifications exactly once.
        Assert.Single(output, "[Notifications] cancel all");
        // Reminder delays in seconds: 1, 3, 7, 14 and 30 days, each times 86400.
        var days = new[] { 1, 3, 7, 14, 30 }.Select(d => d * 86400);
        // The fifth space-separated word of each schedule line is parsed as its delay in seconds.
        Func<int[]> scheduled = () => output.Where(l => l.StartsWith("[Notifications] schedule")).Select(l => int.Parse(l.Split(' ')[4])).ToArray();
        EngineHost.Pause(true);
        Assert.Equal(days, scheduled());
        EngineHost.Pause(false);
        Assert.Equal("[Notifications] cancel all", output.Last());
        // Clearing the earlier lines lets the second pause be read on its own.
        output.Clear();
        LifeData.Instance.ConsumeOneLife();
        LifeData.Instance.ConsumeOneLife();
        EngineHost.Run(1);
        EngineHost.Pause(true);
        // This time one extra notification comes first, followed by the same five reminders.
        Assert.Equal(days, scheduled().Skip(1));
        // Two lives at 15 minutes each, less the second already run, put the full-life notice
        // about 1799 seconds away, within 900 to 1800.
        Assert.InRange(scheduled()[0], 900, 1800);
        Assert.EndsWith("ライフが全回復しました！", output.First(l => l.StartsWith("[Notifications]")));
    }

    [Fact]
    public void AnalyticsLogsTheVersionTitleClearsAndUnlocks()
    {
        BootToTitle();
        StageCardData.Instance.SetSolved("Pack1-03");
        PackDataCollection.Instance.UnlockPack("Pack2");
        // Every analytics line carries version 10: the title logs once at boot, then the solve and
        // the unlock log one line each, in that order.
        Assert.Equal(new[] { "title", "Clear:Pack1-03", "Unlock:Pack2" }.Select(s => $"[Analytics] screen {s} (version 10)"),
            output.Where(l => l.StartsWith("[Analytics]")));
    }

    [Fact]
    public void ALoggedExceptionKillsTheHostAndASecondPresenterIsDestroyed()
    {
        // The host as a child process; a login reply the game cannot parse makes it log an exception.
        var server = Path.Combine(data, "server");
        // CreateDirectory returns the new folder, so the reply file is written to
        // server/metadata.example/data.
        File.WriteAllText(Directory.CreateDirectory(Path.Combine(server, "metadata.example")).FullName + "/data", "{\"maintenance\": \"?\"}");
        // Both streams are redirected: commands go in on stdin and every printed line comes back
        // on stdout.
        var start = new ProcessStartInfo("dotnet", AppContext.BaseDirectory + "Host.dll") { RedirectStandardInput = true, RedirectStandardOutput = true };
        (start.Environment["GAME_SERVER"], start.Environment["GAME_DATA_PATH"]) = (server, data);
        using (var host = Process.Start(start))
        {
            // Taps start and then waits two seconds for the login reply; closing stdin marks the
            // end of the commands.
            host.StandardInput.Write("tap startButton\nwait 2\n");
            host.StandardInput.Close();
            // All output is read before WaitForExit, because waiting first can block if the child
            // fills the pipe.
            var lines = host.StandardOutput.ReadToEnd().Trim().Split('\n');
            host.WaitForExit();
            // Kill-on-exception stays enabled in the child, so the logged FormatException is its
            // last line and ends it with exit code 137.
            Assert.Equal(137, host.ExitCode);
            Assert.Equal("ENABLE KILL APP ON EXCEPTION", lines[0]);
            Assert.StartsWith("exception: FormatException", lines.Last());
        }

        BootToTitle();
        // After one frame the second presenter has destroyed itself, so Unity's equality makes it
        // false. The original KillAppOnException object survives, and the enable line is still
        // printed only once.
        var second = new GameObject("Second").AddComponent<KillAppOnExceptionPresenter>().gameObject;
        EngineHost.Step();
        Assert.False(second);
        Assert.True(GameObject.Find("KillAppOnException"));
        Assert.Single(output, "ENABLE KILL APP ON EXCEPTION");
    }
}
