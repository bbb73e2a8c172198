/*
 * Shows a captured screen image with buttons to share it on Facebook or Twitter with a fixed
 * message. Closing and the back key come from SimpleMessagePopup's Awake and OnDestroy, which the
 * overrides call first. SocialManager is set up in Awake and cleaned up in OnDestroy. The texture
 * is destroyed along with the popup.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShotPopup : SimpleMessagePopup
{
    public Button facebook;
    public Button twitter;
    public RawImage image;

    private IDisposable backButtonDisposable;

    public static GameObject Create()
    {
        return Create("ScreenShotPopup");
    }

    public void SetTexture(Texture2D texture)
    {
        this.image.texture = texture;
        // SetNativeSize must run first, so that sizeDelta holds the texture's own pixel size
        // before it is scaled.
        this.image.SetNativeSize();
        var size = this.image.rectTransform.sizeDelta;
        // The width is fixed at 480 and the height keeps the texture's aspect. Example: a
        // 1080×1920 capture becomes 480×853.3.
        this.image.rectTransform.sizeDelta = new Vector2(480f, 480f/size.x*size.y);
    }

    protected override void Awake()
    {
        base.Awake();
        SocialManager.Initialize();

        this.facebook.DelayOnClickAsObservable()
            .SubscribeWithState(this, (_, self) => self.PostOnFacebook())
            .AddTo(gameObject);

        this.twitter.DelayOnClickAsObservable()
            .SubscribeWithState(this, (_, self) => self.PostOnTwitter())
            .AddTo(gameObject);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SocialManager.Cleanup();
        // The captured screen is this popup's own texture.
        Destroy(image.texture);
    }

    void PostOnFacebook()
    {
        SocialManager.PostFaceBook("ボールを転がしていろんなぐでたまを集めよう！ #obmemex #ころころぐでたま #演算パズルゲーム", (Texture2D)image.texture);
    }

    void PostOnTwitter()
    {
        SocialManager.PostTwitter("ボールを転がしていろんなぐでたまを集めよう！ #obmemex #ころころぐでたま #演算パズルゲーム", (Texture2D)image.texture);
    }
}
