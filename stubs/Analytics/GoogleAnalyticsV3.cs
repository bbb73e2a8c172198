// Stand-in for Google Analytics for Unity (the GoogleAnalyticsV3 component): screens are logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;
    public string bundleVersion;

    void Awake() => instance = this;

    public void LogScreen(string title) => Debug.Log("[Analytics] screen " + title + " (version " + bundleVersion + ")");
}
