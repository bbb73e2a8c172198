/*
 * Draws an IMGUI selection grid of string options, reading the selected index through a getter and
 * writing the user's choice back through a setter. OnGUI must be called during a Unity OnGUI pass,
 * and Style, when set, is passed to GUILayout as the style name.
 */
using System;
using UnityEngine;

public class SelectionGrid
{
    Func<int> getIndex;
    Action<int> setIndex;
    string[] options;
    int optionCount;
    /// <summary>
    /// This form uses options.Length as the column count, which puts all options on one row.
    /// </summary>
    public SelectionGrid(Func<int> getIndex, Action<int> setIndex, string[] options)
    : this(getIndex, setIndex, options, options.Length)
    {
    }

    public SelectionGrid(Func<int> getIndex, Action<int> setIndex, string[] options, int optionCount)
    {
        this.getIndex = getIndex;
        this.setIndex = setIndex;
        this.options = options;
        this.optionCount = optionCount;
    }

    string style;
    public string Style
    {
        set {
            style = value;
        }
        get {
            return style;
        }
    }

    public virtual void OnGUI()
    {
        // An empty options array draws nothing and leaves the index untouched.
        if (options.Length < 1)
        {
            return;
        }

        if (style != null)
        {
            setIndex(GUILayout.SelectionGrid(getIndex(), options, optionCount, style));
        }
        else
        {
            setIndex(GUILayout.SelectionGrid(getIndex(), options, optionCount));
        }
    }
}
