/*
 * Holds a sphere still as a trigger without gravity until it is played, then launches it under
 * gravity. Reset returns it to the pose recorded in Start.
 */
using UniRx;
using UnityEngine;

public class LaunchedSphere : MonoBehaviour, IPlayable
{
    public Vector2 launchDirection;

    private Vector3 originalPosition;
    private Vector3 originalLocalEulerAngles;

    private void Start()
    {
        originalPosition = gameObject.transform.position;
        originalLocalEulerAngles = gameObject.transform.localEulerAngles;
    }

    public void Play()
    {
        var collider = gameObject.GetComponent<CircleCollider2D>();
        collider.isTrigger = false;

        var rigidbody = gameObject.GetComponent<Rigidbody2D>();
        rigidbody.gravityScale = 1;
        // The launch adds launchDirection times 30 to the current velocity, so (1,0) adds 30 on x;
        // the vector's length scales the speed.
        rigidbody.velocity += launchDirection * 30.0f;
    }

    public void Reset()
    {
        var collider = gameObject.GetComponent<CircleCollider2D>();
        collider.isTrigger = true;

        var rigidbody = gameObject.GetComponent<Rigidbody2D>();
        rigidbody.gravityScale = 0;
        // Velocity and spin are zeroed so the sphere rests once gravity is off.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = 0;

        gameObject.transform.position = originalPosition;
        gameObject.transform.localEulerAngles = originalLocalEulerAngles;
    }
}
