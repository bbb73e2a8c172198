/*
 * Sets the GoogleAnalyticsV3 bundle version to the Android version code. Without that component
 * nothing happens, and a null version destroys the object.
 */
using UnityEngine;

public class GAInit : MonoBehaviour {
    void Awake () {
        var ga = GetComponent<GoogleAnalyticsV3>();
        if (!ga) { return; }
        var version = GetVersion();
        if (version == null) { Destroy(this.gameObject); return; }
        ga.bundleVersion = version;
    }

    static string GetVersion()
    {
        return AndroidVersion.GetVersionCode().ToString();
    }
}
