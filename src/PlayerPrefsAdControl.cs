/*
 * Stores a proportion string for each ad kind (banner, rectangle, interstitial, video) in
 * PlayerPrefs under a fixed key, and reads it back as integers split on colons. Each setter must
 * run before its getter, because the getter parses whatever string is stored.
 */
using UnityEngine;
using System.Linq;

public class PlayerPrefsAdControl
{
    public static void SetBannerProportion(string proportion)
    {
        PlayerPrefs.SetString("Banner", proportion);
    }

    public static int[] GetBannerProportion()
    {
        // A stored "3:1" returns {3, 1}; an unset key reads as an empty string, on which int.Parse
        // throws a FormatException.
        return PlayerPrefs.GetString("Banner").Split(':').Select(int.Parse).ToArray();
    }

    public static void SetRectangleProportion(string proportion)
    {
        PlayerPrefs.SetString("Rectangle", proportion);
    }

    public static int[] GetRectangleProportion()
    {
        return PlayerPrefs.GetString("Rectangle").Split(':').Select(int.Parse).ToArray();
    }

    public static void SetInterstitialProportion(string proportion)
    {
        PlayerPrefs.SetString("Interstitial", proportion);
    }

    public static int[] GetInterstitialProportion()
    {
        return PlayerPrefs.GetString("Interstitial").Split(':').Select(int.Parse).ToArray();
    }

    public static void SetVideoProportion(string proportion)
    {
        PlayerPrefs.SetString("Video", proportion);
    }

    public static int[] GetVideoProportion()
    {
        return PlayerPrefs.GetString("Video").Split(':').Select(int.Parse).ToArray();
    }
}
