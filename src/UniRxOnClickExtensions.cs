/*
 * Turns a button's clicks into an observable whose notifications arrive 0.3 seconds after each
 * click.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public static class UniRxOnClickExtensions
{
    public static IObservable<Unit> DelayOnClickAsObservable(this Button button)
    {
        return button.onClick
                .AsObservable()
                .Delay(TimeSpan.FromSeconds(0.3));
    }
}
