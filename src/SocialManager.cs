/*
 * Shares text and an optional texture through AndroidSocialGate.StartShareIntent, passing an empty
 * first string and a short tag for each service. Initialize and Cleanup have empty bodies.
 */
using UnityEngine;
public class SocialManager
{
    public static void Initialize()
    {
    }

    public static void Cleanup()
    {
    }

    public static void PostFaceBook(string text, Texture2D texture = null)
    {
        AndroidSocialGate.StartShareIntent(string.Empty, text, texture, "face");
    }

    public static void PostTwitter(string text, Texture2D texture = null)
    {
        AndroidSocialGate.StartShareIntent(string.Empty, text, texture, "twi");
    }

    public static void PostLine(string text, Texture2D texture = null)
    {
        AndroidSocialGate.StartShareIntent(string.Empty, text, texture, "line");
    }
}
