// Stand-in for UniRx: ReactiveProperty, IntReactiveProperty, ReadOnlyReactiveProperty and their interfaces.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    /// <summary>Gives its value on subscribe, skips sets to an equal value, completes on Dispose.</summary>
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        readonly System.Reactive.Subjects.Subject<T> changes = new System.Reactive.Subjects.Subject<T>();
        T value;
        bool hasValue;
        bool disposed;

        /// <summary>
        /// Starts without a value, so subscribers get nothing until the first set; UniRx's public
        /// parameterless constructor starts at default(T) and gives it on subscribe.
        /// </summary>
        internal ReactiveProperty() { }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
            hasValue = true;
        }

        public T Value
        {
            get => value;
            set
            {
                if (hasValue && EqualityComparer<T>.Default.Equals(this.value, value)) { return; }
                this.value = value;
                hasValue = true;
                if (!disposed) { changes.OnNext(value); }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            if (hasValue) { observer.OnNext(value); }
            return changes.Subscribe(observer);
        }

        public void Dispose()
        {
            if (disposed) { return; }
            disposed = true;
            changes.OnCompleted();
        }
    }

    /// <summary>
    /// No parameterless constructor, unlike UniRx's, which starts at 0.
    /// </summary>
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    /// <summary>Subscribes to its source at once and keeps the latest distinct value.</summary>
    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly ReactiveProperty<T> latest = new ReactiveProperty<T>();
        readonly IDisposable connection;

        internal ReadOnlyReactiveProperty(IObservable<T> source)
        {
            connection = source.Subscribe(x => latest.Value = x);
        }

        public T Value => latest.Value;

        public IDisposable Subscribe(IObserver<T> observer) => latest.Subscribe(observer);

        public void Dispose()
        {
            connection.Dispose();
            latest.Dispose();
        }
    }
}
