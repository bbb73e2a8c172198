/*
 * Sends the player to the extra world selection screen each time the attached button's delayed
 * click fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

public class ExtraWorldButton : MonoBehaviour
{
	// Use this for initialization
	private void Start ()
	{
		GetComponent<Button> ().DelayOnClickAsObservable ().Subscribe (_ => {
			ScreenManager.GotoSelectExtraWorldScreen ();
		}).AddTo (this);
	}
}
