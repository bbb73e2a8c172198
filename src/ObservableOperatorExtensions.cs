using UniRx;
using System;

/// <summary>
/// Operators the game adds to UniRx: a constant or negated bool, zipping into tuples, and
/// SwitchFirst.
/// </summary>
public static class ObservableOperatorExtensions
{
    public static IObservable<bool> SelectTrue<T>(this IObservable<T> source)
    {
        return source.Select(_ => true);
    }

    public static IObservable<bool> SelectFalse<T>(this IObservable<T> source)
    {
        return source.Select(_ => false);
    }

    public static IObservable<bool> Not(this IObservable<bool> source)
    {
        return source.Select(x => !x);
    }

    public static IObservable<Tuple<T1, T2>> ZipIntoTuple<T1, T2>(this IObservable<T1> first, IObservable<T2> second)
    {
        return first.Zip(second, Tuple.Create);
    }

    public static IObservable<Tuple<T1, T2, T3>> ZipIntoTuple<T1, T2, T3>(this IObservable<T1> first, IObservable<T2> second, IObservable<T3> third)
    {
        return first.Zip(second, third, Tuple.Create);
    }

    /// <summary>
    /// Subscribes to an inner sequence only while none is running; the ones that arrive meanwhile are
    /// dropped. Completes once the outer sequence and the running inner one have completed.
    /// </summary>
    public static IObservable<T> SwitchFirst<T>(this IObservable<IObservable<T>> sources)
    {
        return Observable.Create<T>(observer =>
        {
            var running = false;
            var outerCompleted = false;
            var inner = Disposable.Empty;
            var outer = sources.Subscribe(source =>
            {
                if (running) return;
                running = true;
                inner = source.Subscribe(observer.OnNext, observer.OnError, () =>
                {
                    running = false;
                    if (outerCompleted) observer.OnCompleted();
                });
            }, observer.OnError, () =>
            {
                outerCompleted = true;
                if (!running) observer.OnCompleted();
            });
            return Disposable.Create(() =>
            {
                outer.Dispose();
                inner.Dispose();
            });
        });
    }
}
