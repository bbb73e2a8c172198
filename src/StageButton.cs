/*
 * Sets a stage button's look from its card data and exposes its click stream to the caller.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class StageButton : MonoBehaviour {
	public Button button;
	public Image unsolvedImage;
	public Image solvedImage;
	public Image completeImage;
	public Image[] leftCards;

	public void SetupAppearance(int index, CardData cardData) {
		for (var i = 0; i < leftCards.Length; ++i) {
			// Card slots beyond the gotCards list count as not obtained. For example, with three
			// slots and two entries, the third slot is hidden.
			var gotCard = i < cardData.gotCards.Count ? cardData.gotCards[i] : false;
			leftCards[i].gameObject.SetActive(gotCard);
		}

		completeImage.enabled = cardData.IsCompleted;
		if (cardData.isClear) {
			solvedImage.enabled = true;
			unsolvedImage.enabled = false;
		} else {
			solvedImage.enabled = false;
			unsolvedImage.enabled = true;
		}
	}

	public IObservable<Unit> ButtonClickAsObservable() {
		return button.DelayOnClickAsObservable();
	}
}
