using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day's stamp in the daily bonus popup.
/// </summary>
public class DailyBonusStamp : MonoBehaviour
{
    public Transform balloon;
    public Transform silhouette;
    public Transform bonus;
    public Image flowersParent;

    /// <summary>
    /// Pops the balloon in; completes when the tween ends, and disposing kills the tween.
    /// </summary>
    public IObservable<Unit> PlayAsync()
    {
        return Observable.Create<Unit>(observer =>
        {
            var tween = balloon.ElasticScale(Vector2.zero, Vector2.one).OnComplete(() =>
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            });
            return Disposable.CreateWithState(tween, sequence => sequence.Kill());
        });
    }
}
