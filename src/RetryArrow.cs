/*
 * Moves an object up and down around its starting local position in a sine wave, one full cycle
 * per second with an amplitude of 5 units.
 */
using UnityEngine;

public class RetryArrow : MonoBehaviour
{
    private Transform cachedTransform;
    private Vector3 basePosition; 
    private float angle;

    void Awake()
    {
        cachedTransform = transform;
        // The rest position is captured once, and each frame adds the offset to it rather than to
        // the current position, so the motion never drifts.
        basePosition = cachedTransform.localPosition;
    }

    void OnEnable()
    {
        // The phase restarts at 0 each time the object is enabled, so the bob always starts from
        // the middle going up.
        angle = 0f;
        UpdatePosition();
    }
    
    void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // Adding 2π each second gives one cycle per second. Example: after 0.25 s, angle = π/2, so
        // the object is 5 units above rest.
        angle += Mathf.PI*2f*Time.deltaTime;
        var pos = basePosition;
        pos.y += Mathf.Sin(angle)*5f;
        cachedTransform.localPosition = pos;
    }
}
