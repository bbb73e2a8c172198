/*
 * Extension methods that spring a Transform's X and Y scale together with an elastic ease over 0.6
 * s.
 */
using UnityEngine;
using DG.Tweening;

public static class TweenHelper {
    const float DURATION = 0.6f;
    const float Y_DELAY = 0.05f;

    public static Sequence ElasticScale(this Transform transform, float scaleX, float scaleY) {

        // SetDelay is called on the sequence, so both axes wait 0.05 s, and Join runs Y alongside
        // X; with no Play call, it starts under DOTween's autoplay setting.
        var sequence = DOTween.Sequence().Append(transform.DOScaleX(scaleX, DURATION)
            .SetEase(Ease.OutElastic))
            .SetDelay(Y_DELAY)
            .Join(transform.DOScaleY(scaleY, DURATION)
                .SetEase(Ease.OutElastic));

        return sequence;
    }


    public static Sequence ElasticScale(this Transform transform, Vector2 from, Vector2 to) {

        // When the sequence begins, OnStart snaps x and y to from and keeps z.
        var sequence = DOTween.Sequence().OnStart(() =>
        {
            Vector3 scale = transform.localScale;
            scale.x = from.x;
            scale.y = from.y;
            transform.localScale = scale;
        })
            .Append(transform.DOScaleX(to.x, DURATION)
                .SetEase(Ease.OutElastic))
            .SetDelay(Y_DELAY)
            .Join(transform.DOScaleY(to.y, DURATION)
                .SetEase(Ease.OutElastic));

        return sequence;
    }
}
