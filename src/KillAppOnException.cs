/*
 * Once enabled, turns any logged exception into a hard stop: a player build kills its own process,
 * while the editor pauses play through Debug.Break.
 */
using System.Diagnostics;
using UnityEngine;

public static class KillAppOnException
{
    static bool enabled = false;
    public static void Enable()
    {
        // Repeated Enable calls return here, so the handler is attached at most once.
        if (enabled) return;
        enabled = true;

        Application.logMessageReceived += LogMessageReceived;
    }

    public static void Disable()
    {
        if (!enabled) return;
        enabled = false;

        Application.logMessageReceived -= LogMessageReceived;
    }

    static void LogMessageReceived(string message, string stackTrace, LogType logType)
    {
        if (logType == LogType.Exception)
        {
            if (!Application.isEditor)
            {
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                UnityEngine.Debug.Break();
            }
        }
    }
}
