/*
 * Opens the life shop, with no close callback, when the attached Button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LifeStoreButton : MonoBehaviour {
    void Start() {
        GetComponent<Button>().DelayOnClickAsObservable().Subscribe(_ => {
            ShopLife.Create(null);
        }).AddTo(this);
    }
}
