/*
 * Points this Canvas at the main camera, puts it on the configured sorting layer and places it 9
 * units from the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour {
   	private Canvas canvas;

	[SerializeField]
	private string layerName = "Default";

	void Start () {
		canvas = GetComponent<Canvas>();	
		canvas.worldCamera = Camera.main;
		canvas.sortingLayerName = layerName;
		canvas.planeDistance = 9f;
	}
}
