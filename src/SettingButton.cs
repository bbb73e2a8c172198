/*
 * Opens the settings popup on each click of this object's button; a popup that is already open is
 * reused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SettingButton : MonoBehaviour {

	void Start() {
		GetComponent<Button>().DelayOnClickAsObservable().Subscribe(_ => {
			Setting.Create();
		}).AddTo(this);
	}
}
