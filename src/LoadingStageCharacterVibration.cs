/*
 * Tilts the object by a random angle within half a degree each frame.
 */
using UnityEngine;

public class LoadingStageCharacterVibration : MonoBehaviour {
    void Update() {
        transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-0.5f, 0.5f));
    }
}
