/*
 * Animates a popup's appearance and removal with DOTween. Awake sets the start state: the panel is
 * scaled to 0.9, its alpha is 0.2 and the background is transparent. Start then grows and fades
 * everything in. OnClose shrinks and fades everything out, then runs an optional callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupTween : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Image background;

    /// <summary>
    /// The background alpha from the prefab, saved in Awake so that Start can fade back to it
    /// rather than to full opacity.
    /// </summary>
    private float bgAlpha;

    public void OnClose(Action OnSequenceCallback)
    {
        var sequence = DOTween.Sequence();
        // Join makes the two fades run at the same time as this scale, so the whole close takes
        // 0.3 s and not 0.9 s.
        sequence.Append(canvasGroup.transform.DOScale(0.1f, 0.3f).SetEase(Ease.OutCubic));
        sequence.Join(canvasGroup.DOFade(0, 0.3f).SetEase(Ease.OutCubic));
        sequence.Join(background.DOFade(0, 0.3f).SetEase(Ease.OutCubic));
        // The callback runs only after the tweens finish, so a caller that destroys the object
        // here does not cut the animation short.
        sequence.AppendCallback(() =>
        {
            if (OnSequenceCallback != null)
            {
                OnSequenceCallback();
            }
        });
        sequence.Play();
    }

    void Awake()
    {
        // 初期scale
        canvasGroup.transform.localScale = new Vector3(0.9f, 0.9f, 1);

        // 初期alpha
        canvasGroup.alpha = 0.2f;

        var color = background.color;
        this.bgAlpha = color.a;
        color.a = 0;
        background.color = color;
    }

    void Start()
    {
        TweenHelper.ElasticScale(canvasGroup.transform, 1f, 1f);
        canvasGroup.DOFade(1, 0.4f).SetEase(Ease.OutCubic);
        background.DOFade(this.bgAlpha, 0.4f).SetEase(Ease.OutCubic);
    }
}
