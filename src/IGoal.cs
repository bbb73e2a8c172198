using System;

/// <summary>
/// Reports a ball reaching the goal; the value is true when this goal already reported before.
/// </summary>
public interface IGoal
{
    IObservable<bool> CollisionEnterAsObservable();
    IObservable<bool> TriggerEnterAsObservable();
}
