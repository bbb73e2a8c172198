/*
 * Writes the player's card count into a label each time the shared value emits, until this
 * component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class CardDisplay : MonoBehaviour {

	[SerializeField]
	private Text numberOfCard;


	void Start () {
        UserCoinData.Instance.NumberOfCard
		.Subscribe(v =>
		{
			numberOfCard.text = v.ToString();
		})
		.AddTo (this);
        
	}
}
