// Part of the ad SDK stand-ins: delivers an SDK callback to a GameObject, found by name, as a message on the next frame.
using UnityEngine;

internal static class AdMessages
{
    internal static void Send(string objectName, string method, string arg) => EngineHost.Post(() =>
    {
        var target = GameObject.Find(objectName);
        if (target == null) Debug.Log($"[Ads] no object '{objectName}' for {method}");
        else target.SendMessage(method, arg);
    });
}
