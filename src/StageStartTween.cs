/*
 * Keeps the Animator off while the object scales to 1.2 with an overshoot in 0.3 s and back again
 * (two Yoyo loops, 0.6 s in all), then turns the Animator on.
 */
using UnityEngine;
using DG.Tweening;

public class StageStartTween : MonoBehaviour
{
    [SerializeField]
    private Animator buttonAnimation;

    private void Awake ()
    {
        buttonAnimation.enabled = false;
    }

    void Start()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(gameObject.transform
            .DOScale(1.2f, 0.3f)
            .SetEase(Ease.OutBack));
        sequence.SetLoops(2, LoopType.Yoyo);
        sequence.OnComplete ( () =>
        {
            buttonAnimation.enabled = true;
        });
        sequence.Play();
    }
}
