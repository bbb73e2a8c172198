/*
 * Pops in every child Image in turn: after 0.5 s, each 0.1 s tick snaps the next one to 1.25 scale
 * and tweens it back to 1 while its color goes to white.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class AnimateText : MonoBehaviour
{
    void Start()
    {
        var images = GetComponentsInChildren<UnityEngine.UI.Image>();
        var index = 0;
        Observable.Timer (System.TimeSpan.FromSeconds (0.5f))
        .Subscribe (_ =>
        {
            // Take stops the ticks at the image count, so index stays in range; with 5 images the
            // first starts at 0.6 s and the last settles at 1.3 s.
            Observable.Interval (System.TimeSpan.FromSeconds (0.1f))
            .Take (images.Length)
            .Subscribe (__ =>
            {
                var image = images[index++];
                var sequence = DOTween.Sequence ();
                image.transform.localScale = new Vector3 (1.25f, 1.25f, 1.25f);
                sequence.Append (image.transform
                    .DOScale (1f, 0.3f));
                sequence.Join (image.DOColor (Color.white, 0.3f));
                sequence.Play ();
            })
            .AddTo (this);
        })
        .AddTo (this);
    }
}
