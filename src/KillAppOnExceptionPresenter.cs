/*
 * On Awake, returns early unless SingletonUtility.OnAwake accepts this instance, then enables
 * KillAppOnException.
 */
using UnityEngine;

public class KillAppOnExceptionPresenter : MonoBehaviour
{
	void Awake()
	{
		if (!SingletonUtility.OnAwake (this)) return;

		Debug.Log ("ENABLE KILL APP ON EXCEPTION", this);
		KillAppOnException.Enable ();
	}

	void OnApplicationQuit()
	{
		SingletonUtility.OnApplicationQuit (this);
	}
}
