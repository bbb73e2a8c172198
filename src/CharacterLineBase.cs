/*
 * Base for dialogue panels: Show stores a line and plays it at once if the panel is active;
 * otherwise activating the panel plays it from Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterLineBase : MonoBehaviour {
	
	public enum Position
	{
		Left,
		Center,
		Right,	

	}

	public Text serifuText;

	CharacterLineText animateText;

	public CharacterLineText AnimateText
	{
		get
		{
			return animateText;
		}
	}

	SerifuData serifu;

	public void Show(SerifuData serifuData)
	{
		serifu = serifuData;

		if (gameObject.activeSelf)
		{
			animateText.Play (serifu.serifu);
		}
		else
		{
			gameObject.SetActive (true);

		}
	}
	/// <summary>
	/// Show must set serifu before the first activation, because Start reads it.
	/// </summary>
	protected virtual void Start ()
	{
		animateText.Play (serifu.serifu);
	}

	private void Awake()
	{
		animateText = serifuText.gameObject.AddComponent<CharacterLineText>();
	}
}
