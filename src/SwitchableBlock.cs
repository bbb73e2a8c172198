/*
 * Deactivates itself when switched; retry reactivates it and clears the flag, and play reactivates
 * it only if it is unswitched.
 */
using UnityEngine;
using UniRx;

public class SwitchableBlock : MonoBehaviour, ISwitchable {

	bool IsSwitched;
	
	void Start()
	{
		GUIController.Instance.ObservePlayClick().Subscribe(
			_ => { 
				if(!IsSwitched)
				{
					gameObject.SetActive(true);
				}
			}
		).AddTo(this);
		
		GUIController.Instance.ObserveRetryClick().Subscribe(
			_ => { 
				gameObject.SetActive(true);
				IsSwitched = false;
			}		
		).AddTo(this);
	}
	
	public void Switch(){
		gameObject.SetActive(false);
		IsSwitched = true;
	}

}
