/*
 * Pulses the text between its scale and 1.15, 0.7 s each way, forever (-1 loops with Yoyo).
 */
using UnityEngine;
using DG.Tweening;

public class TextScaleTween : MonoBehaviour
{

    void Start ()
    {
        var sequence = DOTween.Sequence ();
        sequence.Append (gameObject.transform
                        .DOScale (1.15f, 0.7f)
                        .SetEase (Ease.InOutQuad));
        sequence.SetLoops (-1, LoopType.Yoyo);

        sequence.Play ();
    }

}
