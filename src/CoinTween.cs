/*
 * Grows the coin from 0.2 scale to its current scale in 0.6 s; From() makes the given value the
 * start point, and OutBack overshoots slightly.
 */
using DG.Tweening;
using UnityEngine;

public class CoinTween : MonoBehaviour
{
    void Start()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(gameObject.transform.DOScale(0.2f, 0.6f)
            .SetEase(Ease.OutBack)
            .From());
        sequence.Play();
    }
}
