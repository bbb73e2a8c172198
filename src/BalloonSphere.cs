/*
 * A body held still until Play sets gravity scale to 1; Update then pushes it upward each frame.
 * Reset zeroes gravity and motion and puts it back at the position captured in Start.
 */
using UnityEngine;

public class BalloonSphere : MonoBehaviour, IPlayable
{
	Rigidbody2D rigidBody;
	Vector3 originalPosition;

	public void Start()
	{
		this.rigidBody = this.gameObject.GetComponent<Rigidbody2D>();
		this.originalPosition = this.gameObject.transform.position;
	}

	public void Play()
	{
		this.rigidBody.gravityScale = 1;
	}

	public void Reset()
	{
		this.rigidBody.gravityScale = 0;
		this.rigidBody.velocity = Vector3.zero;
		this.rigidBody.angularVelocity = 0;
		this.gameObject.transform.position = originalPosition;
		this.gameObject.transform.localEulerAngles = Vector3.zero;
	}

	public void Update()
	{
		if (rigidBody.gravityScale == 1)
		{
			// Adds 12 units/s² of upward velocity per second of frame time, against whatever
			// gravity the scene applies.
			rigidBody.velocity += Vector2.up * 12 * Time.deltaTime;
		}
		else if (rigidBody.gravityScale == -1)
		{
			rigidBody.velocity += Vector2.down * 12 * Time.deltaTime;
		}
	}
}
