using UnityEngine;

public static class ScreenNativeScale
{
    /// <summary>
    /// Device pixels per density-independent pixel (160 dpi); 1 when the dpi is unknown.
    /// </summary>
    public static float Get()
    {
        return Screen.dpi > 0 ? Screen.dpi / 160f : 1f;
    }
}
