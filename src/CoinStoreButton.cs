/*
 * Opens the coin shop each time the attached button's delayed click fires, for as long as this
 * component lives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

public class CoinStoreButton : MonoBehaviour
{
	// Use this for initialization
	private void Start ()
	{
		GetComponent<Button> ().DelayOnClickAsObservable ().Subscribe (_ => {
			ShopCoin.Create ();
		}).AddTo (this);
	}
}
