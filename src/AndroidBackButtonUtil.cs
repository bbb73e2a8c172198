using System;
using UniRx;
using UnityEngine;

public static class AndroidBackButtonUtil
{
    /// <summary>
    /// Only the owner registered last gets the back key (Escape); dispose the result to release it.
    /// </summary>
    public static IDisposable BeginObserve(object owner, out IObservable<Unit> backButton)
    {
        IDisposable disposable;
        backButton = KeyInputMutex.Default.ObserveKeyDown(owner, KeyCode.Escape, out disposable);
        return disposable;
    }
}
