using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Reports each ball ("Sphere") that reaches the goal. The value is false on the first report of
/// each kind and true after, so a stage with several goals counts each goal once.
/// </summary>
public class Goal : MonoBehaviour, IGoal
{
    private Subject<bool> collisionEnter = new Subject<bool>();
    private Subject<bool> triggerEnter = new Subject<bool>();
    private bool collisionReported;
    private bool triggerReported;

    public IObservable<bool> CollisionEnterAsObservable()
    {
        return collisionEnter;
    }

    public IObservable<bool> TriggerEnterAsObservable()
    {
        return triggerEnter;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.CompareTag("Sphere")) return;
        var reported = collisionReported;
        collisionReported = true;
        collisionEnter.OnNext(reported);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collider.gameObject.CompareTag("Sphere")) return;
        var reported = triggerReported;
        triggerReported = true;
        triggerEnter.OnNext(reported);
    }
}
