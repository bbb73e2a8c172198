/*
 * Center dialogue panel that slides up 428 units in 0.5 s once the base has started the text; Hide
 * slides it down 688 units and then deactivates it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterLineCenter : CharacterLineBase
{
	protected override void Start ()
	{
		base.Start ();
		var sequence = DOTween.Sequence ();
		sequence.Append (
			gameObject.transform
			.DOLocalMoveY (428, 0.5f, false)
			.SetRelative (true)
			.SetEase (Ease.OutCubic)
		);

		sequence.Play ();
	}

	public void Hide ()
	{
		var sequence = DOTween.Sequence ();
		sequence.Append (
			gameObject.transform
			.DOLocalMoveY (-688, 0.5f, false)
			.SetRelative (true)
			.SetEase(Ease.OutCubic)
		);
		sequence.AppendCallback (() => {
			gameObject.SetActive(false);
		});

		sequence.Play ();

	}
}
