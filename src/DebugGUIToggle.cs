/*
 * Draws a top-left button that reopens the hidden debug window, with the GUI scaled by the native
 * screen scale.
 */
using UnityEngine;

public class DebugGUIToggle : MonoBehaviour
{
	public DebugGUI.Window window;

	public bool visible = true;

    void OnGUI()
    {
        float scale = ScreenNativeScale.Get();
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), Vector2.zero);

        if (!window.visible && visible)
        {
            // The button returns true only on the frame it is clicked, which makes the window
            // visible.
            window.visible = GUI.Button(new Rect(5, 5, 100, 25), window.title);
        }
    }
}
