/*
 * Wraps ObservableWWW requests with error logging and a timeout. Get sends the UserCoinData access
 * token as an Authorization header, and GetAndGetBytes appends a time-based query to the URL. Both
 * ignore WWWErrorException through CatchIgnore, so an HTTP failure ends the stream with no value
 * instead of an error.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class ObservableWWWUser
{
	public static IObservable<string> Get(string url, Progress<float> progress)
	{
		if (progress != null) { progress.Report (0f); }
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("Authorization", UserCoinData.Instance.AccessToken);
		// Only WWWErrorException is swallowed; the 30-second timeout applies after it, so a
		// stalled request still fails with a timeout error.
		return ObservableWWW.Get (url, headers, progress).CatchIgnore ((UniRx.WWWErrorException ex) => {
			Debug.Log (ex.RawErrorMessage);
			if (ex.HasResponse) { Debug.LogError ("statusCode:" + ex.StatusCode); }
			foreach (var keyValue in ex.ResponseHeaders) { Debug.LogError ("key value: " + keyValue.Key + ":" + keyValue.Value); }
		}).Timeout (TimeSpan.FromSeconds (30));
	}

	public static IObservable<byte[]> GetAndGetBytes(string url, Progress<float> progress)
	{
		// The query value changes with the current time, so repeated requests get different URLs.
		url = url + "?time=" + DateTime.Now.GetHashCode ();
		// Byte downloads get 300 seconds before timing out, compared with 30 for Get.
		return ObservableWWW.GetAndGetBytes(url, null, progress).CatchIgnore ((UniRx.WWWErrorException ex) => {
			Debug.Log (ex.RawErrorMessage);
			if (ex.HasResponse) { Debug.LogError ("statusCode:" + ex.StatusCode); }
			foreach (var keyValue in ex.ResponseHeaders) { Debug.LogError ("key value: " + keyValue.Key + ":" + keyValue.Value); }
		}).Timeout (TimeSpan.FromSeconds (300));
	}
}
