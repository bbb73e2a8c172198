/*
 * Tracks which colliders overlap the item's triggers, exposing IsBlocked as true while at least
 * one non-coin collider remains. Trigger stay adds a blocker but only while CollisionEnabled, and
 * trigger exit or the collider's destruction removes it. Dispose ends all subscriptions.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class StageItemBlockDetector : IDisposable
{
    public bool CollisionEnabled { get; set; }

    public IReadOnlyReactiveProperty<bool> IsBlocked { get { return blocked; } }

    public StageItemBlockDetector(GameObject item)
    {
        // Stay fires on every physics step, so the HashSet keeps each collider only once. The
        // instance goes in as state rather than being captured.
        triggerStayDisposable = item.OnTriggerStay2DAsObservable().SubscribeWithState(this, (c, self) => self.AddBlocker(c));
        triggerExitDisposable = item.OnTriggerExit2DAsObservable().SubscribeWithState(this, (c, self) => self.RemoveBlocker(c));
    }

    public void Dispose()
    {
        // The flag makes repeated Dispose calls harmless.
        if (disposed) { return; }
        disposed = true;

        DisposableHelper.Dispose(ref blocked);
        DisposableHelper.Dispose(ref triggerStayDisposable);
        DisposableHelper.Dispose(ref triggerExitDisposable);

        foreach (var sub in subsForBlockers.Values) { sub.Dispose(); }
        subsForBlockers.Clear();
    }

    private void AddBlocker(Collider2D collider)
    {
        // Turning detection off stops new blockers only; existing ones still leave through exit or
        // destruction.
        if (!CollisionEnabled) { return; }
        
        // Not a blocker
        var coin = collider.GetComponent<Coin>();
        if (coin) { return; }

        if (blockers.Add(collider))
        {
            // A destroyed collider is removed through this subscription, so it cannot keep the
            // item blocked.
            var sub = collider.OnDestroyAsObservable().SubscribeWithState2(this, collider, (_, self, c) => self.RemoveBlocker(c));
            subsForBlockers.Add(collider, sub);

            if (blockers.Count >= 1) { blocked.Value = true; }
        }
    }

    private void RemoveBlocker(Collider2D collider)
    {
        if (blockers.Remove(collider))
        {
            subsForBlockers[collider].Dispose();
            subsForBlockers.Remove(collider);

            // IsBlocked turns false only when the last blocker leaves.
            if (blockers.Count <= 0) { blocked.Value = false; }
        }
    }

    private HashSet<Collider2D> blockers = new HashSet<Collider2D>();
    private Dictionary<Collider2D, IDisposable> subsForBlockers = new Dictionary<Collider2D, IDisposable>();
    private IDisposable triggerStayDisposable;
    private IDisposable triggerExitDisposable;
    private ReactiveProperty<bool> blocked = new ReactiveProperty<bool>(false);

    private bool disposed;
}
