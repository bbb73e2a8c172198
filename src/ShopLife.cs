/*
 * A life shop popup that destroys itself on the close button or the back button, then invokes the
 * optional callback that was passed to Create.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;

public class ShopLife : MonoBehaviour {

	public Button closeButton;
	private Action OnClose;
	private IDisposable backButtonDisposable;

	public static GameObject Create(Action onClose = null) {
		var instance = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Popups/ShopLife"));
		instance.GetComponent<ShopLife> ().OnClose = onClose;
		return instance;
	}

	void Awake() {
		IObservable<Unit> onBackButton;
		backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackButton);

		Observable.Merge(
			closeButton.DelayOnClickAsObservable(),
			onBackButton
		).Take(1).Subscribe(_ => {
			Close();
		}).AddTo(gameObject);
	}

	private void OnDestroy() {
		DisposableHelper.Dispose(ref backButtonDisposable);
	}
		
	void Close() {
        UnityEngine.Object.Destroy(gameObject);
		// Unity delays Destroy until the end of the frame, so the callback runs while this object
		// still exists. With no callback, nothing more happens.
		if (OnClose != null) {
			OnClose ();
		}
    }

}
