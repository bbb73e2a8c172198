/*
 * Draws a one-row IMGUI button grid with one button per member of enum T, reading the value
 * through the getter and writing the selected index back through the setter on each OnGUI call.
 */
using System;
using System.Linq;
using UnityEngine;

public class EnumSelectionGrid<T>
{
    private Func<T> getValue;
    private Action<T> setValue;

    private string[] options;
    private int optionCount;

    private string style;
    public string Style {
        get {
            return style;
        }
        set {
            style = value;
        }
    }

    public EnumSelectionGrid(Func<T> getValue, Action<T> setValue)
    {
        this.getValue = getValue;
        this.setValue = setValue;
        this.options = GetOptions();
    }

    private static string[] GetOptions()
    {
        return Enum.GetValues(typeof(T))
            .Cast<T>()
            .Select(x => x.ToString())
            .ToArray();
    }

    public virtual void OnGUI()
    {
        if (options.Length >= 1)
        {
            if (style != null)
            {
                // The value is unboxed as int and used as the button index, so buttons match
                // members only when the values run 0, 1, 2 in declaration order.
                setValue(
                    (T)(object)GUILayout.SelectionGrid((int)(object)getValue(), options, options.Length, style)
                );
            }
            else
            {
                setValue(
                    (T)(object)GUILayout.SelectionGrid((int)(object)getValue(), options, options.Length)
                );
            }
        }
    }

}
