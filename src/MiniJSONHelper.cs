/*
 * Reads typed values out of the object trees MiniJSON produces: the parse helpers cast the root to
 * a dictionary or list, and the getters read one key and return null when it is missing or holds
 * another type. Numeric getters accept several boxed number types and convert between them.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using MiniJSON;

public static class MiniJsonHelper
{
    public static Dictionary<string, object> ParseToDictionary(string json)
    {
        // The as cast gives null for a root of the other kind; for example, parsing "[1]" here
        // returns null.
        return Json.Deserialize(json) as Dictionary<string, object>;
    }

    public static List<object> ParseToList(string json)
    {
        return Json.Deserialize(json) as List<object>;
    }

    public static Dictionary<string, object> GetDictionary(Dictionary<string, object> dict, string key)
    {
        return dict.GetValueOrDefault(key) as Dictionary<string, object>;
    }

    public static List<object> GetList(Dictionary<string, object> dict, string key)
    {
        return dict.GetValueOrDefault(key) as List<object>;
    }

    /// <summary>
    /// Elements that are not objects are skipped, so the result can be shorter than the JSON array;
    /// a missing or non-array value returns null, not an empty list.
    /// </summary>
    public static List<T> GetObjectList<T>(Dictionary<string, object> dict, string key, Func<Dictionary<string, object>, T> selector)
    {
        var value = dict.GetValueOrDefault(key);
        var list = value as List<object>;
        if (list == null)
        {
            return null;
        }

        var ret = new List<T>(list.Count);
        foreach (var v in list)
        {
            var d = v as Dictionary<string, object>;
            if (d != null)
            {
                ret.Add(selector(d));
            }
        }
        return ret;
    }

    public static string GetString(Dictionary<string, object> dict, string key)
    {
        return dict.GetValueOrDefault(key, null) as string;
    }

    public static long? GetLong(Dictionary<string, object> dict, string key)
    {
        var value = dict.GetValueOrDefault(key);

        // Only a boxed long or int is read; a double such as 2.5 or a numeric string gives null
        // rather than being converted.
        if (value is long)
        {
            return (long)value;
        }
        else if (value is int)
        {
            return (int)value;
        }
        else
        {
            return default(long?);
        }
    }

    public static int? GetInt(Dictionary<string, object> dict, string key)
    {
        var value = dict.GetValueOrDefault(key);

        if (value is long)
        {
            // checked makes an out-of-range value throw, which becomes null; for example,
            // 3000000000 exceeds int's maximum of 2147483647 and returns null.
            try
            {
                return checked((int)(long)value);
            }
            catch (OverflowException)
            {
                return default(int?);
            }
        }
        else if (value is int)
        {
            return (int)value;
        }
        else
        {
            return default(int?);
        }
    }

    public static double? GetDouble(Dictionary<string, object> dict, string key)
    {
        var value = dict.GetValueOrDefault(key);

        if (value is double)
        {
            return (double)value;
        }
        else if (value is float)
        {
            return (float)value;
        }
        else if (value is long)
        {
            return (long)value;
        }
        else if (value is int)
        {
            return (int)value;
        }
        else
        {
            return default(double?);
        }
    }

    public static float? GetFloat(Dictionary<string, object> dict, string key)
    {
        var value = dict.GetValueOrDefault(key);

        // Narrowing a double to float can lose precision; for example, 0.1 comes back as the
        // nearest float, about 0.100000001.
        if (value is double)
        {
            return (float)(double)value;
        }
        else if (value is float)
        {
            return (float)value;
        }
        else if (value is long)
        {
            return (long)value;
        }
        else if (value is int)
        {
            return (int)value;
        }
        else
        {
            return default(float?);
        }
    }

    public static bool? GetBool(Dictionary<string, object> dict, string key)
    {
        var value = dict.GetValueOrDefault(key);

        // Only a real boolean counts; 0, 1 or the string "true" give null.
        if (value is bool)
        {
            return (bool)value;
        }
        else
        {
            return default(bool?);
        }
    }
}
