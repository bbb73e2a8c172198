using UnityEngine;
using System.Collections;

using UnityEngine.UI;

/// <summary>
/// Full-screen image fade driven by unscaled real time, so it still runs while the game is paused.
/// </summary>
public class LightGameColorCurtain : MonoBehaviour {
	[SerializeField] float fadeTime;

	public Coroutine FadeIn(System.Action onFinish = null) => FadeTo(1, onFinish);

	public Coroutine FadeOut(System.Action onFinish = null) => FadeTo(0, onFinish);

	public Coroutine FadeTo(float alpha, System.Action onFinish = null)
	{
		// Stops any running fade so two fades never write alpha at once.
		this.StopAllCoroutines();
		// Activated first because a coroutine cannot start on an inactive object.
		this.gameObject.SetActive(true);
		return StartCoroutine(CR_FadeTo(alpha, onFinish));
	}

	IEnumerator CR_FadeTo(float destAlpha, System.Action onFinish)
	{
		float startAlpha = GetComponent<Image>().color.a;
		float startTime = Time.realtimeSinceStartup;
		
		// Waits one frame before the first step.
		yield return 0;
		
		float lerpT = 0;
		while (lerpT < 1) {
			// A fadeTime of zero or less jumps straight to the target instead of dividing by zero.
			if (fadeTime <= 0) {
				lerpT = 1;
			}
			else {
				lerpT = (Time.realtimeSinceStartup - startTime) / fadeTime;
			}
			SetAlpha(Mathf.Lerp(startAlpha, destAlpha, lerpT));
			// No wait after the last step: SetAlpha(0) has deactivated the object, which would stop
			// this coroutine before onFinish.
			if (lerpT < 1) {
				yield return 0;
			}
		}
		
		if (onFinish != null) {
			onFinish ();
		}
	}

	public void SetAlpha(float alpha)
	{
		// At alpha 0 the object is deactivated, which also stops a running fade at its next wait.
		gameObject.SetActive(alpha > 0);

		var color = GetComponent<Image>().color;
		color.a = alpha;
		GetComponent<Image>().color = color;
	}
}
