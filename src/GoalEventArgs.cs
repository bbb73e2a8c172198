/*
 * Event arguments carrying one read-only Collider2D.
 */
using System;
using UnityEngine;

public class GoalEventArgs : EventArgs
{
	public readonly Collider2D collider;

	public GoalEventArgs(Collider2D collider)
	{
		this.collider = collider;
	}
}
