// Stand-in for the AppLovin plugin: a rewarded video loads, plays to its reward and closes, reported to the listener object by message.
using UnityEngine;

public class AppLovin
{
    static readonly AppLovin plugin = new AppLovin();
    static string listener;
    static bool loaded;

    public static AppLovin getDefaultPlugin() => plugin;
    public void setAdListener(string gameObjectName) => listener = gameObjectName;
    public void setSdkKey(string sdkKey) => Debug.Log("[AppLovin] sdk key " + sdkKey);
    public void initializeSdk() => Debug.Log("[AppLovin] initialize");

    public static bool IsIncentInterstitialReady() => loaded;

    public static void LoadRewardedInterstitial()
    {
        Debug.Log("[AppLovin] load rewarded video");
        loaded = true;
        AdMessages.Send(listener, "onAppLovinEventReceived", "LOADEDREWARDED");
    }

    public static void ShowRewardedInterstitial()
    {
        Debug.Log("[AppLovin] show rewarded video");
        loaded = false;
        AdMessages.Send(listener, "onAppLovinEventReceived", "REWARDAPPROVEDINFO");
        AdMessages.Send(listener, "onAppLovinEventReceived", "HIDDENREWARDED");
    }
}
