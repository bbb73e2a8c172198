using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Carries the rigidbodies touching a conveyor along its right direction (left if Reversed).
/// </summary>
public class Conveyer
{
    public float Speed { get; set; }
    public bool Reversed { get; set; }

    private Transform transform;
    private HashSet<Rigidbody2D> riders = new HashSet<Rigidbody2D>();

    public Conveyer(Transform transform)
    {
        this.transform = transform;
        Observable.EveryUpdate().Subscribe(_ => Carry()).AddTo(transform);
    }

    public void OnCollisionEnter(Rigidbody2D rb)
    {
        if (rb) riders.Add(rb);
    }

    public void OnCollisionExit(Rigidbody2D rb)
    {
        riders.Remove(rb);
    }

    /// <summary>
    /// Sets each rider's speed along the belt and keeps the rest of its velocity. Riders that were
    /// destroyed or made kinematic (reset after play) are dropped.
    /// </summary>
    private void Carry()
    {
        riders.RemoveWhere(rb => !rb || rb.isKinematic);
        Vector2 direction = transform.TransformDirection(Reversed ? Vector3.left : Vector3.right);
        foreach (var rb in riders)
        {
            var velocity = rb.velocity;
            var along = velocity.x * direction.x + velocity.y * direction.y;
            rb.velocity = velocity + direction * (Speed - along);
        }
    }
}
