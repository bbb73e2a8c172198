// Stand-in for UniRx: Unit, FrameCountType, ICancelable, Disposable helpers, subjects and MessageBroker.
using System;
using System.Collections.Generic;
using RxDisposable = System.Reactive.Disposables.Disposable;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public readonly struct Unit
    {
        public static readonly Unit Default = default;
    }

    public enum FrameCountType { Update }

    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = RxDisposable.Empty;

        public static IDisposable Create(Action dispose) => RxDisposable.Create(dispose);

        public static IDisposable CreateWithState<TState>(TState state, Action<TState> dispose) => RxDisposable.Create(state, dispose);
    }

    public static class StableCompositeDisposable
    {
        public static IDisposable Create(IDisposable a, IDisposable b) =>
            System.Reactive.Disposables.StableCompositeDisposable.Create(a, b);

        public static IDisposable Create(IDisposable a, IDisposable b, IDisposable c) =>
            System.Reactive.Disposables.StableCompositeDisposable.Create(a, b, c);
    }

    /// <summary>UniRx's Subject, handing on to an Rx.NET subject (Rx.NET's are sealed).</summary>
    public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly RxSubjects.SubjectBase<T> inner;

        public Subject() : this(new RxSubjects.Subject<T>()) { }

        private protected Subject(RxSubjects.SubjectBase<T> inner) { this.inner = inner; }

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
        public void Dispose() => inner.Dispose();
    }

    /// <summary>Keeps the last value and gives it, then completion, to every subscriber once completed.</summary>
    public sealed class AsyncSubject<T> : Subject<T>
    {
        public AsyncSubject() : base(new RxSubjects.AsyncSubject<T>()) { }
    }

    /// <summary>One synchronous subject per exact message type.</summary>
    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();

        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message) => Of<T>().OnNext(message);

        public IObservable<T> Receive<T>() => Of<T>().AsObservable();

        /// <summary>
        /// Publish also creates the subject on first use, whereas UniRx's broker drops a message of
        /// a type nobody receives; nor is there the lock UniRx takes around its table.
        /// </summary>
        Subject<T> Of<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out var s)) { subjects[typeof(T)] = s = new Subject<T>(); }
            return (Subject<T>)s;
        }
    }
}
