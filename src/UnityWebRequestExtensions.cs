/*
 * Wraps a UnityWebRequest in an observable that sends it inside a coroutine, then emits the
 * finished request once and completes.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using UniRx;

public static class UnityWebRequestExtensions
{
    public static IObservable<UnityWebRequest> SendAsync(this UnityWebRequest request)
    {
        return Observable.FromCoroutine<UnityWebRequest>(observer => Send(observer, request));
    }

    private static IEnumerator Send(IObserver<UnityWebRequest> observer, UnityWebRequest request)
    {
        // Network and HTTP errors are not raised through OnError, so subscribers must check the
        // request themselves.
        yield return request.Send();

        observer.OnNext(request);
        observer.OnCompleted();
    }
}
