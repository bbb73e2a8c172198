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
        Report(collision.gameObject, collisionEnter, ref collisionReported);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        Report(collider.gameObject, triggerEnter, ref triggerReported);
    }

    private static void Report(GameObject ball, Subject<bool> subject, ref bool reported)
    {
        if (!ball.CompareTag("Sphere")) return;
        var before = reported;
        reported = true;
        subject.OnNext(before);
    }
}
