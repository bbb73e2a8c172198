/*
 * Turns 180 degrees when switched and goes back to zero rotation on retry, or on play if it has
 * not been switched.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;

public class SwitchableRotationBlock : MonoBehaviour, ISwitchable {

    bool IsSwitched;

    void Start()
    {
        GUIController.Instance.ObservePlayClick().Subscribe(
            _ => { 
                if(!IsSwitched)
                {
                    gameObject.transform.rotation = Quaternion.Euler(0,0,0);
                }
            }
        ).AddTo(this);

        GUIController.Instance.ObserveRetryClick().Subscribe(
            _ => { 
                gameObject.transform.rotation = Quaternion.Euler(0,0,0);
                IsSwitched = false;
            }       
        ).AddTo(this);
    }

    public void Switch(){
        // Rotation is zeroed first because the tween is relative, so each switch ends at 180 and
        // does not add to an earlier turn; the turn takes 1 second and slows near the end.
        gameObject.transform.rotation = Quaternion.Euler(0,0,0);
        IsSwitched = true;

        var sequence = DOTween.Sequence();
        sequence.Append(
            transform.DORotate(new Vector3(0,0,180), 1.0f)
                .SetRelative(true)
                .SetEase(Ease.OutCubic)
        );
        sequence.Play();
    }
}
