// Stand-in for UniRx: AddTo and the trigger components (UniRx.Triggers) that turn MonoBehaviour messages into observables.
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        /// <summary>Disposes when the GameObject is gone, or at once if it is already gone.</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); }
            else { ObservableTriggerExtensions.Get<ObservableDestroyTrigger>(gameObject).Add(disposable); }
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable =>
            disposable.AddTo(component == null ? null : component.gameObject);
    }
}

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        /// <summary>
        /// A null component gives Observable.Never here, a stream that never completes, where UniRx
        /// returns an empty stream that completes at once; OnEnable, OnDisable, collision and
        /// trigger streams below behave the same way.
        /// </summary>
        public static IObservable<Unit> UpdateAsObservable(this Component component) =>
            component == null ? Observable.Never<Unit>() : Get<ObservableUpdateTrigger>(component.gameObject).update;

        public static IObservable<Unit> OnDestroyAsObservable(this Component component) =>
            component == null ? Observable.Return(Unit.Default) : Get<ObservableDestroyTrigger>(component.gameObject).OnDestroyAsObservable();

        public static IObservable<Unit> OnEnableAsObservable(this GameObject gameObject) =>
            gameObject == null ? Observable.Never<Unit>() : Get<ObservableEnableTrigger>(gameObject).enable;

        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject) =>
            gameObject == null ? Observable.Never<Unit>() : Get<ObservableEnableTrigger>(gameObject).disable;

        public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this GameObject gameObject) =>
            gameObject == null ? Observable.Never<Collision2D>() : Get<ObservableCollision2DTrigger>(gameObject).enter;

        public static IObservable<Collider2D> OnTriggerStay2DAsObservable(this GameObject gameObject) =>
            gameObject == null ? Observable.Never<Collider2D>() : Get<ObservableTrigger2DTrigger>(gameObject).stay;

        public static IObservable<Collider2D> OnTriggerExit2DAsObservable(this GameObject gameObject) =>
            gameObject == null ? Observable.Never<Collider2D>() : Get<ObservableTrigger2DTrigger>(gameObject).exit;

        internal static T Get<T>(GameObject gameObject) where T : Component
        {
            var trigger = gameObject.GetComponent<T>();
            return trigger != null ? trigger : gameObject.AddComponent<T>();
        }
    }

    // Each trigger completes its streams when its GameObject is gone.
    sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();
        readonly Subject<Unit> destroy = new Subject<Unit>();
        bool gone;

        internal void Add(IDisposable disposable)
        {
            if (gone) { disposable.Dispose(); }
            else { disposables.Add(disposable); }
        }

        internal IObservable<Unit> OnDestroyAsObservable() => gone ? Observable.Return(Unit.Default) : destroy;

        void OnDestroy()
        {
            gone = true;
            destroy.OnNext(Unit.Default);
            destroy.OnCompleted();
            foreach (var disposable in disposables) { disposable.Dispose(); }
            disposables.Clear();
        }
    }

    sealed class ObservableUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> update = new Subject<Unit>();

        void Update() => update.OnNext(Unit.Default);

        void OnDestroy() => update.OnCompleted();
    }

    sealed class ObservableEnableTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> enable = new Subject<Unit>(), disable = new Subject<Unit>();

        void OnEnable() => enable.OnNext(Unit.Default);

        void OnDisable() => disable.OnNext(Unit.Default);

        void OnDestroy()
        {
            enable.OnCompleted();
            disable.OnCompleted();
        }
    }

    sealed class ObservableCollision2DTrigger : MonoBehaviour
    {
        internal readonly Subject<Collision2D> enter = new Subject<Collision2D>();

        void OnCollisionEnter2D(Collision2D collision) => enter.OnNext(collision);

        void OnDestroy() => enter.OnCompleted();
    }

    sealed class ObservableTrigger2DTrigger : MonoBehaviour
    {
        internal readonly Subject<Collider2D> stay = new Subject<Collider2D>(), exit = new Subject<Collider2D>();

        void OnTriggerStay2D(Collider2D other) => stay.OnNext(other);

        void OnTriggerExit2D(Collider2D other) => exit.OnNext(other);

        void OnDestroy()
        {
            stay.OnCompleted();
            exit.OnCompleted();
        }
    }
}
