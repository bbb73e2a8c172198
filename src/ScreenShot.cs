/*
 * Captures the whole screen into a texture when the button is clicked and hands that texture to a
 * newly created popup. The allow flag drops further clicks until the current capture has been
 * handed over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UniRx;
using System;

public class ScreenShot : MonoBehaviour {
	public Button button;
	private bool allow = true;

	void Start() {
		button.DelayOnClickAsObservable().Subscribe(_ => {
			if (allow) {
				allow = false;
				StartCoroutine(ShowPopup());
			}
		}).AddTo(this);
	}

	IEnumerator ShowPopup () {
		// ReadPixels reads the frame that was just rendered, so the capture waits for the end of
		// the frame before reading.
		yield return new WaitForEndOfFrame ();
		var width = Screen.width;
		var height = Screen.height;
		var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();

		var popup = ScreenShotPopup.Create().GetComponent<ScreenShotPopup>();
		popup.SetTexture(texture);
		allow = true;
	}
}
