/*
 * Makes the most recently awakened TextPopupAd reachable through the static Current property.
 */
using UnityEngine;

public class TextPopupAd : MonoBehaviour
{
    public static TextPopupAd Current
    {
        get { return current; }
    }

    private static TextPopupAd current = null;

    public void LockBy(object owner)
    {
    }

    public void UnlockBy(object owner)
    {
    }

    // Use this for initialization
    void Awake()
    {
        // A later Awake replaces the earlier one.
        current = this;
    }

    public static void Show()
    {
        if (Application.isEditor) return;
    }
}
