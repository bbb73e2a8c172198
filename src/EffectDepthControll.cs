/*
 * Sets this renderer's material render queue to 4000 once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class EffectDepthControll : MonoBehaviour {

	void Start () {
		this.GetComponent<Renderer>().material.renderQueue = 4000;
	}
}
