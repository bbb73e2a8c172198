/*
 * Create reuses the popup held in openPopup until Close clears it. Both buttons close through the
 * shared PopupTween fade, and the exec button opens the coin shop once the popup is gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class CoinShortagePopup : MonoBehaviour {
    private static GameObject openPopup;

    [SerializeField] private Button execButton;
    [SerializeField] private Button closeButton;

    [SerializeField] PopupTween tween;

    public static GameObject Create() {
        if (openPopup == null) {
            openPopup = (GameObject)Instantiate(Resources.Load("Popups/CoinShortagePopup", typeof(GameObject)));
        }
        return openPopup;
    }

    void Start() {
        closeButton.DelayOnClickAsObservable().Subscribe(_ => {
            Close();
        }).AddTo(this);

        execButton.DelayOnClickAsObservable().Subscribe(_ => {
            Close(() => {
                ShopCoin.Create();
            });
        }).AddTo(this);
    }

    void Close(Action callback = null) {
        tween.OnClose(() =>{
            // Cleared before Destroy so that the next Create instantiates a fresh popup instead of
            // returning a destroyed one.
            openPopup = null;
            Destroy(gameObject);
            if(callback != null){
                callback();
            }
        });
    }
}
