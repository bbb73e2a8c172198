// Stand-in for UniRx: Observable factories and operators, handing on to System.Reactive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        // Factories handed on to Rx.NET; time runs on the frame loop, as UniRx's main-thread scheduler does, not on the thread pool.
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);
        public static IObservable<T> Defer<T>(Func<IObservable<T>> factory) => Rx.Defer(factory);
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);
        public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error);
        public static IObservable<T> Never<T>() => Rx.Never<T>();
        public static IObservable<int> Range(int start, int count) => Rx.Range(start, count);
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, FrameScheduler.Instance);
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, FrameScheduler.Instance);

        /// <summary>T is Unit, so a call such as CollectionEffectController's infers without type arguments.</summary>
        public static IObservable<Unit> CreateWithState<TState>(TState state, Func<TState, IObserver<Unit>, IDisposable> subscribe) =>
            Rx.Create<Unit>(observer => subscribe(state, observer));

        /// <summary>True while the latest value of every source is true.</summary>
        public static IObservable<bool> AllTrue(params IObservable<bool>[] sources) =>
            Rx.CombineLatest(sources).Select(xs => xs.All(x => x));

        // Frame-loop factories, run as coroutines on the dispatcher.
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine) =>
            Rx.Create<T>(observer => FrameDispatcher.Run(coroutine(observer)));

        public static IObservable<long> EveryUpdate() => FromCoroutine<long>(EveryUpdate);

        /// <summary>
        /// frameCountType is ignored; with Update, its only value here, UniRx likewise waits a
        /// single frame.
        /// </summary>
        public static IObservable<Unit> NextFrame(FrameCountType frameCountType) => FromCoroutine<Unit>(NextFrame);

        static IEnumerator EveryUpdate(IObserver<long> observer)
        {
            for (long i = 0; ; i++)
            {
                yield return null;
                observer.OnNext(i);
            }
        }

        static IEnumerator NextFrame(IObserver<Unit> observer)
        {
            yield return null;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        // Operators handed on to Rx.NET.
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> Merge<T>(this IObservable<T> first, IObservable<T> second) => Rx.Merge(first, second);
        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) => Rx.Merge(sources);
        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);
        public static IObservable<IList<T>> Zip<T>(this IEnumerable<IObservable<T>> sources) => Rx.Zip(sources);
        public static IObservable<R> Zip<T1, T2, R>(this IObservable<T1> first, IObservable<T2> second, Func<T1, T2, R> selector) => Rx.Zip(first, second, selector);
        public static IObservable<R> Zip<T1, T2, T3, R>(this IObservable<T1> first, IObservable<T2> second, IObservable<T3> third, Func<T1, T2, T3, R> selector) =>
            Rx.Zip(first, second, third, selector);
        public static IObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources) => Rx.Concat(sources);
        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, value);
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, FrameScheduler.Instance);
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime, FrameScheduler.Instance);
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source) => Rx.ToObservable(source);

        /// <summary>UniRx's First is not blocking: it is Rx.NET's FirstAsync.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);

        // UniRx operators Rx.NET lacks.
        public static IObservable<T> Share<T>(this IObservable<T> source) => Rx.RefCount(Rx.Publish(source));

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);

        /// <summary>On completion, continues with the sequence made from the last value; completes empty if there was none.</summary>
        public static IObservable<R> ContinueWith<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) =>
            Rx.SelectMany(Rx.TakeLast(source, 1, ImmediateScheduler.Instance), selector);

        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction)
            where TException : Exception =>
            Rx.Catch(source, (TException e) =>
            {
                errorAction(e);
                return Rx.Empty<T>();
            });

        public static IDisposable SubscribeWithState<T, TState>(this IObservable<T> source, TState state, Action<T, TState> onNext) =>
            source.Subscribe(x => onNext(x, state));

        public static IDisposable SubscribeWithState<T, TState>(this IObservable<T> source, TState state,
            Action<T, TState> onNext, Action<Exception, TState> onError, Action<TState> onCompleted) =>
            source.Subscribe(x => onNext(x, state), e => onError(e, state), () => onCompleted(state));

        public static IDisposable SubscribeWithState2<T, TState1, TState2>(this IObservable<T> source, TState1 state1, TState2 state2,
            Action<T, TState1, TState2> onNext) =>
            source.Subscribe(x => onNext(x, state1, state2));

        public static IDisposable SubscribeWithState3<T, TState1, TState2, TState3>(this IObservable<T> source, TState1 state1, TState2 state2,
            TState3 state3, Action<T, TState1, TState2, TState3> onNext) =>
            source.Subscribe(x => onNext(x, state1, state2, state3));

        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source) =>
            new ReadOnlyReactiveProperty<T>(source);

        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent) =>
            Rx.Create<Unit>(observer =>
            {
                UnityAction call = () => observer.OnNext(Unit.Default);
                unityEvent.AddListener(call);
                return System.Reactive.Disposables.Disposable.Create(() => unityEvent.RemoveListener(call));
            });

        public static IObservable<Unit> OnClickAsObservable(this Button button) => button.onClick.AsObservable();

        /// <summary>Runs the coroutine on the frame loop and gives one Unit when it ends.</summary>
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine) =>
            FromCoroutine<Unit>(observer => RunToEnd(coroutine, observer));

        static IEnumerator RunToEnd(IEnumerator coroutine, IObserver<Unit> observer)
        {
            yield return coroutine;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        /// <summary>Subscribes at once; the returned instruction waits until completion and throws an error there.</summary>
        public static IEnumerator ToYieldInstruction<T>(this IObservable<T> source) => new YieldInstruction<T>(source, null);

        /// <summary>Waits on the frame loop for completion and then gives the last value to onResult.</summary>
        public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult) =>
            FrameDispatcher.Current.StartCoroutine(new YieldInstruction<T>(source, onResult));

        /// <summary>Polls every frame: the first value on the next frame, then each change; completes when the target is destroyed.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class =>
            FromCoroutine<TProperty>(observer => Poll(source, propertySelector, observer));

        /// <summary>
        /// The source is held strongly, so a plain object keeps the stream alive until it is
        /// disposed; UniRx watches plain objects through a weak reference and completes once they
        /// are collected.
        /// </summary>
        static IEnumerator Poll<TSource, TProperty>(TSource source, Func<TSource, TProperty> selector, IObserver<TProperty> observer)
            where TSource : class
        {
            var first = true;
            var last = default(TProperty);
            while (true)
            {
                yield return null;
                if (source == null || source is UnityEngine.Object o && o == null)
                {
                    observer.OnCompleted();
                    yield break;
                }
                var value = selector(source);
                if (first || !EqualityComparer<TProperty>.Default.Equals(last, value))
                {
                    first = false;
                    last = value;
                    observer.OnNext(value);
                }
            }
        }

        /// <summary>
        /// A bare IEnumerator: callers get no Result, HasResult, HasError or Error as from UniRx's
        /// ObservableYieldInstruction, and Reset does nothing.
        /// </summary>
        sealed class YieldInstruction<T> : IEnumerator, IObserver<T>
        {
            readonly Action<T> onResult;
            bool done, hasValue;
            T last;
            Exception error;

            internal YieldInstruction(IObservable<T> source, Action<T> onResult)
            {
                this.onResult = onResult;
                source.Subscribe(this);
            }

            public object Current => null;

            public bool MoveNext()
            {
                if (error != null) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(error); }
                return !done;
            }

            public void Reset() { }

            public void OnNext(T value)
            {
                last = value;
                hasValue = true;
            }

            public void OnError(Exception e)
            {
                error = e;
                done = true;
            }

            public void OnCompleted()
            {
                done = true;
                if (hasValue) { onResult?.Invoke(last); }
            }
        }
    }
}
