using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the tests that start the game through the host's boot code: an own data folder, the
/// printed output, and the way from the title to world select.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> output = new List<string>();

    protected GameTest() { EngineHost.Output += output.Add; }

    public virtual void Dispose()
    {
        EngineHost.Output -= output.Add;
        EngineHost.Reset(data);
        Directory.Delete(data, true);
    }

    protected void StartGame()
    {
        Boot.Start(data);
        KillAppOnException.Disable();
        EngineHost.Run(1);
        Tap("startButton", 0);
    }

    /// <summary>Title, login and download, then world select with the first day's bonus closed.</summary>
    protected void StartToWorldSelect()
    {
        StartGame();
        EngineHost.Run(3);
        Tap("closeButton");
    }

    protected static void Tap(string name, float seconds = 1)
    {
        if (!EngineHost.Tap(name)) throw new InvalidOperationException("nothing to tap: " + name + "\n" + EngineHost.Describe());
        EngineHost.Run(seconds);
    }

    protected static string Screen => ScreenManager.Instance.stateManager.current.name;
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static int Coins => UserCoinData.Instance.NumberOfCoin.Value;
    protected static int Lives => LifeData.Instance.NumberOfLife.Value;

    /// <summary>The back key, then a second of frames.</summary>
    protected static void Back()
    {
        EngineHost.Key(KeyCode.Escape);
        EngineHost.Run(1);
    }
}
