/*
 * Keeps a label showing the current coin count, rewriting it on each change of the reactive coin
 * value; nothing is subscribed if no label is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

public class CoinDisplay : MonoBehaviour
{
	[SerializeField] private Text numberOfCoin;

	// Use this for initialization
	private void Start ()
	{
		if (numberOfCoin != null) {
			UserCoinData.Instance.NumberOfCoin.Subscribe (_ => {
				numberOfCoin.text = UserCoinData.Instance.NumberOfCoin.Value.ToString ();
			}).AddTo (this);
		}
	}
}
