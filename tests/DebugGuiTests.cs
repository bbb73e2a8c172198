/*
 * Builds a bare DebugGUI window on a reset host and checks its controls, layout and toggle only
 * through taps, touches and frame steps. Each control gets lambdas over local variables, so the
 * asserts read the locals after the GUI passes have called back.
 */
using DebugGUI;
using UnityEngine;
using Xunit;

public class DebugGuiTests
{
    /// <summary>
    /// Every call resets to the same temp folder, giving each test a fresh scene.
    /// </summary>
    static DebugGUI.Window NewWindow(DebugGUI.Window.SizeMode mode = DebugGUI.Window.SizeMode.Pixel, float size = 320)
    {
        EngineHost.Reset(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "debuggui-tests"));
        var w = new GameObject("DebugGUI").AddComponent<DebugGUI.Window>();
        w.sizeMode = mode;
        w.width = w.height = size;
        return w;
    }

    static void Tap(string text)
    {
        Assert.True(EngineHost.Tap(text), text);
        // One frame after the tap lets the GUI pass apply it.
        EngineHost.Step();
    }

    [Fact]
    public void ControlsCallBackThroughAGuiPass()
    {
        var w = NewWindow();
        int presses = 0, level = 0;
        var sound = false;
        ListBoxOption picked = null;
        var grid = new SelectionGrid(() => level, i => level = i, new[] { "Easy", "Hard" });
        w.controls.Add(new DebugGUI.Button("Go", () => presses++));
        w.controls.Add(new LabelField("Presses", () => presses.ToString()));
        w.controls.Add(new DebugGUI.Toggle("Sound", () => sound, v => sound = v));
        w.controls.Add(new ListBox(new[] { new ListBoxOption("Red", 1) }, o => picked = o));
        w.controls.Add(new TabControl(new[] { new TabPage("A", new Control()), new TabPage("B", new Grid { grid = grid }) }));
        EngineHost.Step();
        // Tab A is selected at first, so the grid on tab B is not drawn and "Hard" cannot be
        // tapped.
        Assert.False(EngineHost.Tap("Hard"));
        Tap("Go");
        Tap("Sound");
        Tap("Red");
        Tap("B");
        Tap("Hard");
        EngineHost.Step();
        Assert.Equal((1, true, 1, 1), (presses, sound, (int)picked.value, level));
        Assert.Contains("\"Presses\" \"1\"", EngineHost.Describe());
    }

    /// <summary>
    /// Wraps the selection grid as a tab page's content.
    /// </summary>
    class Grid : Control
    {
        public SelectionGrid grid;
        public override void Draw() => grid.OnGUI();
    }

    [Fact]
    public void WindowIsCentredResizesByItsCornerAndKeeps100x100()
    {
        var w = NewWindow(DebugGUI.Window.SizeMode.Percent, 50);
        EngineHost.Step();
        // The screen is 960 by 540. At 50 percent the window is 480 by 270, centred at (240, 135).
        // At 320 pixels, x = (960 − 320) / 2 = 320 and y = (540 − 320) / 2 = 110.
        Assert.Equal(new Rect(240, 135, 480, 270), w.rect);
        w = NewWindow();
        EngineHost.Step();
        Assert.Equal(new Rect(320, 110, 320, 320), w.rect);
        // Touch y counts from the bottom, so 540 − 425 is GUI y 425, just inside the window's
        // bottom-right corner at (640, 430).
        EngineHost.Touch(630, 540 - 425);
        EngineHost.Step();
        // Dragging by (+60, +50) grows the window to 380 by 370.
        EngineHost.Drag(690, 540 - 475);
        EngineHost.Step();
        Assert.Equal(new Rect(320, 110, 380, 370), w.rect);
        // Dragging past the top-left would make the size negative, so it stops at the 100 by 100
        // minimum.
        EngineHost.Drag(0, 540);
        EngineHost.Step();
        EngineHost.Release();
        EngineHost.Step();
        Assert.Equal(new Rect(320, 110, 100, 100), w.rect);
    }

    [Fact]
    public void ToggleBringsTheClosedWindowBack()
    {
        var w = NewWindow();
        w.gameObject.AddComponent<DebugGUIToggle>().window = w;
        EngineHost.Step();
        // The toggle button appears only while the window is closed.
        Assert.False(EngineHost.Tap("Debug GUI"));
        Tap("x");
        Assert.False(w.visible);
        EngineHost.Step();
        Tap("Debug GUI");
        Assert.True(w.visible);
    }
}
