/*
 * Pressed once when a tagged object enters its trigger: it shows the on sprite, calls Switch on
 * every object with the switchable tag and on the optional target object, bounces and plays a
 * sound. Retry clears the pressed state and restores the off sprite, while the switchables reset
 * themselves on retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.Linq;
using UniRx;

public class Switcher : MonoBehaviour {
	[SerializeField] string targetTagName = "Sphere";
	[SerializeField] string switchableObjectTagName = "Barrier";
	[SerializeField] GameObject targetObject;
	[SerializeField] SpriteRenderer renderer;
	[SerializeField] Sprite onSprite;
	[SerializeField] Sprite offSprite;

    private AudioSource audio;
	Vector3 buttonPosition;	
	bool isSwitched;
	
	void Awake(){
        audio = gameObject.AddComponent<AudioSource>();
        audio.clip = Resources.Load<AudioClip>("SEs/switch");
	}

	void Start(){
		// At start, sets every sprite under each tagged switchable back to a plain white tint.
		IEnumerable<SpriteRenderer> spriteRenderers = GameObject.FindGameObjectsWithTag (switchableObjectTagName)
			.SelectMany(go => go.Descendants().OfComponent<SpriteRenderer>());
		foreach (SpriteRenderer sr in spriteRenderers) {
			sr.color = Color.white;
		}

        GUIController.Instance.ObserveRetryClick().Subscribe(
            _ => {
                isSwitched = false;
                renderer.sprite = offSprite;
            }       
        ).AddTo(this);
	}
	
	void OnTriggerEnter2D(Collider2D collider){
		if (!collider.gameObject.CompareTag (targetTagName)){
			return;
		}
		// Ignores further hits until a retry, so the switchables are not switched twice.
		if (isSwitched) {
			return;
		}
		
		isSwitched = true;
		renderer.sprite = onSprite;
		
		// Notify
		GameObject[] switchables = GameObject.FindGameObjectsWithTag (switchableObjectTagName);
		foreach (GameObject switchable in switchables) {
			// Each object with the switchable tag has to carry an ISwitchable component, because
			// the result is used without a null check.
			ISwitchable compo = (ISwitchable)switchable.GetComponent (typeof(ISwitchable));
			compo.Switch();
		}
		
		if(targetObject != null){
			ISwitchable compo = (ISwitchable)targetObject.GetComponent (typeof(ISwitchable));
			compo.Switch();
		}

		TweenHelper.ElasticScale(transform, new Vector2(0.8f, 0.8f), new Vector2(1.0f, 1.0f));

        audio.Play();
	}
	
}
