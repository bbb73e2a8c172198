/*
 * Holds the Animator off while a tween pauses 1.2 s and scales the button to 1.2 and back, then
 * re-enables the Animator.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonTween : MonoBehaviour
{

    [SerializeField]
    private UnityEngine.Animator buttonAnimation;

    private Sequence sequence;



    private void Awake ()
    {
        buttonAnimation.enabled = false;
    }

    void Start ()
    {
        sequence = DOTween.Sequence ();
        sequence.AppendInterval (1.2f);
        sequence.Append (gameObject.transform.DOScale (1.2f, 0.45f).SetEase (Ease.OutSine));
        sequence.SetLoops (2, LoopType.Yoyo);
        sequence.OnComplete (() => {
            buttonAnimation.enabled = true;
        });
        sequence.Play ();
    }

    /// <summary>
    /// A killed sequence skips OnComplete, so after Stop the Animator stays disabled; Start must
    /// have run before Stop is called.
    /// </summary>
    public void Stop ()
    {
        sequence.Kill ();
    }


}
