/*
 * Stores booleans in PlayerPrefs as integers, 1 for true and 0 for false; any nonzero stored int
 * reads back as true.
 */
using System;
using UnityEngine;

public static class PlayerPrefsHelper 
{
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return Convert.ToBoolean(PlayerPrefs.GetInt(key, Convert.ToInt32(defaultValue)));
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, Convert.ToInt32(value));
    }
}
