/*
 * Opens a life-recovery popup with the configured recovery amount and coin cost when its button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class LifeStoreItem : MonoBehaviour
{
    public Button button;
	public int recoveryAmount;
	public int coinConsumption;
    
    void Start()
    {
        button.DelayOnClickAsObservable().Subscribe(_ => {
			RecoveryLifePopup.Create(recoveryAmount, coinConsumption);
		}).AddTo(this);
    }
}
