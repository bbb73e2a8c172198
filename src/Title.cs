/*
 * The title screen. It starts the title music, logs the screen and initializes payments. It quits
 * the app on the back button and moves to the loading screen on the first start button click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class Title : MonoBehaviour {
	public Mask mask;
	public Animator maskAnimator;
	public Button startButton;

	private IDisposable escapeDisposable;

	IObservable<Unit> LoadingScreenTrigger() {
		// Take(1) limits the trigger to a single screen change, however often the button is
		// clicked.
		return startButton.DelayOnClickAsObservable().Take(1);
	}

	void Awake() {
		mask.enabled = false;

		IObservable<Unit> onBackButton;
		escapeDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackButton);
		onBackButton.Subscribe(_ => {
			Application.Quit();
		}).AddTo(gameObject);
	}

	private void OnDestroy() {
		DisposableHelper.Dispose(ref escapeDisposable);
	}

	void Start() {
		AudioManager.Instance.PlayTitleSound();
		GoogleAnalyticsV3.instance.LogScreen("title");
		GooglePaymentManager.init();

		LoadingScreenTrigger().Subscribe(_ => {
			AudioManager.Instance.PlayDefault();
			ScreenManager.GotoLoadingScreen();
		}).AddTo(gameObject);
	}
}
