/*
 * Builds Japanese display names for packs and stages from id strings. The pack number is made of
 * every digit in the pack id, and the stage number comes from the id's last two characters.
 */
using System.Text.RegularExpressions;
using System;

public class StageString
{
    public static string StageName(string packId, string stageId){
        return string.Format("パック{0} - {1}", packId.DetectNumber(), stageId.LastSubstringToInt());
    }

    public static string PackName(string packId){
        return string.Format("パック{0}", packId.DetectNumber());
    }
}

public static class StringExtension {

    public static string DetectNumber(this string str)
    {
        var regex = new Regex("[^0-9]");
        return regex.Replace(str, string.Empty);
    }

    public static int LastSubstringToInt(this string str)
    {
        // For example, "stage07" gives 7; ids shorter than two characters, or ending in
        // non-digits, throw.
        var s = str.Substring(str.Length-2, 2);
        return Int32.Parse(s);
    }
}
