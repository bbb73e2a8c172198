/*
 * Sets the linked base size to 300 by 250 times the native screen scale, so scale 2 gives 600 by
 * 500. Doing this in Awake puts the value in place before Start applies it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Zenject;

public class FixBannerSize : MonoBehaviour
{
    public IgnoreCanvasScale ignoreCanvasScale;

    void Reset()
    {
        ignoreCanvasScale = GetComponent<IgnoreCanvasScale>();
    }

    void Awake()
    {
        var scale = ScreenNativeScale.Get();

        ignoreCanvasScale.baseSize = new Vector2(300 * scale, 250 * scale);
    }
}
