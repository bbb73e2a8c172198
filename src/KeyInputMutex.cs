/*
 * Gives key events to one listener at a time: each ObserveKeyDown or ObserveKeyUp call pushes its
 * owner onto a shared list, and only the owner at the end of that list gets events. Disposing the
 * out parameter removes that owner, handing input back to the one registered before it. The
 * returned observables poll the key each frame and complete once their registration is disposed.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// 右クリックなどのキー入力をミューテックスするためのクラス
/// </summary>
public class KeyInputMutex
{
    public static readonly KeyInputMutex Default = new KeyInputMutex();

    /// <summary>
    /// Registration order; the last entry is the current holder. The same owner may appear more
    /// than once, and Remove drops its first occurrence.
    /// </summary>
    System.Collections.Generic.List<object> owners = new System.Collections.Generic.List<object>();

    public KeyInputMutex()
    {
    }

    public IObservable<Unit> ObserveKeyDown(object owner, KeyCode key, out System.IDisposable disposable)
    {
        return ObserveKey(owner, () => Input.GetKeyDown(key), out disposable);
    }

    public IObservable<Unit> ObserveKeyUp(object owner, KeyCode key, out System.IDisposable disposable)
    {
        return ObserveKey(owner, () => Input.GetKeyUp(key), out disposable);
    }

    IObservable<Unit> ObserveKey(object owner, System.Func<bool> key, out System.IDisposable disposable)
    {
        // The owner is registered here, at call time rather than at subscription, so it blocks
        // earlier owners even before anyone subscribes.
        owners.Add(owner);
        var disposer = new ObserveKeyDisposable(this, owner);
        disposable = disposer;
        return new ObserveKeyObservable(this, owner, key, disposer);
    }

    class ObserveKeyDisposable : ICancelable
    {
        KeyInputMutex mutex;
        object owner;
        bool disposed = false;

        public ObserveKeyDisposable(KeyInputMutex mutex, object owner)
        {
            this.mutex = mutex;
            this.owner = owner;
        }

        public bool IsDisposed
        {
            get
            {
                return disposed;
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            mutex.owners.Remove(owner);
        }
    }

    class ObserveKeyObservable : IObservable<Unit>
    {
        KeyInputMutex mutex;
        object owner;
        System.Func<bool> key;
        ICancelable cancel;

        public ObserveKeyObservable(KeyInputMutex mutex, object owner, System.Func<bool> key, ICancelable cancel)
        {
            this.mutex = mutex;
            this.owner = owner;
            this.key = key;
            this.cancel = cancel;
        }

        public System.IDisposable Subscribe(IObserver<Unit> observer)
        {
            // A subscription made after the registration is disposed completes at once instead of
            // polling.
            if (cancel.IsDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            return Observable.EveryUpdate().Subscribe(new ObserveKey(this, observer));
        }

        class ObserveKey : IObserver<long>
        {
            ObserveKeyObservable parent;
            IObserver<Unit> observer;

            public ObserveKey(ObserveKeyObservable parent, IObserver<Unit> observer)
            {
                this.parent = parent;
                this.observer = observer;
            }

            public void OnNext(long value)
            {
                // Each frame a disposed registration completes the observer; otherwise the key
                // function runs only when this owner is last in the list, because && stops at the
                // ownership test.
                if (parent.cancel.IsDisposed)
                {
                    observer.OnCompleted();
                }
                else if (parent.mutex.owners[parent.mutex.owners.Count - 1] == parent.owner && parent.key())
                {
                    observer.OnNext(Unit.Default);
                }
            }
            public void OnError(System.Exception error)
            {
                observer.OnError(error);
            }
            public void OnCompleted()
            {
                observer.OnCompleted();
            }
        }
    }
}
