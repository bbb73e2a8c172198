// Stand-in for UniRx: ObservableWWW and WWWErrorException, built on the engine's UnityWebRequest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine.Networking;

namespace UniRx
{
    /// <summary>Cold GET requests, one per subscription, on the frame loop; HTTP and network errors arrive as WWWErrorException.</summary>
    public static class ObservableWWW
    {
        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Observable.FromCoroutine<UnityWebRequest>(o => Send(url, headers, progress, o)).Select(r => r.downloadHandler.text);

        public static IObservable<byte[]> GetAndGetBytes(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Observable.FromCoroutine<UnityWebRequest>(o => Send(url, headers, progress, o)).Select(r => r.downloadHandler.data);

        static IEnumerator Send(string url, Dictionary<string, string> headers, IProgress<float> progress, IObserver<UnityWebRequest> observer)
        {
            var request = UnityWebRequest.Get(url);
            if (headers != null)
            {
                foreach (var header in headers) { request.SetRequestHeader(header.Key, header.Value); }
            }
            var operation = request.Send();
            while (!operation.isDone)
            {
                progress?.Report(operation.progress);
                yield return null;
            }
            progress?.Report(operation.progress);
            if (request.isError || request.responseCode >= 400) { observer.OnError(new WWWErrorException(request)); }
            else
            {
                observer.OnNext(request);
                observer.OnCompleted();
            }
        }
    }

    /// <summary>
    /// Lacks the Text and WWW properties of UniRx's exception, so the response body of a failed
    /// request is not reachable from here.
    /// </summary>
    public class WWWErrorException : Exception
    {
        public string RawErrorMessage { get; }
        public bool HasResponse { get; }
        public HttpStatusCode StatusCode { get; }
        public Dictionary<string, string> ResponseHeaders { get; }

        internal WWWErrorException(UnityWebRequest request)
            : base(request.error ?? request.responseCode + " error")
        {
            RawErrorMessage = Message;
            HasResponse = request.responseCode > 0;
            StatusCode = (HttpStatusCode)request.responseCode;
            ResponseHeaders = request.GetResponseHeaders() ?? new Dictionary<string, string>();
        }
    }
}
