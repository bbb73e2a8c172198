/*
 * Wraps IMGUI settings and layout Begin/End pairs in disposable structs so a using block restores
 * or closes them. Each factory applies its change or begin call immediately and returns a struct
 * whose Dispose undoes it. Dispose order must therefore mirror call order, which nested using
 * blocks give naturally.
 */
using System;
using UnityEngine;

public static class GuiScope
{
    /// <summary>
    /// GUI.enabled のスコープ処理。
    /// using (GuiScope.Enabled(bool)) { }
    /// であらわす
    /// </summary>
    public static EnabledDisposable Enabled(bool enabled)
    {
        // The previous value is saved before the change, so nesting works: outer Enabled(false)
        // saves true, inner Enabled(true) saves false; leaving the inner block restores false,
        // leaving the outer restores true.
        var oldValue = GUI.enabled;
        GUI.enabled = enabled;

        return new EnabledDisposable(oldValue);
    }

    public struct EnabledDisposable : IDisposable
    {
        bool oldValue;

        public EnabledDisposable(bool oldValue)
        {
            this.oldValue = oldValue;
        }

        public void Dispose()
        {
            GUI.enabled = oldValue;
        }
    }

    /// <summary>
    /// GUI.color のスコープ処理。
    /// using (GuiScope.Color(Color)) { }
    /// であらわす
    /// </summary>
    public static ColorDisposable Color(Color color)
    {
        // Same save-then-set pattern as Enabled; any GUI.color assignment made inside the block is
        // overwritten on Dispose.
        var oldValue = GUI.color;
        GUI.color = color;

        return new ColorDisposable(oldValue);
    }

    public struct ColorDisposable : IDisposable
    {
        Color oldValue;

        public ColorDisposable(Color oldValue)
        {
            this.oldValue = oldValue;
        }

        public void Dispose()
        {
            GUI.color = oldValue;
        }
    }

    /// <summary>
    /// GUILayout.BeginHorizontal() ～ GUILayout.EndHorizontal()
    /// スコープ処理。
    /// using (GuiScope.Horizontal()) { }
    /// であらわす
    /// </summary>
    public static HorizontalDisposable Horizontal()
    {
        GUILayout.BeginHorizontal();
        return new HorizontalDisposable();
    }

    /// <summary>
    /// Carries no state: Dispose just calls EndHorizontal, so it must pair with exactly one
    /// Horizontal call.
    /// </summary>
    public struct HorizontalDisposable : IDisposable
    {
        public void Dispose()
        {
            GUILayout.EndHorizontal();
        }
    }

    /// <summary>
    /// GUILayout.BeginVertical() ～ GUILayout.EndVertical()
    /// スコープ処理。
    /// using (GuiScope.Vertical()) { }
    /// であらわす
    /// </summary>
    public static VerticalDisposable Vertical()
    {
        GUILayout.BeginVertical();
        return new VerticalDisposable();
    }

    public struct VerticalDisposable : IDisposable
    {
        public void Dispose()
        {
            GUILayout.EndVertical();
        }
    }

    /// <summary>
    /// Places GUILayout content inside a fixed screen rectangle; the matching EndArea runs on
    /// Dispose.
    /// </summary>
    public static AreaDisposable Area(Rect rect)
    {
        GUILayout.BeginArea(rect);
        return new AreaDisposable();
    }

    public struct AreaDisposable : IDisposable
    {
        public void Dispose()
        {
            GUILayout.EndArea();
        }
    }

    public static ScrollViewDisposable ScrollView(
        ref Vector2 scrollPosition
        )
    {
        // The ref parameter receives the position BeginScrollView returns, so the caller's stored
        // offset follows user scrolling across frames.
        scrollPosition = GUILayout.BeginScrollView(
            scrollPosition
            );
        return new ScrollViewDisposable();
    }
    /// <summary>
    /// GUILayout.BeginScrollView()
    /// ～ GUILayout.EndScrollView()
    /// スコープ処理。
    /// using (GuiScope.ScrollView(..)) { }
    /// であらわす
    /// </summary>
    public static ScrollViewDisposable ScrollView(
        ref Vector2 scrollPosition,
        params GUILayoutOption[] options
        )
    {
        scrollPosition = GUILayout.BeginScrollView(
            scrollPosition,
            options
            );
        return new ScrollViewDisposable();
    }

    public struct ScrollViewDisposable : IDisposable
    {
        public void Dispose()
        {
            GUILayout.EndScrollView();
        }
    }
}
