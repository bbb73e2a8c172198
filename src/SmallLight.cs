using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class SmallLight: MonoBehaviour {

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
