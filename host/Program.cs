/*
 * Picks what to start from the arguments: --debug-gui opens the GUI example, otherwise a normal
 * boot, or the stage test when --stage is followed by an id. It calls EngineHost.Run(1) once, then
 * reads one command per line until input ends or a quit is requested. Handled commands are
 * followed by EngineHost.Run(1), except wait, show, quit and unknown words. A command whose
 * arguments don't fit its guard falls through to the usage text.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>The console start: boots, then runs frames and reads the player's commands on standard input.</summary>
static class Program
{
    const string Usage = "commands: tap NAME | key escape | touch X Y | drag X Y | release | contact A B | separate A B | wait SECONDS | pause | resume | show | quit";

    static void Main(string[] args)
    {
        var stage = Array.IndexOf(args, "--stage");
        var data = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        if (args.Contains("--debug-gui")) DebugGuiExample.Start(data);
        else Boot.Start(data, stage >= 0 && stage + 1 < args.Length ? args[stage + 1] : null);
        EngineHost.Run(1);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // rest keeps everything after the first word, inner spaces included, so "tap Play
            // Button" looks for "Play Button".
            var rest = line.Trim().Substring(w[0].Length).Trim();
            var n = w.Skip(1).Select(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
            // A word that fails to parse becomes NaN, so numbers is true only when there is at
            // least one argument and every one parsed; "touch 3 x" gives false and prints the
            // usage.
            var numbers = n.Length > 0 && !n.Any(float.IsNaN);
            switch (w[0])
            {
                case "tap": if (!EngineHost.Tap(rest)) EngineHost.Print("nothing to tap named " + rest); break;
                // The name is matched ignoring case, so "key escape" gives KeyCode.Escape; an
                // unknown name fails the guard and prints the usage.
                case "key" when Enum.TryParse<KeyCode>(rest, true, out var key): EngineHost.Key(key); break;
                case "touch" when numbers && n.Length == 2: EngineHost.Touch(n[0], n[1]); break;
                case "drag" when numbers && n.Length == 2: EngineHost.Drag(n[0], n[1]); break;
                case "release": EngineHost.Release(); break;
                // The guard covers both words, and GameObject.Find gets single words, so object
                // names with spaces can't be used here.
                case "contact" or "separate" when w.Length == 3:
                    var (a, b) = (GameObject.Find(w[1]), GameObject.Find(w[2]));
                    // When both objects are missing, only the first name is reported.
                    if (a && b && w[0] == "contact") EngineHost.Contact(a, b); else if (a && b) EngineHost.Separate(a, b); else EngineHost.Print("no object named " + (a ? w[2] : w[1]));
                    break;
                // continue skips the Run(1) below, so wait advances only by its own Run call.
                case "wait" when numbers && n.Length == 1: EngineHost.Run(n[0]); continue;
                case "pause": EngineHost.Pause(true); break;
                case "resume": EngineHost.Pause(false); break;
                case "show": Console.Write(EngineHost.Describe()); continue;
                case "quit": EngineHost.Quit(); return;
                default: Console.WriteLine(Usage); continue;
            }
            EngineHost.Run(1);
        }
        EngineHost.Quit();
    }
}
