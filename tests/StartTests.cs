/*
 * Boots the game through StartGame and follows it through login and download to world select, and
 * through a server error that retries. The first test steps frame by frame to record each distinct
 * loading counter, then restarts on the same data folder to show that nothing downloads twice. The
 * second test points GAME_SERVER at an empty folder to force the error. It restores the variable
 * before the final retry and again in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start through the host's boot code: title, login, download, world select.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void StartDownloadsOnceThenOpensWorldSelect()
    {
        StartGame();
        var counters = new List<string>();
        var bar = 0f;
        // Records a counter only when it changes, so each of "[0/7]" to "[7/7]" appears once if
        // 120 steps cover the whole download.
        for (var i = 0; i < 120; i++)
        {
            EngineHost.Step();
            var loading = UnityEngine.Object.FindObjectOfType<Loading>();
            var text = loading ? loading.loadingCounterText.text : "";
            if (text != "" && counters.LastOrDefault() != text) counters.Add(text);
            if (loading) bar = loading.progressBar.fillAmount;
        }
        Assert.Equal(Enumerable.Range(0, 8).Select(n => $"[{n}/7]"), counters);
        Assert.Equal(1f, bar);
        Assert.Equal("SelectWorld", Screen);
        var packs = UnityEngine.Object.FindObjectsOfType<StagePackButton>().ToDictionary(p => p.packId, p => p.packButton.interactable);
        Assert.True(packs["Pack1"]);
        Assert.False(packs["Pack2"]);
        Assert.Equal(2, LoginManager.LocalDataRevision);
        // One file per counted download: seven in all.
        Assert.Equal(7, Directory.GetFiles(Path.Combine(data, "Downloads")).Length);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DailyBonusPopup>());

        // Same data folder: the revision is current, so nothing downloads and no second bonus the same day.
        File.Delete(Path.Combine(data, "Downloads", "pack1"));
        StartGame();
        EngineHost.Run(1.5f);
        Assert.Equal("SelectWorld", Screen);
        Assert.False(File.Exists(Path.Combine(data, "Downloads", "pack1")));
        Assert.Null(UnityEngine.Object.FindObjectOfType<DailyBonusPopup>());
    }

    [Fact]
    public void CommunicationErrorRetriesWhenAnswered()
    {
        var server = Environment.GetEnvironmentVariable("GAME_SERVER");
        // An empty folder as the server makes the connection fail.
        Environment.SetEnvironmentVariable("GAME_SERVER", Directory.CreateDirectory(Path.Combine(data, "empty-server")).FullName);
        try
        {
            StartGame();
            EngineHost.Run(1);
            Assert.Single(output, l => l.StartsWith("dialog: エラー: 通信に失敗しました。"));
            // Answering OK retries. The server is still empty, so a second error dialog appears.
            Assert.True(EngineHost.Tap("OK"));
            EngineHost.Run(1);
            Assert.Equal(2, output.Count(l => l.StartsWith("dialog: エラー")));

            // Restored before the next OK so the retry reaches world select.
            Environment.SetEnvironmentVariable("GAME_SERVER", server);
            Assert.True(EngineHost.Tap("OK"));
            EngineHost.Run(2);
            Assert.Equal("SelectWorld", Screen);
        }
        finally
        {
            // Restored here too because environment variables are process-wide, so a failed
            // assertion must not leave the empty server set.
            Environment.SetEnvironmentVariable("GAME_SERVER", server);
        }
    }
}
