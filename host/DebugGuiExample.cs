// Debug GUI example (`--debug-gui`): a DebugGUI.Window with a control of each kind, driven by the host's commands.
using System;
using DebugGUI;
using UnityEngine;

enum Speed { Slow, Normal, Fast }

/// <summary>
/// Lets a tab hold raw GUILayout code: Draw just runs draw, so a null draw throws when Draw is
/// called.
/// </summary>
class DrawAction : Control
{
    public Action draw;
    public override void Draw() => draw();
}

static class DebugGuiExample
{
    public static void Start(string dataPath)
    {
        EngineHost.Reset(dataPath);
        var go = new GameObject("DebugGUI");
        var window = go.AddComponent<DebugGUI.Window>();
        window.sizeMode = DebugGUI.Window.SizeMode.Percent;
        window.width = 50;
        window.height = 60;
        go.AddComponent<DebugGUIToggle>().window = window;

        // These locals are captured by the lambdas below, so every control reads and writes the
        // same values across frames.
        int count = 0, level = 0;
        var sound = true;
        var speed = Speed.Normal;
        // The grid reads level through the getter and writes the picked index through the setter;
        // level starts at 0.
        var grid = new SelectionGrid(() => level, i => level = i, new[] { "Easy", "Hard" });
        var enumGrid = new EnumSelectionGrid<Speed>(() => speed, v => speed = v);
        ListBoxCallback log = o => Debug.Log($"picked {o.name} ({o.value})");
        // ++count increments before formatting, so the first press logs "Log pressed 1".
        window.controls.Add(new DebugGUI.Button("Log", () => Debug.Log($"Log pressed {++count}")));
        // The text is built on each call, so it shows current values, for example "count 1, sound
        // True, level 0, speed Normal".
        window.controls.Add(new LabelField("State", () => $"count {count}, sound {sound}, level {level}, speed {speed}"));
        window.controls.Add(new DebugGUI.Toggle("Sound", () => sound, v => sound = v));
        window.controls.Add(new DebugGUI.Space());
        window.controls.Add(new TabControl(new[]
        {
            new TabPage("Lists", new Panel(new Control[]
            {
                new ListBox("Colour", new[] { new ListBoxOption("Red", 1), new ListBoxOption("Blue", 2) }, log),
                new ScrollListBox("Size", new[] { new ListBoxOption("Small"), new ListBoxOption("Large") }, log),
            })),
            new TabPage("Grids", new DrawAction { draw = () =>
            {
                // Both grids are drawn by calling their OnGUI here, inside DrawAction, rather than
                // being added to the window as controls.
                grid.OnGUI();
                enumGrid.OnGUI();
                // The three stacked scopes are disposed in reverse order when the block ends,
                // Horizontal first and Color last.
                using (GuiScope.Color(Color.red))
                using (GuiScope.Enabled(false))
                using (GuiScope.Horizontal())
                {
                    GUILayout.Label("In a GuiScope:");
                    GUILayout.Button("Disabled");
                }
            } }),
        }));
    }
}
