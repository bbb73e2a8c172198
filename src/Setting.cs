/*
 * A settings popup kept as a single instance: Create reuses the existing object until it is
 * destroyed. Awake wires a reward-code button that can be used once, two buttons that open
 * external pages, and a close path. The close button and the back button share that path, and it
 * destroys the popup on whichever signal comes first.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class Setting : MonoBehaviour {
	public Button serialCodeButton;
	public GameObject serialCodeDone;
	public Button appStoreButton;
	public Button recommendationButton;
	public Button closeButton;

	private const string COMMON_REWARD_CODE = "42";
	private IDisposable backButtonDisposable;
	private static GameObject instance = null;

	public static GameObject Create() {
		// A destroyed Unity object compares as false, so after the popup closes, the next Create
		// instantiates a new one.
		if (!instance) {
			instance = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Popups/Setting"));
		}
		return instance;
	}

	void Awake() {
		if (UserCoinData.Instance.RewardedCodeExists(COMMON_REWARD_CODE)) {
			serialCodeDone.SetActive(true);
			serialCodeButton.enabled = false;
			serialCodeButton.GetComponent<Image>().color = Color.grey;
		} else {
			serialCodeButton.DelayOnClickAsObservable().Subscribe(_ => {
				// The reward is checked again inside the handler, so a second click before the
				// button is disabled grants nothing. A grant adds 30 coins and 10 lives and saves
				// both stores.
				if (!UserCoinData.Instance.RewardedCodeExists(COMMON_REWARD_CODE)) {
					UserCoinData.Instance.GainCoins(30);
					LifeData.Instance.GainLifes(10);
					LifeData.Instance.Save();
					UserCoinData.Instance.MarkRewardedCode(COMMON_REWARD_CODE);
					UserCoinData.Instance.Save();
					MessagePopup.Create("しょうゆ30個\nライフ10個\n\nを取得しました！");
					serialCodeDone.SetActive(true);
					serialCodeButton.enabled = false;
					serialCodeButton.GetComponent<Image>().color = Color.grey;
				}
			}).AddTo(gameObject);
		}

		appStoreButton.DelayOnClickAsObservable().Subscribe(_ => {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.rollinggame.app");
		}).AddTo(gameObject);

		recommendationButton.DelayOnClickAsObservable().Subscribe(_ => {
			Application.OpenURL("http://studio.example/application/rollinggame/");
		}).AddTo(gameObject);

		IObservable<Unit> onBackButton;
		backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackButton);

		Observable.Merge(
			closeButton.DelayOnClickAsObservable(),
			onBackButton
		).Take(1).SubscribeWithState(this, (_, self) => {
			Destroy(self.gameObject);
		}).AddTo(gameObject);
	}

	private void OnDestroy() {
		DisposableHelper.Dispose(ref backButtonDisposable);
	}

	void Start() {
		AudioManager.Instance.PlayDefault();
	}
}
