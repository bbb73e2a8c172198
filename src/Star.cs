/*
 * Hides itself and raises OnObtainedEventHandler when an object with the target tag enters its
 * trigger, and records its starting local scale for other code to read.
 */
using UnityEngine;
using System;

public class Star : MonoBehaviour {

	[SerializeField] string targetTagName = "Sphere";

	public event EventHandler<EventArgs> OnObtainedEventHandler;

	public Vector3 OriginalScale { get; private set; }

	void Start() {
		OriginalScale = gameObject.transform.localScale;
	}

	void OnTriggerEnter2D(Collider2D collider){
		if (!collider.gameObject.CompareTag (targetTagName)){
			return;
		}
		gameObject.SetActive (false);
		if (OnObtainedEventHandler != null) {
			OnObtainedEventHandler(this, EventArgs.Empty);
		}
	}

}
