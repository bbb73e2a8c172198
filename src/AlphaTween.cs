/*
 * Fades a CanvasGroup in from 0.2 to full opacity over 0.5 seconds on Start. OnClose fades it out
 * to zero over 0.4 seconds and then runs the given callback.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AlphaTween : MonoBehaviour {
	[SerializeField] CanvasGroup canvasGroup ;  

	void Awake () {
		canvasGroup.alpha = 0.2f;
	}

	void Start () {
		Sequence sequence = DOTween.Sequence();

		sequence
			.Append(canvasGroup.DOFade(1, 0.5f).SetEase(Ease.OutCubic))
			.Play();
	}

	public void OnClose(Action OnSequenceCallback){
		
		Sequence sequence = DOTween.Sequence();

		sequence
			.Append(canvasGroup.DOFade(0, 0.4f).SetEase(Ease.OutCubic))
			.AppendCallback(()=>{
				if(OnSequenceCallback != null){
					OnSequenceCallback();
				}
			})
			.Play();
	}
}
