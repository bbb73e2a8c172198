using System;
using System.Globalization;
using UnityEngine;

/// <summary>The console start: boots, then runs frames and reads the player's commands on standard input.</summary>
static class Program
{
    const string Usage = "commands: tap NAME | key escape | touch X Y | drag X Y | release | contact A B | wait SECONDS | show | quit";

    static void Main(string[] args)
    {
        var stage = Array.IndexOf(args, "--stage");
        Boot.Start(Environment.GetEnvironmentVariable("GAME_DATA_PATH"), stage >= 0 && stage + 1 < args.Length ? args[stage + 1] : null);
        EngineHost.Run(1);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            var rest = line.Trim().Substring(w[0].Length).Trim();
            try
            {
                switch (w[0])
                {
                    case "tap": if (!EngineHost.Tap(rest)) EngineHost.Print("nothing to tap named " + rest); break;
                    case "key" when Enum.TryParse<KeyCode>(rest, true, out var key): EngineHost.Key(key); break;
                    case "touch": EngineHost.Touch(F(w[1]), F(w[2])); break;
                    case "drag": EngineHost.Drag(F(w[1]), F(w[2])); break;
                    case "release": EngineHost.Release(); break;
                    case "contact":
                        var (a, b) = (GameObject.Find(w[1]), GameObject.Find(w[2]));
                        if (a && b) EngineHost.Contact(a, b); else EngineHost.Print("no object named " + (a ? w[2] : w[1]));
                        break;
                    case "wait": EngineHost.Run(F(w[1])); continue;
                    case "show": Console.Write(EngineHost.Describe()); continue;
                    case "quit": EngineHost.Quit(); return;
                    default: Console.WriteLine(Usage); continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
                continue;
            }
            EngineHost.Run(1);
        }
        EngineHost.Quit();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
