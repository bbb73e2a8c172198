/*
 * Starts translucent with no collision, and becomes opaque and solid when switched. On play it
 * goes back to translucent only if it has not been switched, while retry always makes it
 * translucent again and clears the flag.
 */
using UnityEngine;
using UniRx;

public class SwitchableAppearanceBlock : MonoBehaviour, ISwitchable {

	bool IsSwitched;

	void Start()
	{
		//変更する前の状態(あるのかないのか分からない状態)
		BecomeTransparent();
		
		GUIController.Instance.ObservePlayClick().Subscribe(
			_ => {  
				if(!IsSwitched)
				{
					BecomeTransparent();
				}
			}
		).AddTo(this);
		
		GUIController.Instance.ObserveRetryClick().Subscribe(
			_ => { 
				BecomeTransparent();
				IsSwitched = false;
			}		
		).AddTo(this);
	}
	
	public void Switch(){
		// Switchされた状態
		BecomeOpaque();
		IsSwitched = true;
	}

	void BecomeOpaque(){
		foreach(SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()){
			spriteRenderer.color = new Color32(255,255,255,255);
		}
		
		foreach(Collider2D collider2d in GetComponentsInChildren<Collider2D>()){
			collider2d.enabled = true;
		}
	}
	
	void BecomeTransparent(){
		foreach(SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()){
			// An alpha of 120 out of 255 leaves a faint image, and disabling every child collider
			// lets objects pass through.
			spriteRenderer.color = new Color32(255,255,255,120);
		}
		
		foreach(Collider2D collider2d in GetComponentsInChildren<Collider2D>()){
			collider2d.enabled = false;
		}
	}
}
