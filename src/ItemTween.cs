/*
 * Grows the item from scaleValue to its current scale in 0.55 s with an overshoot; a scaleValue of
 * 0 makes it grow from nothing.
 */
using UnityEngine;
using DG.Tweening;

public class ItemTween : MonoBehaviour
{
    [SerializeField]
    private float scaleValue;

    void Start()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(gameObject.transform.DOScale(scaleValue, 0.55f)
            .SetEase(Ease.OutBack)
            .From());
        sequence.Play();
    }
}
