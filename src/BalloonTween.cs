/*
 * Fades this object's Image to transparent over 1.5 s and back again forever, since -1 loops with
 * Yoyo reverse each pass.
 */
using DG.Tweening;
using UnityEngine;

public class BalloonTween : MonoBehaviour
{
    void Start()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(gameObject.GetComponent<UnityEngine.UI.Image> ().DOFade (0f, 1.5f));
        sequence.SetEase(Ease.InSine);
        sequence.SetLoops (-1, LoopType.Yoyo);
        sequence.Play();
    }
}
