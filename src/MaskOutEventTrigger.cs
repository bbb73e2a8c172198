/*
 * Provides an OnMaskOutCompleted method whose body is empty.
 */
using UnityEngine;

public class MaskOutEventTrigger : MonoBehaviour {
	public void OnMaskOutCompleted() {
	}
}
